/*
 * Prism pub/sub event that carries one bool flag to its subscribers.
 */
using Bible.Model;
using Prism.Events;

namespace Bible.Events
{
    public class NavigationEvent : PubSubEvent<bool>
    {
    }
}
