/*
 * Contract for loading Bible text: one version's file, the book list, one book's chapters, and
 * attaching a Prism event aggregator, all asynchronous.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.Interface
{
    public interface IDisplay
    {
        Task<Files> LoadVersions(Files file);
        Task<ObservableCollection<Book>> Load();
        Task<ObservableCollection<Chapters>> LoadChapters(string bookName);
        Task InitAggre(IEventAggregator ea);
    }
}
