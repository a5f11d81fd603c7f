/*
 * End-to-end tests for notes and reading plans, driven through the scripted phone from Device.
 * Each test feeds taps, typed fields and button presses as lines, then checks the printed screens
 * and the rows left in the SQLite database under the run's HOME. Reusing a HOME across runs shows
 * what the database keeps. Seed and the inline actions run only when the phone asks for its next
 * line, so they act on the live app rather than before it starts.
 */
using System;
using System.Linq;
using Bible.Model;
using Bible.ViewModels;
using Prism;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using static Bible.Tests.Device;

namespace Bible.Tests
{
    public class NotesAndPlansTests
    {
        /// <summary>
        /// Returns a step, not a call, because Database() reads App._connection, which exists only
        /// once the phone is running. Wait blocks until the row is stored, so the next "tap 6"
        /// already lists it.
        /// </summary>
        static Action Seed(string title) => () => Database().AddNotes(new Notes { Title = title, Date = "1/2/2027", NotesText = "Text of " + title }).Wait();

        [Fact]
        public void NotesAreAddedListedAndKept()
        {
            var home = NewHome();
            // The first Save has no title and must raise the title alert; the second note is saved
            // with no text.
            var output = RunAt(home, "tap 6", "press Add", "press Save", "type 1 First", "type 2 Some text", "press Save", "press Add", "type 1 Second", "press Save");
            // Uses the current culture's short date, so the expected row matches the date the app
            // stamps on new notes on any machine.
            var today = DateTime.Now.ToString("d");
            Assert.Contains("? Notes: Please enter a title. [Ok]\nAdd note", output);
            Assert.Contains("? Saved: Notes saved successfully..... [Ok]\nNotes\n[Add]\n1. First " + today, output);
            // The last screen starts with the Saved alert, so splitting on "[Ok]\n" and keeping
            // the last piece leaves only the list.
            Assert.Equal($"Notes\n[Add]\n1. First {today}\n2. Second {today}", Last(output).Split("[Ok]\n").Last());
            // A second run on the same HOME opens Notes afresh, so the list can only come from the
            // stored database.
            Assert.Equal($"Notes\n[Add]\n1. First {today}\n2. Second {today}", Last(RunAt(home, "tap 6")));
            Assert.Equal(2, Database().GetNotes().Result.Count);
        }

        [Fact]
        public void NoteAddedAfterASecondNotesVisitIsStoredOnce()
        {
            var output = Run("tap 6", "back", "tap 6", "press Add", "type 1 First", "press Save");
            // Splitting on the message gives the text before the first match plus one piece per
            // match, so one piece after Skip(1) means exactly one save.
            Assert.Single(output.Split("Notes saved successfully").Skip(1));
            Assert.Single(Database().GetNotes().Result);
        }

        [Fact]
        public void ViewShowsTheNote()
        {
            // The seeded note is shown with its title in capitals and its stored date before the
            // text.
            Assert.Contains("? menu: [Delete|View|Cancel]\n? FIRST\n1/2/2027: Text of First [Ok]", Run(Seed("First"), "tap 6", "tap 1", "View"));
        }

        [Fact]
        public void DeleteRemovesTheNoteAndCancelKeepsIt()
        {
            var home = NewHome();
            // Cancel at the confirmation keeps both notes; the second row is then deleted with Ok.
            var output = RunAt(home, Seed("First"), Seed("Second"), "tap 6", "tap 1", "Delete", "Cancel", "tap 2", "Delete", "Ok");
            Assert.Contains("? Delete this note: [Ok|Cancel]\nNotes\n[Add]\n1. First 1/2/2027\n2. Second 1/2/2027", output);
            Assert.EndsWith("? Delete: Note deleted successfully.... [Ok]\nNotes\n[Add]\n1. First 1/2/2027", Last(output));
            Assert.Equal("First", Assert.Single(Database().GetNotes().Result).Title);
        }

        [Fact]
        public void NotePageDeletesItsNoteAndGoesBack()
        {
            Action open = () =>
            {
                // Reaches the Notes view model through the current page and navigates with the
                // first note as "id", which opens the note page without a tap.
                var notes = (NotesPageViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext;
                ((PrismApplication)Application.Current).NavigationService.NavigateAsync("DisplayNotesPage", new NavigationParameters { { "id", notes.NotesCollection[0] } });
            };
            // Checks that the first label on the opened note page holds the seeded title.
            Action shown = () => Assert.Equal("First", ((Label)((StackLayout)((ContentPage)((NavigationPage)Application.Current.MainPage).CurrentPage).Content).Children[0]).Text);
            var output = Run(Seed("First"), "tap 6", "back", "tap 6", open, shown, "press Delete", "Delete");
            Assert.EndsWith("? Delete this note: [Delete|Cancel]\n? Delete: Note deleted successfully... [Ok]\nNotes\n[Add]", Last(output));
            Assert.Empty(Database().GetNotes().Result);
        }

        [Fact]
        public void PlansAreAddedViewedAndDeleted()
        {
            var home = NewHome();
            // The first Save, with no title, must show the plan alert; fields 3 and 4 take the
            // start and due dates as year-month-day.
            var output = RunAt(home, "tap 7", "press Add", "press Save", "type 1 Plan A", "type 2 Read John", "type 3 2027-01-05", "type 4 2027-02-10", "press Save");
            // Formats both dates as the app shows them, in the current culture's short date.
            string start = new DateTime(2027, 1, 5).ToString("d"), due = new DateTime(2027, 2, 10).ToString("d");
            Assert.Contains("? Reading plan: Please enter a title. [Ok]\nAdd plan", output);
            Assert.Equal($"Reading plan\n[Add]\n1. Plan A Due {due}", Last(output));

            output = RunAt(home, "tap 7", "tap 1", "View");
            Assert.Contains($"? Plan A: Start Date : {start}\nEnd Date   : {due}\n\nNotes\nRead John [Ok]", output);

            output = RunAt(home, "tap 7", "tap 1", "Delete", "Ok");
            Assert.EndsWith("? Delete: Plan successfully deleted... [Ok]\nReading plan\n[Add]", Last(output));
            Assert.Empty(Database().GetPlans().Result);
        }
    }
}
