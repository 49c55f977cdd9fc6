/*
 * Wraps a native flow router, a MessageListener whose active listener is read and replaced through
 * ActiveListener, with handle 0 standing for none.
 */
using System;
using OpenNI;

namespace NITE {

    /// <summary>
    /// Routes messages between active object and the MessageGenerator. Active object may be changed as
    /// required by user.
    /// </summary>
    public class FlowRouter : MessageListener {

        #region Inherits MessageListener.
        public FlowRouter(string name) : base(SafeNativeMethods.xnvFlowRouter_Create(name)) { }

        public FlowRouter() : this("FlowRouter") { }


        protected override void Dispose(bool disposing) {
            // Destroys the native router first; if ThrowOnError throws, the base dispose is
            // skipped.
            int status = SafeNativeMethods.xnvFlowRouter_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing) {
                //free interfaces
                base.Dispose(disposing);
            }
        }
        #endregion Inherits MessageListener.

        #region Property ActiveListener
        public MessageListener ActiveListener
        {
            get
            {
                int handle;
                int status = SafeNativeMethods.xnvFlowRouter_GetActive(InternalObject, out handle);
                WrapperUtils.ThrowOnError(status);

                // A zero handle reads as null; otherwise a new wrapper is built around the handle
                // on each read, so the result is never the same instance that was set.
                if (handle == 0) return null;
                return new MessageListener(handle);
            }
            set
            {
                int status;
                // Null clears the active listener by passing handle 0.
                if (value == null)
                {
                    status = SafeNativeMethods.xnvFlowRouter_SetActive(InternalObject, 0);
                }
                else
                {
                    status = SafeNativeMethods.xnvFlowRouter_SetActive(InternalObject, value.InternalObject);
                }
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property ActiveListener


    }
}
