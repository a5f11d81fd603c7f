/*
 * Prism pub/sub event carrying a list of Plan rows, the type GetPlans returns.
 */
using Bible.Model;
using Prism.Events;
using System.Collections.Generic;

namespace Bible.Events
{
    public class UpdatePlan : PubSubEvent<List<Plan>>
    {
    }
}
