/*
 * Narrower loading contract with two asynchronous calls: the book list and one named book's
 * chapters.
 */
using Bible.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.Interface
{
    public interface IFilerepository
    {
        Task<ObservableCollection<Book>> Load();
        Task<ObservableCollection<Chapters>> LoadChapters(string bookName);
    }
}
