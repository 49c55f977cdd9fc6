using System;
using OpenNI;

namespace NITE {

    /// <summary>
    /// Holds parameters for Update event.
    /// </summary>
    public class UpdateMessageEventArgs : System.EventArgs {
        private IntPtr message;
        public UpdateMessageEventArgs(IntPtr message) {
            this.message = message;
        }

        public IntPtr Message {
            get {
                return message;
            }
        }
    }

    /// <summary>
    /// Receives NITE messages and handles them.
    /// </summary>
    public class MessageListener : BaseWrapper {
        #region Fields
        /// <summary>
        /// Kept in a field for the object's whole lifetime. The native side holds only a function
        /// pointer, and a delegate collected while still registered would leave it calling freed
        /// code. The same instance is also what later unregister calls refer to.
        /// </summary>
        private SafeNativeMethods.UpdateCB internalUpdate;
        /// <summary>
        /// Written by the register call through ref and passed back to unregister. It only means
        /// something while updateHandlers is non-null.
        /// </summary>
        private IntPtr UpdateHandle;

        /// <summary>
        /// Kept alive for the same reason as internalUpdate.
        /// </summary>
        private SafeNativeMethods.ActivateCB internalActivate;
        private IntPtr ActivateHandle;

        /// <summary>
        /// Kept alive for the same reason as internalUpdate.
        /// </summary>
        private SafeNativeMethods.DeactivateCB internalDeactivate;
        private IntPtr DeactivateHandle;
        #endregion Fields

        #region Inherits BaseWrapper
        /// <summary>
        /// Holds a pointer to the MessageListener instance.
        /// </summary>
        private int id;

        /// <summary>
        /// Gets a reference to the instance.
        /// </summary>
        public MessageListener(int id) {
            // The delegates are built here, before anyone can subscribe, so a first subscription
            // always has a callback to register.
            this.id = id;

            internalUpdate = new SafeNativeMethods.UpdateCB(InternalUpdate);

            internalActivate = new SafeNativeMethods.ActivateCB(InternalActivate);

            internalDeactivate = new SafeNativeMethods.DeactivateCB(InternalDeactivate);
        }

        /// <summary>
        /// The null checks mirror which native registrations exist. Clearing the lists afterwards
        /// makes a second Dispose a no-op, and callbacks that still arrive find no handler.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Drop the native registrations. No status check: a subclass that destroyed its native object
            // has dropped them already.
            if (updateHandlers != null) SafeNativeMethods.xnvMessageListener_UnregisterUpdate(id, UpdateHandle);
            if (activateHandlers != null) SafeNativeMethods.xnvMessageListener_UnregisterActivate(id, ActivateHandle);
            if (deactivateHandlers != null) SafeNativeMethods.xnvMessageListener_UnregisterDeactivate(id, DeactivateHandle);
            updateHandlers = null; activateHandlers = null; deactivateHandlers = null;
        }
        public int InternalObject
        {
            get { return id; }
        }



        #endregion Inherits BaseWrapper

        #region Events
        /// <summary>
        /// Fires an event when the related message is received.
        /// </summary>
        private EventHandler<UpdateMessageEventArgs> updateHandlers;

        /// <summary>
        /// Lock-free add. The combined list is retried until CompareExchange installs it over the
        /// exact value it was built from, so concurrent adds never lose each other.
        /// </summary>
        private event EventHandler<UpdateMessageEventArgs> UpdateEvent
        {
            add
            {
                EventHandler<UpdateMessageEventArgs> handler;
                EventHandler<UpdateMessageEventArgs> initialValue;
                do
                {
                    initialValue = updateHandlers;
                    handler = (EventHandler<UpdateMessageEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<UpdateMessageEventArgs>>(ref updateHandlers, handler, initialValue));
            }
            // Delegate.Remove returns the list unchanged when the handler is not in it, and null
            // when the last handler goes.
            remove
            {
                EventHandler<UpdateMessageEventArgs> handler;
                EventHandler<UpdateMessageEventArgs> initialValue;
                do
                {
                    initialValue = updateHandlers;
                    handler = (EventHandler<UpdateMessageEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<UpdateMessageEventArgs>>(ref updateHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Generic update of a message.
        /// </summary>
        public event EventHandler<UpdateMessageEventArgs> OnUpdate
        {
            add
            {
                // If this is the first subscriber, register for events.
                if (updateHandlers == null)
                {
                    // Only the first subscriber registers natively. If this throws, the handler is
                    // never added and the list stays null, so the next add tries again.
                    int status = SafeNativeMethods.xnvMessageListener_RegisterUpdate(id, internalUpdate, IntPtr.Zero, ref UpdateHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                UpdateEvent += value;
            }
            remove
            {
                // Captured before removal so that native unregistration happens only on the change
                // from some handlers to none. Removing a handler that was never added does not
                // unregister.
                bool subscribed = updateHandlers != null;
                UpdateEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && updateHandlers == null)
                {
                    int status = SafeNativeMethods.xnvMessageListener_UnregisterUpdate(id, UpdateHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Fires an event when the related message is received.
        /// </summary>
        private EventHandler activateHandlers;

        private event EventHandler ActivateEvent
        {
            add
            {
                EventHandler handler;
                EventHandler initialValue;
                do
                {
                    initialValue = activateHandlers;
                    handler = (EventHandler)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler>(ref activateHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler handler;
                EventHandler initialValue;
                do
                {
                    initialValue = activateHandlers;
                    handler = (EventHandler)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler>(ref activateHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Notifies when this object becomes the active listener.
        /// </summary>
        public event EventHandler OnActivate
        {
            add
            {
                // If this is the first subscriber, register for events.
                if (activateHandlers == null)
                {
                    // Same first-subscriber rule as OnUpdate.
                    int status = SafeNativeMethods.xnvMessageListener_RegisterActivate(id, internalActivate, IntPtr.Zero, ref ActivateHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                ActivateEvent += value;
            }
            remove
            {
                // Same last-subscriber rule as OnUpdate.
                bool subscribed = activateHandlers != null;
                ActivateEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && activateHandlers == null)
                {
                    int status = SafeNativeMethods.xnvMessageListener_UnregisterActivate(id, ActivateHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Fires an event when the related message is received.
        /// </summary>
        private EventHandler deactivateHandlers;

        private event EventHandler DeactivateEvent
        {
            add
            {
                EventHandler handler;
                EventHandler initialValue;
                do
                {
                    initialValue = deactivateHandlers;
                    handler = (EventHandler)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler>(ref deactivateHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler handler;
                EventHandler initialValue;
                do
                {
                    initialValue = deactivateHandlers;
                    handler = (EventHandler)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler>(ref deactivateHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Notifies when this object becomes the ex-active listener.
        /// </summary>
        public event EventHandler OnDeactivate
        {
            add
            {
                // If this is the first subscriber, register for events.
                if (deactivateHandlers == null)
                {
                    // Same first-subscriber rule as OnUpdate.
                    int status = SafeNativeMethods.xnvMessageListener_RegisterDeactivate(id, internalDeactivate, IntPtr.Zero, ref DeactivateHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                DeactivateEvent += value;
            }
            remove
            {
                // Same last-subscriber rule as OnUpdate.
                bool subscribed = deactivateHandlers != null;
                DeactivateEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && deactivateHandlers == null)
                {
                    int status = SafeNativeMethods.xnvMessageListener_UnregisterDeactivate(id, DeactivateHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion Events

        #region Method
        /// <param name="message">NITE_HAND_MESSAGES</param>
        public void UpdateMessage(IntPtr message)
        {
            // Pushes the message straight into this listener. The pointer goes through unchanged.
            int status = SafeNativeMethods.xnvMessageListener_Update(id, message);
            WrapperUtils.ThrowOnError(status);
        }
        #endregion Method

        #region Events Internal Callback Functions
        /// <summary>
        /// Callback function for Update event.
        /// </summary>
        private void InternalUpdate(IntPtr message, IntPtr cookie) {
            EventHandler<UpdateMessageEventArgs> handler = updateHandlers;      // No need to lock.
            // The single read of the field is a stable snapshot. A concurrent last removal cannot
            // null it between the check and the call.
            if (handler != null) {
                // The sender is this wrapper. The cookie is ignored, because the delegate's target
                // already identifies the instance.
                handler(this, new UpdateMessageEventArgs(message));
            }
        }

        /// <summary>
        /// Callback function for Activate event.
        /// </summary>
        private void InternalActivate(IntPtr pCookie)
        {
            EventHandler handler = activateHandlers;      // No need to lock.
            // Same snapshot rule as InternalUpdate.
            if (handler != null)
            {
                handler(this, new System.EventArgs() );
            }
        }

        /// <summary>
        /// Callback function for Deactivate event.
        /// </summary>
        private void InternalDeactivate(IntPtr pCookie)
        {
            EventHandler handler = deactivateHandlers;      // No need to lock.
            // Same snapshot rule as InternalUpdate.
            if (handler != null)
            {
                handler(this, new System.EventArgs());
            }
        }
        #endregion Events Internal Callback Functions



    }

}
