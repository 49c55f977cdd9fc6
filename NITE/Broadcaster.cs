/*
 * Wraps a native broadcaster that both receives messages, as a MessageListener, and passes them
 * on: AddListener, RemoveListener and Generate forward to a MessageGenerator over the same native
 * handle.
 */
using System;
using OpenNI;

namespace NITE {
    public class Broadcaster : MessageListener, IMessageGenerator {

        private MessageGenerator generator;

        public Broadcaster(string name) : base(SafeNativeMethods.xnvBroadcaster_Create(name))
        {
            // Shares the handle from the base constructor, so no second native object is created.
            generator = new MessageGenerator(InternalObject);
        }
        
        public Broadcaster(): this("Broadcaster")
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The native object is destroyed before the generator and the base are disposed.
            int status = SafeNativeMethods.xnvBroadcaster_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                //free interfaces
                generator.Dispose();
                base.Dispose(disposing);
            }
        }

        #region IMessageGenerator Members
        
        public void AddListener(MessageListener listener)
        {
            generator.AddListener(listener);
        }

        public void RemoveListener(MessageListener listener)
        {
            generator.RemoveListener(listener);
        }
                
        public void Generate(IntPtr message)
        {
            generator.Generate(message);
        }

        #endregion
    }
}
