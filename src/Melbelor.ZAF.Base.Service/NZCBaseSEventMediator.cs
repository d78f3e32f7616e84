namespace Melbelor.ZAF.Base.Service
{
    /// <summary>
    /// Passes every application event, synchronously, to all subscribers.
    /// </summary>
    public class NZCBaseSEventMediator
    {
        /// <summary>
        /// The one mediator of the application.
        /// </summary>
        public static NZCBaseSEventMediator Instance { get; } = new NZCBaseSEventMediator();

        /// <summary>
        /// Raised for every application event.
        /// </summary>
        public event ApplicationEventHandler EventRaised;

        /// <summary>
        /// Raise an event to all subscribers.
        /// </summary>
        public void RaiseEvent(ApplicationEvent e, NZCBaseSEventHintBase hint = null)
        {
            EventRaised?.Invoke(e, hint);
        }
    }
}
