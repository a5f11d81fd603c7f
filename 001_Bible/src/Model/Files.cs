using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace Bible.Model
{
    /// <summary>
    /// One translation: its JSON resource is found by Path. Only an enabled one can be switched on;
    /// the others show a buy button.
    /// </summary>
    [Table("Files")]
    public class Files
    {
        [PrimaryKey, Column("Id")]
        public int Id { get; set; }
        [Column("Name")]
        public string Name { get; set; }
        [Column("Path")]
        public string Path { get; set; }
        [Column("JsonFile")]
        public string JsonFile { get; set; }
        [Column("IsToggled")]
        public bool IsToggled { get; set; }
        [Column("IsEnabled")]
        public bool IsEnabled { get; set; }

        public string State => IsEnabled ? "Unlocked" : "Buy";
        public Color BackColor => IsEnabled ? Color.Green : Color.Red;
    }
}
