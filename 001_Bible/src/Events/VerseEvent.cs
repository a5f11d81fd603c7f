/*
 * Prism pub/sub event carrying an observable collection of Verses objects.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.ObjectModel;

namespace Bible.Events
{
    public class VerseEvent : PubSubEvent<ObservableCollection<Verses>>
    {
    }
}
