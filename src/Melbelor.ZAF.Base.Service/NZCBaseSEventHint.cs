namespace Melbelor.ZAF.Base.Service
{
    /// <summary>
    /// Base of the extra information that goes with an event.
    /// </summary>
    public class NZCBaseSEventHintBase
    {
    }

    /// <summary>
    /// An event hint that carries the object the event is about.
    /// </summary>
    public class NZCBaseSEventHint<T> : NZCBaseSEventHintBase
    {
        /// <summary>
        /// Create a hint for the given object.
        /// </summary>
        public NZCBaseSEventHint(T data)
        {
            Data = data;
        }

        /// <summary>
        /// The object the event is about.
        /// </summary>
        public T Data { get; }
    }
}
