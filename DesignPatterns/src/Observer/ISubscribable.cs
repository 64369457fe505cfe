/*
 * Registers handlers either as delegates or as ISubscriber objects; Cancel removes delegate
 * handlers.
 */
using System;

namespace DesignPatterns.Observer
{
    public interface ISubscribable<TEvent>
    {
        void Subscribe(Action<TEvent> eventHandler);

        void Subscribe(ISubscriber<TEvent> subscriber);

        void Cancel(Action<TEvent> eventHandler);
    }
}
