/*
 * Start-up tests: the start menu on an empty script, and the copy of the bundled database into the
 * run's HOME, which a later run must leave in place.
 */
using System.IO;
using Bible.Model;
using Xunit;

namespace Bible.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheStartMenu()
        {
            // With no steps the script ends at once, so the output is just the start menu.
            var screen = Device.Run();
            Assert.StartsWith("Holy Bible\n1. Bible Study bible, search for scriptures\n", screen);
            Assert.Contains("7. Reading Plan Plan for your study.", screen);
        }

        [Fact]
        public void DatabaseIsCopiedOnceAndNeverOverwritten()
        {
            var home = Device.NewHome();
            Device.RunAt(home);
            var path = Path.Combine(home, ".bible", "Documents", "Bookmark.sqlite3");
            Assert.Equal(path, App._connection.dbPath);
            var rep = new DatabaseRepository(App._connection.sqlPlatform, path);
            // The copied database lists 8 translation files.
            Assert.Equal(8, rep.GetJsonFiles().Result.Count);
            rep.AddNotes(new Notes { Title = "kept" }).Wait();

            // Runs again on the same HOME; the note added in between must survive.
            Device.RunAt(home);

            Assert.Equal("kept", Assert.Single(rep.GetNotes().Result).Title);
        }
    }
}
