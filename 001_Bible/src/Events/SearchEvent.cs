/*
 * Prism pub/sub event that delivers one bool value to each subscriber.
 */
using Prism.Events;

namespace Bible.Events
{
    public class SearchEvent : PubSubEvent<bool>
    {
    }
}
