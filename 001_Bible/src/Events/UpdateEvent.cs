/*
 * Prism pub/sub event whose payload is a single int value.
 */
using Prism.Events;

namespace Bible.Events
{
    public class UpdateEvent : PubSubEvent<int>
    {
    }
}
