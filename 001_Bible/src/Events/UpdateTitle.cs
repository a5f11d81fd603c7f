/*
 * Prism pub/sub event that delivers a single string to its subscribers.
 */
using Prism.Events;

namespace Bible.Events
{
    public class UpdateTitle : PubSubEvent<string>
    {
    }
}
