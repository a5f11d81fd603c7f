/*
 * Declares a Prism pub/sub event whose subscribers receive a string payload.
 */
using Prism.Events;

namespace Bible.Events
{
    public class ChapterEvent : PubSubEvent<string>
    {
    }
}
