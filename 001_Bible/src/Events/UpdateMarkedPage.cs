/*
 * Prism pub/sub event that carries a list of Mark records to subscribers.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class UpdateMarkedPage : PubSubEvent<List<Mark>>
    {
    }
}
