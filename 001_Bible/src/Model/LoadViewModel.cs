using Bible.Interface;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.Model
{
    /// <summary>
    /// Hands every call straight on to the IDisplay it wraps and adds nothing of its own.
    /// </summary>
    public class LoadViewModel : IDisplay
    {
        IDisplay _display;
        /// <summary>
        /// The wrapped display must not be null; no call here checks it.
        /// </summary>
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
            var response = _display.Load();
            return response;
        }

        public Task<ObservableCollection<Chapters>> LoadChapters(string bookName)
        {
            var response = _display.LoadChapters(bookName);
            return response;
        }

        public Task<Files> LoadVersions(Files file)
        {
            var response = _display.LoadVersions(file);
            return response;
        }
    }
}
