using System;

namespace NITE
{
    /// <summary>
    /// A base class for processors that generate messages for listeners.
    /// </summary>
    public interface IMessageGenerator
    {
        /// <summary>
        /// Registers a MessageListener for callback.
        /// </summary>
        /// <param name="listener"></param>
        void AddListener(MessageListener listener);

        /// <summary>
        /// Removes a previously registered MessageListener.
        /// </summary>
        /// <param name="listener"></param>
        void RemoveListener(MessageListener listener);

        /// <summary>
        /// Sends a native message across the wrapper to the MessageListeners.
        /// This allows message generators to be attached to other message generators
        /// as well as to message listeners.
        /// </summary>
        /// <param name="message">The native side message to send.</param>
        void Generate(IntPtr message);
    }
}
