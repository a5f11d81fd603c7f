/*
 * Prism pub/sub event carrying a list of HighLight rows, the type GetHighlights returns.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class UpdateHighlight : PubSubEvent<List<Model.HighLight>>
    {
    }
}
