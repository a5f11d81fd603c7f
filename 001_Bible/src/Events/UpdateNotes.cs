/*
 * Prism pub/sub event carrying a list of Notes, the type GetNotes returns.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class UpdateNotes : PubSubEvent<List<Notes>>
    {
    }
}
