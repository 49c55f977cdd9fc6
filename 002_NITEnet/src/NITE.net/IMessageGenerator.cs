using System;
using OpenNI;

namespace NITE {
    /// <summary>
    /// Part of the NITE messages framework. Any object that generates messages should supports this interface.
    /// </summary>
    public interface IMessageGenerator {
        void AddListener(MessageListener listener);
        void RemoveListener(MessageListener listener);
        /// <param name="message">of type NITE_HAND_MESSAGES</param>
        void Generate(IntPtr message);
    }
}
