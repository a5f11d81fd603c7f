/*
 * Prism pub/sub event whose subscribers receive one bool value.
 */
using Prism.Events;

namespace Bible.Events
{
    public class UpdateToogled : PubSubEvent<bool>
    {
    }
}
