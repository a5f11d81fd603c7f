/*
 * Passes every IDisplay call unchanged to the IDisplay given to its constructor, returning that
 * object's tasks directly without awaiting them. Exceptions and caching come from the wrapped
 * implementation, so wrapping a LoadRepository still requires Load before LoadChapters.
 */
using Bible.Interface;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.Model
{
    public class LoadViewModel : IDisplay
    {
        IDisplay _display;
        public LoadViewModel(IDisplay display)
        {
            _display = display;
        }
        public Task InitAggre(Prism.Events.IEventAggregator ea)
        {
            return _display.InitAggre(ea);
        }

        public Task<ObservableCollection<Book>> Load()
        {
            return _display.Load();
        }

        public Task<ObservableCollection<Chapters>> LoadChapters(string bookName)
        {
            return _display.LoadChapters(bookName);
        }

        public Task<Files> LoadVersions(Files file)
        {
            return _display.LoadVersions(file);
        }
    }
}
