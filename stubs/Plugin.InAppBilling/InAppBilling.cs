// Stand-in for Plugin.InAppBilling: the store always answers unpaid. Only an activity result of Ok
// handed to HandleActivityResult (a test's own call) lets the next purchase go through.
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        static bool _approved;

        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
            _approved = resultCode == Result.Ok;
        }

        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>Null when the purchase did not go through.</summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string verifyPurchase)
        {
            var paid = _approved;
            _approved = false;
            return Task.FromResult(paid ? new InAppBillingPurchase { ProductId = productId } : null);
        }
    }
}
