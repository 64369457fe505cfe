using System;
using System.Collections.Generic;

namespace DesignPatterns.Observer
{
    /// <summary>
    /// Passes data to every subscriber, and a failing subscriber does not stop the others.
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
            foreach (var eventHandler in Subscribers)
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
            Subscribers.Add(eventHandler);
        }

        public virtual void Remove(Action<TData> eventHandler)
        {
            Subscribers.Remove(eventHandler);
        }
    }
}
