/*
 * Menu entry data: a label, an image, a path and a Prism command that takes a string parameter.
 */
using Prism.Commands;
using Xamarin.Forms;

namespace Bible.Model
{
    public class MenuItems
    {
        public string Name { get; set; }
        public ImageSource Image { get; set; }
        public string Path { get; set; }

        public DelegateCommand<string> MenuNavigate { get; set; }
    }
}
