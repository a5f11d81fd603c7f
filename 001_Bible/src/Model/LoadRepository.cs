/*
 * Loads Bible text for the IDisplay contract from two sources. LoadVersions reads a JSON resource
 * embedded in the assembly, while Load deserializes the JSON string given to the constructor into
 * books. Load caches the books in _collection, and LoadChapters then searches that cache by exact
 * book name, so Load must run first. Init and InitAggre both store the event aggregator in _ea.
 */
using Bible.Interface;
using Newtonsoft.Json;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Bible.Model
{
    public class LoadRepository : IDisplay
    {
        IEventAggregator _ea;
        public string Content;
        public async Task<Files> LoadVersions(Files file)
        {
            try
            {
                await Task.Delay(1);
                // Resources are looked up in the assembly that defines LoadResourceText.
                var assembly = typeof(LoadResourceText).GetTypeInfo().Assembly;
                // The name is built as "Bible." + Path + ".json", so a Path of "Kjv" gives
                // "Bible.Kjv.json". A name that matches no resource returns null, and the
                // StreamReader constructor then throws ArgumentNullException.
                Stream stream = assembly.GetManifestResourceStream("Bible." + file.Path + ".json");

                using (var reader = new System.IO.StreamReader(stream))
                {
                    // Returns a new Files holding the full JSON text, with IsToggled set to false;
                    // input fields other than Name and Path, such as Id, are not carried over.
                    return new Files
                    {
                        Name = file.Name,
                        JsonFile = reader.ReadToEnd(),
                        IsToggled = false,
                        Path = file.Path
                    };
                }
            }
            catch
            {

                throw;
            }
        }
        /// <summary>
        /// Set by Load and read by LoadChapters; it is null until Load has run.
        /// </summary>
        public ObservableCollection<Book> _collection { get; set; }
        public ObservableCollection<Chapters> _chapters { get; set; }
        public LoadRepository(string json)
        {
            Content = json;
        }

        /// <summary>
        /// Synchronous counterpart of InitAggre; both set the same field.
        /// </summary>
        public void Init(IEventAggregator ea)
        {
            _ea = ea;
        }

        public LoadRepository()
        {
        }

        public async Task<ObservableCollection<Book>> Load()
        {
            await Task.Delay(10);
            var list =
                JsonConvert.DeserializeObject<List<Book>>(Content) ?? new List<Book>();

            _collection = new ObservableCollection<Book>(list);

            return _collection;


        }

        public async Task<ObservableCollection<Chapters>> LoadChapters(string bookName)
        {
            Book book = new Book();
            await Task.Delay(10);
            // Requires Load to have run first, because _collection is null before that.
            if (_collection.Count > 0)
            {
                // BookName must match exactly; when no book has that name, there are no chapters.
                book = _collection.Where(p => p.BookName == bookName).FirstOrDefault();
                _chapters = book?.lstChapters ?? new ObservableCollection<Chapters>();
            }

            // If _collection was empty, _chapters keeps its previous value, which is null if no
            // earlier lookup ran.
            return _chapters;
        }

        public async Task InitAggre(IEventAggregator ea)
        {
            // Assigns _ea on a thread-pool thread; awaiting the task makes sure the assignment has
            // finished before the caller continues.
            await Task.Run(() => { _ea = ea; });
        }
    }

}
