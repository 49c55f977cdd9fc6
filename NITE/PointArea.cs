/*
 * Filters points through a native area object, built from a bounding box or a min/max point pair,
 * and reports three point lifecycle changes as .NET events that carry only the point id. Each
 * constructor creates the native object in the base call and then runs Init to build the callback
 * delegates. Each public event registers its callback with the native object when its first
 * handler arrives and unregisters when the last one leaves. Underneath each public event, a
 * private event keeps the handler list with a lock-free compare-and-swap loop. The native
 * callbacks read that list and raise the event.
 */
using System;
using OpenNI;

namespace NITE {
    /// <summary>
    /// Filters out any point that isn't contained in an n-dimensional bounding box around the
    /// rectangle. This can be a 2d area (if the Z component is 0) or a 3d volume.
    /// </summary>
    public class PointArea : PointFilter {
        #region Inherits PointFilter
        #region Fields
        /// <summary>
        /// Delegate handed to native code on registration; keeping it in a field keeps it reachable
        /// for the garbage collector as long as this wrapper lives.
        /// </summary>
        private SafeNativeMethods.PointSilencedCB internalPointSilenced;
        /// <summary>
        /// Registration handle filled in by the native register call and passed back to unregister;
        /// only meaningful while pointSilencedHandlers is non-null.
        /// </summary>
        private IntPtr PointSilencedHandle;

        private SafeNativeMethods.PointRevivedCB internalPointRevived;
        private IntPtr PointRevivedHandle;

        private SafeNativeMethods.SilentPointRemovedCB internalSilentPointRemoved;
        /// <summary>
        /// Same delegate and handle pairing as the silenced fields, for the silent-point-removed
        /// notification.
        /// </summary>
        private IntPtr SilentPointRemovedHandle;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// .NET Constructor version based on Native Constructor version.
        /// </summary>
        public PointArea(BoundingBox3D box, bool relative, string name) 
            : base(SafeNativeMethods.xnvPointArea_CreateByBoundingBox(ref box, relative, name)) {
            // Init must run here, before the object is handed out, because every event add
            // accessor passes these delegate fields to native code.
            Init();
        }

        /// <summary>
        /// .NET Constructor version based on Native Constructor version.
        /// </summary>
        public PointArea(Point3D minBoundary, Point3D maxBoundary, bool relative, string name) 
            : base(SafeNativeMethods.xnvPointArea_CreateByPoints(ref minBoundary, ref maxBoundary, relative, name)) {
            // The box is given as two corner points instead of a BoundingBox3D; Init follows for
            // the same reason as in the other constructor.
            Init();
        }

        /// <summary>
        /// Shorthand overloads default relative to false and, where no name is given, the name to
        /// "PointArea".
        /// </summary>
        public PointArea(BoundingBox3D box) : this(box, false, "PointArea") { }

        public PointArea(BoundingBox3D box, string name) : this(box, false, name) { }

        public PointArea(Point3D minBoundary, Point3D maxBoundary) 
            : this(minBoundary, maxBoundary, false, "PointArea") { }

        public PointArea(Point3D minBoundary, Point3D maxBoundary, string name) 
            : this(minBoundary, maxBoundary, false, name) { }
        #endregion Constructors

        #region Events
        #region OnPointSilenced Event
        /// <summary>
        /// Fires an event when the related event occurs.
        /// </summary>
        private EventHandler<IdEventArgs> pointSilencedHandlers;
        private event EventHandler<IdEventArgs> PointSilencedEvent
        {
            add
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                // Lock-free add: read the current list, build the combined list, and publish it
                // only if the field still holds what was read; if another thread changed it
                // meanwhile, CompareExchange returns that newer value and the loop retries with
                // it.
                do
                {
                    initialValue = pointSilencedHandlers;
                    // Combine keeps duplicates, so adding the same handler twice makes it run
                    // twice per notification.
                    handler = (EventHandler<IdEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref pointSilencedHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                do
                {
                    initialValue = pointSilencedHandlers;
                    // Remove drops only the last occurrence of the handler and returns null once
                    // the list is empty; removing a handler that is not in the list leaves the
                    // list unchanged.
                    handler = (EventHandler<IdEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref pointSilencedHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Notification that a point has fallen silent and is not part of the area anymore.
        /// It is possible that this points becomes active again.
        /// </summary>
        public event EventHandler<IdEventArgs> OnPointSilenced
        {
            // Example: adding A then B registers natively once, on A; removing A keeps the
            // registration because B remains; removing B empties the list and unregisters.
            add
            {
                // If this is the first subscriber, register for events.
                if (pointSilencedHandlers == null)
                {
                    // If ThrowOnError throws here, the handler is never stored, so the list stays
                    // empty and the next add tries to register again.
                    int status = SafeNativeMethods.xnvPointArea_RegisterToPointSilenced(
                        InternalObject, internalPointSilenced, IntPtr.Zero, ref PointSilencedHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                PointSilencedEvent += value;
            }
            remove
            {
                // Recording whether a list existed before removal keeps a removal from an
                // already-empty list from unregistering a callback that was never registered.
                bool subscribed = pointSilencedHandlers != null;
                PointSilencedEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && pointSilencedHandlers == null)
                {
                    // Passes back the handle stored at registration; if this throws, the handler
                    // list is already empty, so the next add registers again.
                    int status = SafeNativeMethods.xnvPointArea_UnregisterFromPointSilenced(
                        InternalObject, PointSilencedHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion OnPointSilenced Event

        #region OnPointRevived Event
        /// <summary>
        /// Fires an event when the related event occurs.
        /// </summary>
        private EventHandler<IdEventArgs> pointRevivedHandlers;
        /// <summary>
        /// Same lock-free add and remove as PointSilencedEvent, on the revived-handler list.
        /// </summary>
        private event EventHandler<IdEventArgs> PointRevivedEvent
        {
            add
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                do
                {
                    initialValue = pointRevivedHandlers;
                    handler = (EventHandler<IdEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref pointRevivedHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                do
                {
                    initialValue = pointRevivedHandlers;
                    handler = (EventHandler<IdEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref pointRevivedHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Notification that a silent point has become active again.
        /// </summary>
        public event EventHandler<IdEventArgs> OnPointRevived
        {
            // Registers the revived callback only when the first handler arrives, with the same
            // failure and removal rules as OnPointSilenced.
            add
            {
                // If this is the first subscriber, register for events.
                if (pointRevivedHandlers == null)
                {
                    int status = SafeNativeMethods.xnvPointArea_RegisterToPointRevived(
                        InternalObject, internalPointRevived, IntPtr.Zero, ref PointRevivedHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                PointRevivedEvent += value;
            }
            remove
            {
                bool subscribed = pointRevivedHandlers != null;
                PointRevivedEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && pointRevivedHandlers == null)
                {
                    int status = SafeNativeMethods.xnvPointArea_UnregisterFromPointRevived(
                        InternalObject, PointRevivedHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion OnPointRevived Event

        #region OnSilentPointRemoved Event
        /// <summary>
        /// Fires an event when the related event occurs.
        /// </summary>
        private EventHandler<IdEventArgs> silentPointRemovedHandlers;
        /// <summary>
        /// Same compare-and-swap handler list as the other two events, for removed silent points.
        /// </summary>
        private event EventHandler<IdEventArgs> SilentPointRemovedEvent
        {
            add
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                do
                {
                    initialValue = silentPointRemovedHandlers;
                    handler = (EventHandler<IdEventArgs>)Delegate.Combine(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref silentPointRemovedHandlers, handler, initialValue));
            }
            remove
            {
                EventHandler<IdEventArgs> handler;
                EventHandler<IdEventArgs> initialValue;
                do
                {
                    initialValue = silentPointRemovedHandlers;
                    handler = (EventHandler<IdEventArgs>)Delegate.Remove(initialValue, value);
                } while (initialValue !=
                    System.Threading.Interlocked.CompareExchange<EventHandler<IdEventArgs>>(ref silentPointRemovedHandlers, handler, initialValue));
            }
        }

        /// <summary>
        /// Notification that a silent point point has been removed.
        /// </summary>
        public event EventHandler<IdEventArgs> OnSilentPointRemoved
        {
            // Same first-handler registration and last-handler unregistration as the other two
            // public events.
            add
            {
                // If this is the first subscriber, register for events.
                if (silentPointRemovedHandlers == null)
                {
                    int status = SafeNativeMethods.xnvPointArea_RegisterToSilentPointRemoved(
                        InternalObject, internalSilentPointRemoved, IntPtr.Zero, ref SilentPointRemovedHandle);
                    WrapperUtils.ThrowOnError(status);
                }

                SilentPointRemovedEvent += value;
            }
            remove
            {
                bool subscribed = silentPointRemovedHandlers != null;
                SilentPointRemovedEvent -= value;

                // If this was the last subscriber to this event, unregister.
                if (subscribed && silentPointRemovedHandlers == null)
                {
                    int status = SafeNativeMethods.xnvPointArea_UnregisterFromSilentPointRemoved(
                        InternalObject, SilentPointRemovedHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }
        #endregion OnSilentPointRemoved Event
        #endregion Events
        #endregion Inherits PointFilter

        #region Methods
        protected override void Dispose(bool disposing)
        {
            // The native object is destroyed first; if ThrowOnError throws, base.Dispose is not
            // reached, and when disposing is false the base is never called from here.
            int status = SafeNativeMethods.xnvPointArea_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                //free interfaces
                base.Dispose(disposing);
            }
        }

        private void Init()
        {
            // Each delegate wraps an instance method, so native callbacks reach this object's
            // handler lists.
            internalPointSilenced = new SafeNativeMethods.PointSilencedCB(InternalPointSilenced);

            internalPointRevived = new SafeNativeMethods.PointRevivedCB(InternalPointRevived);

            internalSilentPointRemoved = new SafeNativeMethods.SilentPointRemovedCB(InternalSilentPointRemoved);
        }

        public void ChangeArea(BoundingBox3D box)
        {
            // The overloads without relative pass false, the same default as the short
            // constructors.
            ChangeArea(box, false);    //call internal next ChangeArea
        }

        public void ChangeArea(BoundingBox3D box, bool relative)
        {
            int status = SafeNativeMethods.xnvPointArea_ChangeAreaByBoundingBox(InternalObject, ref box, relative);
            WrapperUtils.ThrowOnError(status);
        }

        public void ChangeArea(Point3D minBoundary, Point3D maxBoundary)
        {
            ChangeArea(minBoundary, maxBoundary, false);
        }

        public void ChangeArea(Point3D minBoundary, Point3D maxBoundary, bool relative)
        {
            // Changes the existing native area in place; the callback registrations and handler
            // lists are not touched.
            int status = SafeNativeMethods.xnvPointArea_ChangeAreaByPoints(InternalObject, ref minBoundary, ref maxBoundary, relative);
            WrapperUtils.ThrowOnError(status);
        }

        public void RemoveSilent(long delay, SessionGenerator manager)
        {
            // manager must not be null: its InternalObject is read before the native call, so null
            // throws NullReferenceException. delay is passed to native code unchanged.
            int status = SafeNativeMethods.xnvPointArea_RemoveSilent(InternalObject, delay, manager.InternalObject);
            WrapperUtils.ThrowOnError(status);
        }
        #endregion Methods

        #region Internal Callback Functions
        /// <summary>
        /// Callback function for OnPointSilenced event.
        /// </summary>
        private void InternalPointSilenced(int id, IntPtr pCookie)
        {
            // Copying the field to a local means a concurrent removal that empties the list
            // between the null check and the call cannot make the invocation hit null.
            EventHandler<IdEventArgs> handler = pointSilencedHandlers;      // No need to lock.
            if (handler != null)
            {
                // The event carries only the native point id; the sender is this wrapper.
                handler(this, new IdEventArgs(id));
            }
        }

        /// <summary>
        /// Callback function for OnPointRevived event.
        /// </summary>
        private void InternalPointRevived(int id, IntPtr pCookie)
        {
            // Same local-copy pattern; the id passed to OnPointRevived is the one given by native
            // code.
            EventHandler<IdEventArgs> handler = pointRevivedHandlers;      // No need to lock.
            if (handler != null)
            {
                handler(this, new IdEventArgs(id));
            }
        }

        /// <summary>
        /// Callback function for OnSilentPointRemoved event.
        /// </summary>
        private void InternalSilentPointRemoved(int id, IntPtr pCookie)
        {
            // Same local-copy pattern for removed silent points; with no handlers the native
            // notification is dropped.
            EventHandler<IdEventArgs> handler = silentPointRemovedHandlers;      // No need to lock.
            if (handler != null)
            {
                handler(this, new IdEventArgs(id));
            }
        }
        #endregion
    }
}
