/*
 * Prism pub/sub event that hands subscribers a whole list of Book objects.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class PublishBook : PubSubEvent<List<Bible.Model.Book>>
    {
    }
}
