/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bible.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MultiViewPage : ContentPage
    {
        public MultiViewPage()
        {
            // Builds the XAML-declared controls; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
