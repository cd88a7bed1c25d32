// Stands in for Prism 6 (Prism.Events): an event aggregator whose events deliver each published payload to
// the subscribers, on the publisher's thread, the UI thread (SynchronizationContext captured at creation) or the pool.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var ev))
                {
                    ev = new TEventType { SynchronizationContext = _syncContext };
                    _events[typeof(TEventType)] = ev;
                }
                return (TEventType)ev;
            }
        }
    }

    public class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        private readonly Guid _token = Guid.NewGuid();
        private Action<SubscriptionToken> _unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction) { _unsubscribe = unsubscribeAction; }
        public bool Equals(SubscriptionToken other) => other != null && _token == other._token;
        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);
        public override int GetHashCode() => _token.GetHashCode();
        public void Dispose() { _unsubscribe?.Invoke(this); _unsubscribe = null; }
    }

    public abstract class EventBase
    {
        internal sealed class Subscription
        {
            public SubscriptionToken Token;
            public Delegate Action;
            public ThreadOption Option;
            public Func<object, bool> Filter;
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        internal SubscriptionToken Add(Delegate action, ThreadOption option, Func<object, bool> filter)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var s = new Subscription { Token = new SubscriptionToken(Unsubscribe), Action = action, Option = option, Filter = filter };
            lock (_subscriptions) _subscriptions.Add(s);
            return s.Token;
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions) _subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions) return _subscriptions.Any(s => s.Token.Equals(token));
        }

        internal void RemoveAction(Delegate action)
        {
            lock (_subscriptions)
            {
                var s = _subscriptions.FirstOrDefault(x => x.Action.Equals(action));
                if (s != null) _subscriptions.Remove(s);
            }
        }

        internal bool ContainsAction(Delegate action)
        {
            lock (_subscriptions) return _subscriptions.Any(x => x.Action.Equals(action));
        }

        internal void InternalPublish(object payload, Action<Delegate> invoke)
        {
            Subscription[] current;
            lock (_subscriptions) current = _subscriptions.ToArray();
            foreach (var s in current)
            {
                if (s.Filter != null && !s.Filter(payload)) continue;
                var action = s.Action;
                switch (s.Option)
                {
                    // This stub runs the action inline when the publisher is already on the
                    // captured context, or when no context was captured. Prism posts to the
                    // context every time, and its Subscribe throws for UIThread when the
                    // aggregator had no context.
                    case ThreadOption.UIThread when SynchronizationContext != null && SynchronizationContext != SynchronizationContext.Current:
                        SynchronizationContext.Post(_ => invoke(action), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(_ => invoke(action));
                        break;
                    default:
                        invoke(action);
                        break;
                }
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Add(action, threadOption, null);
        public SubscriptionToken Subscribe(Action action, bool keepSubscriberReferenceAlive) => Subscribe(action);
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => Subscribe(action, threadOption);
        public virtual void Publish() => InternalPublish(null, a => ((Action)a)());
        public virtual void Unsubscribe(Action subscriber) => RemoveAction(subscriber);
        public virtual bool Contains(Action subscriber) => ContainsAction(subscriber);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false);
        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        /// <summary>
        /// keepSubscriberReferenceAlive is ignored all the way down to here, so every subscriber is
        /// held strongly until it is unsubscribed; Prism holds it through a weak reference when
        /// this is false.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            return Add(action, threadOption, filter == null ? (Func<object, bool>)null : o => filter((TPayload)o));
        }

        public virtual void Publish(TPayload payload) => InternalPublish(payload, a => ((Action<TPayload>)a)(payload));
        public virtual void Unsubscribe(Action<TPayload> subscriber) => RemoveAction(subscriber);
        public virtual bool Contains(Action<TPayload> subscriber) => ContainsAction(subscriber);
    }
}
