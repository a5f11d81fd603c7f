/*
 * Code-behind for the add-plan page; it only builds the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bible.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AddPlan : ContentPage
    {
        public AddPlan()
        {
            InitializeComponent();
        }
    }
}
