/*
 * Prism pub/sub event that carries a single Notes record to its subscribers.
 */
using Bible.Model;
using Prism.Events;

namespace Bible.Events
{
    public class DeleteNoteEvent : PubSubEvent<Notes>
    {
    }
}
