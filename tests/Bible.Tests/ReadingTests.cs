/*
 * End-to-end tests for choosing translations, opening books and chapters, paging, searching and
 * the tabbed layout, through the scripted phone. Each test runs from a fresh HOME and reads the
 * printed screens, split on blank lines, by position from the start or the end. Books and Chapter
 * start from the translations list. Actions placed between lines change the loaded translation
 * data in App while the app runs, so the next screen shows how gaps are handled. Tests that switch
 * App.SelectedDesign set it back in a finally block because it is static and outlives the run.
 */
using System.Linq;
using Xunit;
using static Bible.Tests.Device;

namespace Bible.Tests
{
    public class ReadingTests
    {
        [Fact]
        public void OnlyFreeTranslationsSwitchOnAndLoadOpensTheBooks()
        {
            // screens[1] is the list after "tap 1", screens[2] after toggling paid row 4, and
            // screens[3] the Load alert, since nothing was switched on. screens[6] follows the
            // successful Load.
            var output = Run("tap 1", "toggle 4", "press Load selected", "toggle 1", "toggle 3", "press Load selected", "press Open books");
            var screens = output.TrimEnd().Split("\n\n");
            Assert.Contains("1. King James Version (off) <Unlocked>", screens[1]);
            Assert.Contains("8. English Standard Version (off) (disabled) <Buy>", screens[1]);
            Assert.Contains("4. Amplified Version (off) (disabled) <Buy>", screens[2]);
            Assert.StartsWith("? Load: Switch on at least one translation. [Ok]\nTranslations", screens[3]);
            Assert.StartsWith("Selected Books", screens[6]);
            Assert.Equal("Books\n1. Genesis 3 Chapter(s)\n2. John 1 Chapter(s)", Last(output));
        }

        [Fact]
        public void TappedTranslationShowsItsName()
        {
            // Tapping a row shows that translation's full name under the heading.
            Assert.Equal("Multi Version Bible\nAmerican King James Version", Last(Run("tap 1", "tap 2")));
        }

        [Fact]
        public void ChapterShowsEachLoadedTranslation()
        {
            // Rows 1 and 3 load KJV and BBE; AKJV in row 2 stays unloaded.
            var output = Run(Books(1, 3).Append("tap 1").Append("tap 1").ToArray());
            // The chapter list shows each chapter's verse count: Genesis has 4, 3 and 2 verses in
            // chapters 1 to 3.
            Assert.Contains("Genesis\n1. 1 4 Verse(s)\n2. 2 3 Verse(s)\n3. 3 2 Verse(s)", output);
            var screen = Last(output);
            Assert.StartsWith("Genesis 1 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: In the beginning God created the heaven and the earth. BBE: At the first God made", screen);
            // Each of the four verse rows of chapter 1 must carry both loaded translations.
            Assert.Equal(4, screen.Split('\n').Count(l => l.Contains("KJV: ") && l.Contains("BBE: ")));
            Assert.DoesNotContain("AKJV", screen);
        }

        [Fact]
        public void NextAndBackPageThroughChaptersAndTurnOffAtTheEnds()
        {
            // The screens, counted from the end: ^6 is Next to chapter 2, ^5 is Back to 1, ^4 is
            // Back at chapter 1, ^3 is Next to 2, ^2 is Next to 3, and ^1 is Next at chapter 3.
            var screens = Run(Chapter(1).Concat(new[] { "press Next", "press Back", "press Back", "press Next", "press Next", "press Next" }).ToArray()).TrimEnd().Split("\n\n");
            Assert.StartsWith("Genesis 2 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: Thus the heavens", screens[^6]);
            Assert.StartsWith("Genesis 1 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: In the beginning", screens[^5]);
            // Back on the first chapter keeps chapter 1 and disables Back, while the earlier
            // screen on chapter 1 still had it enabled.
            Assert.StartsWith("Genesis 1 / 3\n[Search]\n[Back] (disabled) [Next]", screens[^4]);
            Assert.StartsWith("Genesis 3 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: Now the serpent", screens[^2]);
            Assert.StartsWith("Genesis 3 / 3\n[Search]\n[Back] [Next] (disabled)", screens[^1]);
        }

        [Fact]
        public void SearchKeepsTheVersesThatContainTheWord()
        {
            // Search on AKJV (row 2): the first typed text filters the verses and the second
            // clears the box with empty text.
            var screens = Run(Chapter(2).Concat(new[] { "press Search", "type 1 LIGHT", "type 1 " }).ToArray()).TrimEnd().Split("\n\n");
            Assert.Contains("[Back] [Next]\n{}\n3 chapters\n1. 1", screens[^3]);
            // The lower-case "light" matches the capital search text, and the kept rows are
            // renumbered 1 and 2 but keep verse numbers 3 and 4.
            Assert.Matches("{LIGHT}\n3 chapters\n1. 3 AKJV: And God said, Let there be light.*\n2. 4 AKJV: And God saw the light.*$", screens[^2]);
            // Clearing the search brings all four verses back.
            Assert.Contains("4. 4 AKJV", screens[^1]);
        }

        [Fact]
        public void NextAfterASecondChaptersVisitStepsOneChapter()
        {
            // A second trip through the translations reopens chapter 1; one Next then one Back
            // must land on chapters 2 and 1, so each press moves one chapter.
            var screens = Run(Chapter(1).Concat(new[] { "menu", "tap 1", "toggle 1", "press Load selected", "press Open books", "tap 1", "tap 1", "press Next", "press Back" }).ToArray()).TrimEnd().Split("\n\n");
            Assert.StartsWith("Genesis 2 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: Thus the heavens", screens[^2]);
            Assert.StartsWith("Genesis 1 / 3\n[Search]\n[Back] [Next]\n3 chapters\n1. 1 KJV: In the beginning", screens[^1]);
        }

        [Fact]
        public void TabbedLayoutShowsATabATranslationAndPages()
        {
            string[] screens;
            try
            {
                // Display settings is "tap 5" in the master menu. Choosing Tabbed, Multi version
                // and Tabbed again shows each layout's picture, and Load returns to the
                // translations.
                screens = Run(Chapter(1).Concat(new[] { "menu", "tap 5", "type 1 Tabbed", "type 1 Multi version", "type 1 Tabbed", "press Load", "toggle 1", "toggle 3", "press Load selected", "press Open books", "tap 1", "tap 1", "tab 2", "press Next", "press Next", "press Next" }).ToArray()).TrimEnd().Split("\n\n");
            }
            finally
            {
                // Restores the default layout so later tests in the process see verse rows again.
                App.SelectedDesign = "VersesPage";
            }
            // Counted from the end, ^13 and ^12 are the second and third layout choices, and ^11
            // follows "press Load".
            Assert.EndsWith("{Tabbed}\n(image tappedView.png)\n<Load>", screens[^12]);
            Assert.EndsWith("{Multi version}\n(image multiView.png)\n<Load>", screens[^13]);
            Assert.StartsWith("Translations\n[Load selected]", screens[^11]);
            // In tabs each verse carries its translation's colour; "tab 2" moves to BBE in ^4.
            Assert.StartsWith("Genesis 1 / 3\n[Search]\nGenesis 1\n[Back] [Next]\ntabs: KJV | BBE\nKJV\n1. 1 (#FF201F35) In the beginning God created", screens[^5]);
            Assert.Contains("tabs: KJV | BBE\nBBE\n1. 1 (#FF009A9A) At the first God made", screens[^4]);
            // After Next the page shows the KJV tab again, on chapter 2.
            Assert.Contains("KJV\n1. 1 (#FF201F35) Thus the heavens", screens[^3]);
            Assert.Contains("KJV\n1. 1 (#FF201F35) Now the serpent", screens[^2]);
            // The third Next, already on chapter 3, only disables Next.
            Assert.Contains("[Back] [Next] (disabled)\ntabs: KJV | BBE\nKJV\n1. 1 (#FF201F35) Now the serpent", screens[^1]);
        }

        [Fact]
        public void MasterMenuListsTheEntriesAndOpensTheTranslations()
        {
            var screens = Run(Chapter(1).Concat(new[] { "menu", "tap 1" }).ToArray()).TrimEnd().Split("\n\n");
            // screens[^2] is the master menu with its seven entries; "tap 1" then opens the
            // translations.
            Assert.EndsWith("Menu\n1. Bible\n2. Bookmarks\n3. Notes\n4. Reading Plan\n5. Display settings\n6. Downloads\n7. Settings", screens[^2]);
            Assert.Contains("[Search]\nTranslations\n[Load selected]\n1. King James Version", screens[^1]);
        }

        [Fact]
        public void VerseMissingFromATranslationIsHiddenThere()
        {
            // The action runs between opening Genesis and its chapter 1 and removes BBE's fourth
            // verse from the loaded data.
            var screen = Last(Run(Books(1, 3).Append("tap 1").Append((System.Action)(() => App.lstbbe[0].lstChapters[0].Verses.RemoveAt(3))).Append("tap 1").ToArray()));
            Assert.Contains("3. 3 KJV: And God said, Let there be light: and there was light. BBE:", screen);
            // Verse 4 now ends with its KJV text and has no BBE part.
            Assert.EndsWith("4. 4 KJV: And God saw the light, that it was good: and God divided the light from the darkness.", screen);
        }

        [Fact]
        public void BookOrChapterMissingFromATranslationShowsTheOthers()
        {
            // Removing BBE's second book before tapping John leaves John's chapter with KJV alone.
            var john = Last(Run(Books(1, 3).Append((System.Action)(() => App.lstbbe.RemoveAt(1))).Append("tap 2").Append("tap 1").ToArray()));
            Assert.Contains("1. 1 KJV: In the beginning was the Word, and the Word was with God, and the Word was God.\n", john);
            Assert.DoesNotContain("BBE", john);
            // Removing BBE's third Genesis chapter still lets chapter 3 open, with KJV only.
            var genesis3 = Last(Run(Books(1, 3).Append("tap 1").Append((System.Action)(() => App.lstbbe[0].lstChapters.RemoveAt(2))).Append("tap 3").ToArray()));
            Assert.StartsWith("Genesis 3 / 3", genesis3);
            Assert.DoesNotContain("BBE", genesis3);
        }
    }
}
