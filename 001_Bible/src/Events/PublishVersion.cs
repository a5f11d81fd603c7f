/*
 * Prism pub/sub event that carries a list of Files records to subscribers.
 */
using System.Collections.Generic;
using Prism.Events;
using Bible.Model;

namespace Bible.Events
{
    public class PublishVersion : PubSubEvent<List<Files>>
    {
    }
}
