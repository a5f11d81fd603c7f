/*
 * Prism pub/sub event carrying a list of Files, the same payload as PublishVersion.
 */
using System.Collections.Generic;
using Prism.Events;
using Bible.Model;

namespace Bible.Events
{
    public class UpdateSelectVersion : PubSubEvent<List<Files>>
    {
    }
}
