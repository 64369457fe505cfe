using System;
using System.Collections.Generic;

namespace DesignPatterns.Observer
{
    /// <summary>
    /// Passes data to every subscriber, and a failing subscriber does not stop the others. A
    /// subscriber may subscribe or cancel while being notified; that notification still goes to
    /// the subscribers it started with.
    /// </summary>
    public class Notifier<TData>
    {
        private ICollection<Action<TData>> Subscribers;

        public Notifier()
        {
            // A set keeps a handler from being added twice, so each distinct handler runs once per
            // notification.
            Subscribers = new HashSet<Action<TData>>();
        }

        public virtual void Notify(TData data)
        {
            List<Action<TData>> subscribers;
            lock (Subscribers) subscribers = new List<Action<TData>>(Subscribers);
            foreach (var eventHandler in subscribers)
            {
                try
                {
                    eventHandler(data);
                }
                catch (Exception) { }
            }
        }

        public virtual void Add(Action<TData> eventHandler)
        {
            lock (Subscribers) Subscribers.Add(eventHandler);
        }

        public virtual void Remove(Action<TData> eventHandler)
        {
            lock (Subscribers) Subscribers.Remove(eventHandler);
        }
    }
}
