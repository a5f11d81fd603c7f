/*
 * Prism pub/sub event that passes a list of Bookmark records to subscribers.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class UpdateBookmarkEvent : PubSubEvent<List<Bookmark>>
    {
    }
}
