/*
 * Turns a JSON array of books, held in memory, into an observable book collection. The constructor
 * stores the text, and Load deserializes it into Book objects and caches the result in
 * _collection.
 */
using Bible.Interface;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Bible.Model
{
    /// <summary>
    /// Holds JSON text and not a path.
    /// </summary>
    public class Filerepository : IFilerepository
    {
        public string Content;

        public Filerepository(string json)
        {
            Content = json;
        }
        public ObservableCollection<Book> _collection { get; set; }

        public async Task<ObservableCollection<Book>> Load()
        {
            // The delay makes the method yield before parsing; the deserialization itself then
            // runs synchronously.
            await Task.Delay(10);
            // A JSON literal null gives null, which the ?? operator turns into an empty list;
            // malformed JSON throws from DeserializeObject.
            var list =
                JsonConvert.DeserializeObject<List<Book>>(Content) ?? new List<Book>();

            // Replaced on each call, so every Load parses Content again.
            _collection = new ObservableCollection<Book>(list);

            return _collection;


        }

        public Task<ObservableCollection<Chapters>> LoadChapters(string bookName)
        {
            throw new System.NotImplementedException();
        }
    }
}
