/*
 * Prism pub/sub event with no payload; publishing it only signals subscribers.
 */
using Prism.Events;

namespace EventAggregator
{
    public class CreateSubroutineEvent : PubSubEvent { }
}
