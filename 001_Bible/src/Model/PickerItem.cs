/*
 * Holds a single Name string and nothing else.
 */
namespace Bible.Model
{
    public class PickerItem
    {
        public string Name { get; set; }
    }
}
