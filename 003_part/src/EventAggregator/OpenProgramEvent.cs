/*
 * Prism pub/sub event carrying an OpenProgramValue payload to its subscribers.
 */
using Prism.Events;

namespace EventAggregator
{
    public class OpenProgramEvent : PubSubEvent<OpenProgramValue> { }
}
