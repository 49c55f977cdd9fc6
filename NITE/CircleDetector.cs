using System;
using OpenNI;

namespace NITE
{
    #region Event Argument Classes
    /// <summary>
    /// Holds parameters for OnCircle event.
    /// </summary>
    public class CircleEventArgs : System.EventArgs
    {
        private float circles;
        private bool confidence;
        private Circle circle;

        /// <summary>
        /// OnCircle event argument class.
        /// </summary>
        /// <param name="circles">The number of circles/cycles the user has completed.</param>
        /// <param name="confidence">The detector confidence.</param>
        /// <param name="circle">The new circle.</param>
        public CircleEventArgs(float circles, bool confidence, Circle circle)
        {
            this.circles = circles;
            this.confidence = confidence;
            this.circle = circle;
        }

        public float Circles
        {
            get { return circles; }
        }

        public bool Confidence
        {
            get { return confidence; }
        }

        public Circle FoundCircle
        {
            get { return circle; }
        }

    }

    /// <summary>
    /// Holds parameters for OnNoCircle event.
    /// </summary>
    public class NoCircleEventArgs : System.EventArgs
    {
        private float circles;
        private NoCircleReason reason;

        /// <summary>
        /// OnNoCircle event argument class.
        /// </summary>
        /// <param name="circles">The number of circles/cycles the user has completed.</param>
        /// <param name="reason">The reason for no circle event.</param>
        public NoCircleEventArgs(float circles, NoCircleReason reason)
        {
            this.circles = circles;
            this.reason = reason;
        }

        public float Circles
        {
            get { return circles; }
        }

        public NoCircleReason Reason
        {
            get { return reason; }
        }

    }
    #endregion Event Argument Classes

    /// <summary>
    /// Detects circular motion of a point. This point may be the center of a hand
    /// being tracked by the SessionGenerator, coordinates acquired from mouse
    /// movement, or any other source of coordinate data.
    /// </summary>
    public class CircleDetector : PointControl
    {
        #region Inherits PointControl
        #region Fields
        /// <summary>
        /// Delegates handed to native code are kept in fields for the life of the object, so the
        /// garbage collector cannot reclaim them while the native detector can still call them.
        /// </summary>
        private SafeNativeMethods.CircleCB internalCircle;
        /// <summary>
        /// Handle returned by the native register call. Unregistering needs the same handle, so it
        /// is overwritten each time a first subscriber registers again.
        /// </summary>
        private IntPtr CircleHandle;

        private SafeNativeMethods.NoCircleCB internalNoCircle;
        private IntPtr NoCircleHandle;
        #endregion Fields

        public CircleDetector(string name) : base(SafeNativeMethods.xnvCircleDetector_Create(name))
        {
            // Built once in the constructor so that every register call passes the same delegate
            // instance that these fields keep alive.
            internalCircle = new SafeNativeMethods.CircleCB(InternalCircle);
            internalNoCircle = new SafeNativeMethods.NoCircleCB(InternalNoCircle);
        }

        public CircleDetector() : this("CircleDetector") { }

        #region Events
        #region OnCircle Event
        /// <summary>
        /// Fires an event when the related event occurs.
        /// </summary>
        private EventHandler<CircleEventArgs> circleHandlers;
        /// <summary>
        /// Private backing event that holds the managed subscriber list. The public OnCircle wraps
        /// it so native registration follows whether this list is empty.
        /// </summary>
        private event EventHandler<CircleEventArgs> CircleEvent
        {
            add
            {
                EventHandler<CircleEventArgs> handler;
                EventHandler<CircleEventArgs> initialValue;
                do
                {
                    // Lock-free update: read the current list, build a combined list, and swap it
                    // in only if no other thread changed the field meanwhile. Otherwise retry with
                    // the fresh value.
                    initialValue = circleHandlers;
                    handler = (EventHandler<CircleEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<CircleEventArgs>>(ref circleHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler<CircleEventArgs> handler;
                EventHandler<CircleEventArgs> initialValue;
                do
                {
                    initialValue = circleHandlers;
                    // Delegate.Remove returns null once the last handler is gone. The public
                    // remove accessor relies on that null.
                    handler = (EventHandler<CircleEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<CircleEventArgs>>(ref circleHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Detection of a (new) circle from the available points.
        /// </summary>
        public event EventHandler<CircleEventArgs> OnCircle
        {
            add
            {
                // If this is the first subscriber, register for events.
                if (circleHandlers == null)
                {
                    // Native registration happens before the handler is stored. If it fails and
                    // throws, the handler is never added, so a later add tries to register again.
                    int status = SafeNativeMethods.xnvCircleDetector_RegisterToCircle(
                        InternalObject, internalCircle, IntPtr.Zero, ref CircleHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                CircleEvent += value;
            }
            remove
            {
                // The handler is removed first so that the null check below sees the list without
                // it.
                CircleEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (circleHandlers == null)
                {
                    // Unregisters using the handle saved at registration. After this, the next
                    // subscriber triggers a fresh native registration.
                    int status = SafeNativeMethods.xnvCircleDetector_UnregisterFromCircle(
                        InternalObject, CircleHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion OnCircle Event

        #region OnNoCircle Event
        /// <summary>
        /// Fires an event when the related event occurs.
        /// </summary>
        private EventHandler<NoCircleEventArgs> noCircleHandlers;
        private event EventHandler<NoCircleEventArgs> NoCircleEvent
        {
            add
            {
                EventHandler<NoCircleEventArgs> handler;
                EventHandler<NoCircleEventArgs> initialValue;
                do
                {
                    initialValue = noCircleHandlers;
                    handler = (EventHandler<NoCircleEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<NoCircleEventArgs>>(ref noCircleHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler<NoCircleEventArgs> handler;
                EventHandler<NoCircleEventArgs> initialValue;
                do
                {
                    initialValue = noCircleHandlers;
                    handler = (EventHandler<NoCircleEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<NoCircleEventArgs>>(ref noCircleHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Lost of a circular movement (new circle not found).
        /// </summary>
        public event EventHandler<NoCircleEventArgs> OnNoCircle
        {
            add
            {
                // If this is the first subscriber, register for events.
                if (noCircleHandlers == null)
                {
                    // Same scheme as OnCircle, with its own delegate and handle, so the two events
                    // register and unregister independently.
                    int status = SafeNativeMethods.xnvCircleDetector_RegisterToNoCircle(
                        InternalObject, internalNoCircle, IntPtr.Zero, ref NoCircleHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                NoCircleEvent += value;
            }
            remove
            {
                NoCircleEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (noCircleHandlers == null)
                {
                    int status = SafeNativeMethods.xnvCircleDetector_UnregisterFromNoCircle(
                        InternalObject, NoCircleHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion OnNoCircle Event
        #endregion Events
        #endregion Inherits PointControl

        protected override void Dispose(bool disposing)
        {
            // The native detector is destroyed on every path, including the finalizer path where
            // disposing is false. If the status is a failure, the exception is thrown before the
            // base wrapper is disposed.
            int status = SafeNativeMethods.xnvCircleDetector_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                //free interfaces
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Resets the history of the CircleDetector.
        /// </summary>
        public void Reset()
        {
            // Clears the native detector's point history. A failing status throws.
            int status = SafeNativeMethods.xnvCircleDetector_Reset(InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        #region Property MinimumPoints
        /// <summary>
        /// The minimum number of points required to make the first circle estimate.
        /// </summary>
        /// <remarks>Default is 20.</remarks>
        public int MinimumPoints
        {
            // Every property below reads or writes the native detector directly, with no cached
            // copy on this side. A failing status throws instead of returning a value.
            get
            {
                int outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetMinimumPoints(InternalObject,out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetMinimumPoints(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property MinimumPoints

        #region Property CloseToExistingRadius
        /// <summary>
        /// Determines the distance around the last known circle where a new point can be.
        /// </summary>
        /// <remarks>Default is 0.05 (5 percent).</remarks>
        public float CloseToExistingRadius
        {
            get
            {
                float outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetCloseToExistingRadius(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetCloseToExistingRadius(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property CloseToExistingRadius

        #region Property CloseEnough
        /// <summary>
        /// How close does a circle needs to match an existing one.
        /// </summary>
        /// <remarks>Default is 10.0.</remarks>
        public float CloseEnough
        {
            get
            {
                float outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetCloseEnough(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetCloseEnough(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property CloseEnough

        #region Property MinRadius
        /// <summary>
        /// The minimum radius for a circle.
        /// </summary>
        /// <remarks>Default is 50.0.</remarks>
        public float MinRadius
        {
            get
            {
                float outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetMinRadius(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetMinRadius(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property MinRadius

        #region Property MaxRadius
        /// <summary>
        /// The maximum radius for a circle.
        /// </summary>
        /// <remarks>Default is 1000.0.</remarks>
        public float MaxRadius
        {
            get
            {
                float outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetMaxRadius(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetMaxRadius(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property MaxRadius
  
        #region Property ExistingWeight
        /// <summary>
        /// How much weight does an existing circle have when calculating the new estimate.
        /// </summary>
        /// <remarks>Default is 0.8.</remarks>
        public float ExistingWeight
        {
            get
            {
                float outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetExistingWeight(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetExistingWeight(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property ExistingWeight

        #region Property MaxErrors
        /// <summary>
        /// The maximum number of points that can fail (not be silent) until circle detection is lost.
        /// </summary>
        /// <remarks>Default is 10.</remarks>
        public int MaxErrors
        {
            get
            {
                int outValue;
                int status = SafeNativeMethods.xnvCircleDetector_GetMaxErrors(InternalObject, out outValue);
                WrapperUtils.ThrowOnError(status);
                return outValue;
            }
            set
            {
                int status = SafeNativeMethods.xnvCircleDetector_SetMaxErrors(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion Property MaxErrors
 
        #region Events Internal Callback Functions

        #region OnCircle Internal Callback
        /// <summary>
        /// Callback function for OnCircle event.
        /// </summary>
        private void InternalCircle(float times, bool confidence, ref Circle circle, IntPtr pCookie)
        {
            // The list is copied to a local so that a concurrent remove between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<CircleEventArgs> handler = circleHandlers;      // No need to lock.
            if (handler != null)
            {
                // Handlers run synchronously inside the native callback, so the callback does not
                // return until every subscriber has finished.
                handler(this, new CircleEventArgs(times, confidence, circle));
            }
        }
        #endregion OnCircle Internal Callback

        #region OnNoCircle Internal Callback
        /// <summary>
        /// Callback function for OnNoCircle event.
        /// </summary>
        private void InternalNoCircle(float fLastValue, NoCircleReason reason, IntPtr pCookie)
        {
            // Same local-copy pattern as InternalCircle.
            EventHandler<NoCircleEventArgs> handler = noCircleHandlers;      // No need to lock.
            if (handler != null)
            {
                // The native fLastValue is passed on as the Circles count.
                handler(this, new NoCircleEventArgs(fLastValue, reason));
            }
        }
        #endregion OnNoCircle Internal Callback

        #endregion Events Internal Callback Functions
    }
}
