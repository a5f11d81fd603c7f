/*
 * End-to-end tests for the verse menu: bookmark, share and highlight in the verse and tabbed
 * layouts, plus the Bookmarks page. Each test opens a chapter through Device.Chapter, taps verse
 * rows, picks menu entries and checks the printed screens and the stored bookmarks and highlights.
 * Reusing a HOME shows what later runs read back.
 */
using System.Linq;
using Xunit;
using static Bible.Tests.Device;

namespace Bible.Tests
{
    public class VerseMenuTests
    {
        /// <summary>
        /// Appends further steps to a prepared step list.
        /// </summary>
        static object[] Steps(object[] first, params object[] then) => first.Concat(then).ToArray();

        [Fact]
        public void BookmarkedVersesAreListed()
        {
            // Verses 3 and 2 of AKJV are bookmarked in that order; "menu", "tap 2" opens
            // Bookmarks, which lists them in the same order.
            var output = Run(Steps(Chapter(2), "tap 3", "Bookmark", "tap 2", "Bookmark", "menu", "tap 2"));
            Assert.Contains("? Bookmark: Done bookmarking... [Ok]", output);
            Assert.EndsWith("Bookmarks\n1. Genesis Chapter 1 Verse 3 And God said, Let there be light: and there was light.\n"
                + "2. Genesis Chapter 1 Verse 2 And the earth was without form, and void; and darkness was on the face of the deep. And the Spirit of God moved on the face of the waters.", Last(output));
        }

        [Fact]
        public void SharedVerseGoesToTheShareSheet()
        {
            Assert.Contains("? Menu: [Bookmark|Share|Highlight|Cancel]\nshare: Genesis 1 vs 3: And God said, Let there be light: and there was light.\n", Run(Steps(Chapter(1), "tap 3", "Share")));
        }

        /// <summary>
        /// Finds the one screen line with the highlight colour #FF0000FF; Assert.Single fails if
        /// there are none or several.
        /// </summary>
        static string BlueRow(string screen) => Assert.Single(screen.Split('\n'), l => l.Contains("(#FF0000FF)"));

        [Fact]
        public void HighlightTurnsTheVerseBlueAndIsStoredOnce()
        {
            var home = NewHome();
            // With KJV and BBE, counted from the end, ^3 follows Cancel on verse 4 and ^1 follows
            // highlighting verse 3 a second time.
            var screens = RunAt(home, Steps(Chapter(1, 3), "tap 3", "Highlight", "tap 4", "Cancel", "tap 3", "Highlight")).TrimEnd().Split("\n\n");
            // Both translations in the highlighted row carry the blue mark.
            Assert.Equal("3. 3 KJV: And God said, Let there be light: and there was light. (#FF0000FF) BBE: And God said, Let there be light: and there was light. (#FF0000FF)", BlueRow(screens[^3]));
            Assert.StartsWith("3. 3", BlueRow(screens[^1]));
            // Highlighting the same verse twice still leaves one stored row.
            var highlight = Assert.Single(Database().GetHighlights().Result);
            Assert.Equal(("Genesis", 1, 3), (highlight.BookName, highlight.Chapter, highlight.verseNumber));

            // A new run on the same HOME, with KJV only, shows verse 3 blue from the stored
            // highlight.
            Assert.Equal("3. 3 KJV: And God said, Let there be light: and there was light. (#FF0000FF)", BlueRow(Last(RunAt(home, Chapter(1)))));
        }

        [Fact]
        public void HighlightIsOnlyForItsBookAndChapter()
        {
            var home = NewHome();
            RunAt(home, Steps(Chapter(1), "tap 3", "Highlight"));
            // Neither Genesis 2 nor John 1 may show any colour marker, since the highlight is for
            // Genesis 1:3.
            Assert.DoesNotContain("(#FF", Last(RunAt(home, Steps(Chapter(1), "press Next"))));
            Assert.DoesNotContain("(#FF", Last(RunAt(home, Steps(Books(1), "tap 2", "tap 1"))));
        }

        [Fact]
        public void TabbedLayoutBookmarksSharesAndHighlights()
        {
            var home = NewHome();
            // The tabbed layout is a static setting, so it is set back in finally.
            App.SelectedDesign = "TabbedVerses";
            try
            {
                // In tabs, verse 3 is bookmarked, verse 2 shared and verse 1 highlighted.
                var output = RunAt(home, Steps(Chapter(1), "tap 3", "Bookmark", "tap 2", "Share", "tap 1", "Highlight"));
                Assert.Contains("? Bookmark: Done bookmarking... [Ok]", output);
                Assert.Contains("share: Genesis 1 vs 2: And the earth was without form", output);
                Assert.Equal("1. 1 (#FF0000FF) In the beginning God created the heaven and the earth.", BlueRow(Last(output)));
                Assert.Equal("And God said, Let there be light: and there was light.", Assert.Single(Database().GetBookmarks().Result).Verse);

                // On a new run the highlight mark follows the translation's own colour in the
                // tabbed row.
                Assert.StartsWith("1. 1 (#FF201F35) In the beginning God created the heaven and the earth. (#FF0000FF)", BlueRow(Last(RunAt(home, Chapter(1)))));
            }
            finally
            {
                App.SelectedDesign = "VersesPage";
            }
        }

        [Fact]
        public void BookmarksPageViewsAndDeletes()
        {
            var home = NewHome();
            // Bookmarks verses 3 and 4; the next run opens Bookmarks from the start menu, views
            // row 1, then deletes it.
            RunAt(home, Steps(Chapter(1), "tap 3", "Bookmark", "tap 4", "Bookmark"));
            var output = RunAt(home, "tap 2", "tap 1", "View", "tap 1", "Delete");
            Assert.Contains("? Genesis 1:3: And God said, Let there be light: and there was light. [Ok]", output);
            Assert.EndsWith("? Bookmark: [View|Delete|Cancel]\nBookmarks\n1. Genesis Chapter 1 Verse 4 And God saw the light, that it was good: and God divided the light from the darkness.", Last(output));
            // Only verse 4's bookmark is left, stored with its verse number as text.
            Assert.Equal("4", Assert.Single(Database().GetBookmarks().Result).VerseNumber);
        }
    }
}
