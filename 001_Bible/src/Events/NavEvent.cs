/*
 * Prism pub/sub event with no payload, so publishing only signals subscribers.
 */
using Prism.Events;

namespace Bible.Events
{
    public class NavEvent : PubSubEvent
    {
    }
}
