/*
 * Prism pub/sub event whose subscribers receive a single bool value.
 */
using Prism.Events;

namespace Bible.Events
{
    public class NavigationFoward : PubSubEvent<bool>
    {
    }
}
