/*
 * Prism pub/sub event with a string payload; the event type holds no state.
 */
using Prism.Events;

namespace Bible.Events
{
    public class TotalChaptersEvent : PubSubEvent<string>
    {
    }
}
