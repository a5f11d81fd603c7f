/*
 * Starts the Xamarin.Forms app on Android, hands App the database connection settings, and routes
 * activity results to the in-app billing plugin.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Bible.Droid
{
    /// <summary>
    /// Handling orientation and screen size changes in place stops Android recreating the activity
    /// and rerunning OnCreate on rotation.
    /// </summary>
    [Activity(Label = "Multi-Version Bible", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App(null));
            App.Init(FileAccessHelper.GetConnection());
            ActionBar.SetIcon(global::Android.Resource.Color.Transparent);
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            // Lets purchase flows started by the billing plugin receive their result.
            Plugin.InAppBilling.InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
        }
    }
}
