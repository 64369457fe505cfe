/*
 * Receives the arguments of a notified event through Update.
 */
namespace DesignPatterns.Observer
{
    public interface ISubscriber<TEvent>
    {
        void Update(TEvent eventArgs);
    }
}
