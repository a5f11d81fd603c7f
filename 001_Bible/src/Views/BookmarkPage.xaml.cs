/*
 * Code-behind for the bookmarks page; it only builds the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Bible.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class BookmarkPage : ContentPage
    {
        public BookmarkPage()
        {
            InitializeComponent();
        }
    }
}
