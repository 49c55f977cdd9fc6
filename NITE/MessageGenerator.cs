using System;
using OpenNI;

namespace NITE {
    /// <summary>
    /// Natively wrapped component that passes NITE messages to its listeners.
    /// </summary>
    public class MessageGenerator : BaseWrapper, IMessageGenerator {

        #region Inherits BaseWrapper
        /// <summary>
        /// Holds a pointer to the MessageGenerator instance.
        /// </summary>
        private int id;

        /// <summary>
        /// Gets a reference to the instance.
        /// </summary>
        public MessageGenerator(int id) {
            // Only wraps an existing native id. No native object is created here.
            this.id = id;
        }


        /// <summary>
        /// Nothing is freed here. The native generator's lifetime is not managed by this wrapper.
        /// </summary>
        protected override void Dispose(bool disposing) {
        }

        public int InternalObject
        {
            get { return id; }
        }

        #endregion Inherits BaseWrapper

        #region Methods
        /// <summary>
        /// The listener must not be null. Its native id, not the wrapper, is what gets registered.
        /// </summary>
        public void AddListener(MessageListener listener)
        {
            int status = SafeNativeMethods.xnvMessageGenerator_AddListener(InternalObject, listener.InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        public void RemoveListener(MessageListener listener)
        {
            int status = SafeNativeMethods.xnvMessageGenerator_RemoveListener(InternalObject, listener.InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        /// <summary>
        /// The message pointer is passed through unchanged. The caller keeps ownership of the
        /// memory it points to.
        /// </summary>
        public void Generate(IntPtr message)
        {
            int status = SafeNativeMethods.xnvMessageGenerator_Generate(InternalObject, message);
            WrapperUtils.ThrowOnError(status);
        }
        #endregion Methods


    }
}
