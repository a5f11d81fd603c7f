/*
 * Shows an action-sheet menu for one Verse and carries out the chosen action: saving a Bookmark
 * row through DatabaseRepository, sending the verse text to the platform share sheet, or storing a
 * HighLight. The constructor builds the repository from App._connection and loads the stored
 * highlights into HighLightList before it returns. Display records the verse in SelectedVerse,
 * which HighLight then reads, so HighLight does nothing unless a verse was set first. After a new
 * highlight is saved, the list is reloaded, so a second request for the same verse finds it and is
 * skipped.
 */
using System;
using System.Threading.Tasks;
using Bible.Interface;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
namespace Bible.Model
{
    public class Addition : IAddition
    {

        /// <summary>
        /// Shows the action sheet and the alerts that report the bookmark result.
        /// </summary>
        private IPageDialogService _dialogService;

        DatabaseRepository rep;

        public Addition(IPageDialogService dialog)
        {
            this._dialogService = dialog;
            StringConnection connection = App._connection;
            rep = new DatabaseRepository(connection.sqlPlatform, connection.dbPath);

            // Loads stored highlights before returning, so HighLight can skip verses that are
            // already highlighted.
            Task.Run(DataBind).Wait();
        }

        /// <summary>
        /// Set by Display and read by every branch of the menu and by HighLight.
        /// </summary>
        Verse SelectedVerse;

        IEnumerable<HighLight> HighLightList;
        private async Task DataBind()
        {
            this.HighLightList = await rep.GetHighlights();
        }
        public async void Display(Verse _selectedVerse)
        {
            SelectedVerse = _selectedVerse;
            // Returns the text of the tapped button; any other result, such as Cancel, matches no
            // case, so the menu closes without an action.
            string result = await _dialogService.DisplayActionSheetAsync("Menu", "", "Cancel", "Bookmark", "Share", "Highlight");

            switch (result)
            {
                case "Bookmark":
                    var res = await rep.AddBookmark(new Bookmark() { VerseNumber = SelectedVerse.VerseNumber.ToString(), BookName = App.SelectedBook.BookName, Chapter = App.selectedChapter.ToString(), Verse = SelectedVerse.ChapterVerse });

                    // Only a result of exactly 1 is reported as success; any other value shows the
                    // failure alert.
                    if (res == 1)
                    {
                        await _dialogService.DisplayAlertAsync("Bookmark", "Done bookmarking...", "Ok");
                    }
                    else
                    {
                        await _dialogService.DisplayAlertAsync("Bookmark", "Failed bookmarking...", "Ok");
                    }

                    break;

                case "Share":
                    {
                        Plugin.Share.Abstractions.ShareMessage share = new Plugin.Share.Abstractions.ShareMessage()
                        {
                            Text = SelectedVerse.ChapterVerse,
                            Title = $"{App.SelectedBook?.BookName} {App.selectedChapter} vs {SelectedVerse.VerseNumber}",

                        };
                        // Exceptions from the share call are caught and dropped, so the menu ends
                        // without an alert.
                        try
                        {
                            await Plugin.Share.CrossShare.Current.Share(share);
                        }
                        catch
                        {

                        }
                        
                       

                        break;
                    }
                case "Highlight":
                    await this.HighLight();

                    break;

            }

        }

        public async Task HighLight()
        {
            await Task.Run(async () =>
             {
                 if (SelectedVerse != null)
                 {
                     var highlight = new HighLight() { BookName = App.SelectedBook.BookName, Chapter = App.selectedChapter, verseNumber = SelectedVerse.VerseNumber };


                     // A match needs the same book name, chapter and verse number; finding any
                     // match is enough to skip saving.
                     var existing = HighLightList.Where(p => p.BookName == highlight.BookName && p.Chapter == highlight.Chapter && p.verseNumber == highlight.verseNumber).FirstOrDefault();

                     if (existing == null)
                     {
                         // The colour is set only when the verse is not stored yet, so a verse
                         // that is already highlighted is left as it is.
                         SelectedVerse.Color= "Blue";
                         await rep.AddHighlight(highlight);

                         // The reload puts the new row in HighLightList, so the next check for the
                         // same verse finds it.
                         await LoadHighLighted();
                     }
                 }

             });
        }

        private async Task LoadHighLighted()
        {
            this.HighLightList = await rep.GetHighlights();

        }
    }
}
