/*
 * Plain data record with a name, an image source, a path and a description.
 */
using Xamarin.Forms;

namespace Bible.Model
{
    public class StartMenu
    {
        public string Name { get; set; }
        public ImageSource Image { get; set; }
        public string Path { get; set; }
        public string Desc { get; set; }
    }
}
