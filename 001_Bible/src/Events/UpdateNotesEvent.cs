/*
 * Prism pub/sub event carrying one Notes record, unlike UpdateNotes, which carries a list.
 */
using Bible.Model;
using Prism.Events;

namespace Bible.Events
{
    public class UpdateNotesEvent : PubSubEvent<Notes>
    {
    }
}
