/*
 * Wraps an IFilerepository and forwards Load and LoadChapters to it, so it can stand in wherever
 * that interface is expected. Initialize loads the books into Books, which stays null until
 * Initialize has been awaited.
 */
using Bible.Interface;
using Bible.Model;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.ViewModels
{
	public class DisplayViewModel : IFilerepository
	{
        IFilerepository _data;
		
		public ObservableCollection<Book> Books { get;  set; }

		

		public DisplayViewModel(IFilerepository data)
        {
            _data = data;
		}

		public async Task Initialize()
		{
			Books = await _data.Load();
		}

        public Task<ObservableCollection<Book>> Load()
        {
            return _data.Load();
        }

        public Task<ObservableCollection<Chapters>> LoadChapters(string bookName)
        {
			return _data.LoadChapters(bookName);
        }
    }
}
