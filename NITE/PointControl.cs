/*
 * Wraps a point-control object held in InternalObject and exposes its callbacks as .NET events:
 * points being created, updated and destroyed, the primary point's create, update, destroy and
 * replace, and the case of no points. Each event has a private backing delegate and a registration
 * handle. The first handler added registers a stored callback delegate through SafeNativeMethods,
 * and removing the last handler unregisters it with that handle. When a callback fires, the
 * matching Internal method wraps its arguments in an EventArgs object and raises the backing event
 * with this object as sender. Whether Dispose destroys the underlying object depends on which
 * constructor built this wrapper.
 */
using System;

namespace NITE
{
    public class PointControl: MessageListener
    {
        #region Delegates

        /// <summary>
        /// Each callback delegate is kept in a field for the wrapper's lifetime so it stays
        /// reachable while registered. Passing a method group straight to a register call would
        /// create a temporary delegate that the garbage collector could reclaim while it is still
        /// being called. The IntPtr beside each one receives the handle that the register call
        /// fills in, and that handle is needed to unregister.
        /// </summary>
        SafeNativeMethods.PointCreateCB internalPointCreate;
        IntPtr PointCreateHandle;

        SafeNativeMethods.PointUpdateCB internalPointUpdate;
        IntPtr PointUpdateHandle;

        SafeNativeMethods.PointDestroyCB internalPointDestroy;
        IntPtr PointDestroyHandle;

        SafeNativeMethods.PrimaryPointCreateCB internalPrimaryPointCreate;
        IntPtr PrimaryPointCreateHandle;

        SafeNativeMethods.PrimaryPointUpdateCB internalPrimaryPointUpdate;
        IntPtr PrimaryPointUpdateHandle;

        SafeNativeMethods.PrimaryPointDestroyCB internalPrimaryPointDestroy;
        IntPtr PrimaryPointDestroyHandle;

        SafeNativeMethods.PrimaryPointReplaceCB internalPrimaryPointReplace;
        IntPtr PrimaryPointReplaceHandle;

        SafeNativeMethods.NoPointsCB internalNoPoints;
        IntPtr NoPointsHandle;

        #endregion

        /// <summary>
        /// True only when the name constructor created the object here, and then Dispose destroys
        /// it. It is false for the id constructor, which also receives the ids that PointFilter and
        /// PushDetector create themselves.
        /// </summary>
        bool localCreation;

        /// <summary>
        /// Wraps an object that already exists, identified by its id, without taking ownership of
        /// it.
        /// </summary>
        public PointControl(Int32 id)
            : base(id)
        {
            localCreation = false;

            InitDelegates();
        }

        /// <summary>
        /// Chains to the name constructor with the default name "PointControl".
        /// </summary>
        public PointControl()
            : this("PointControl")
        {

        }

        /// <summary>
        /// Creates a new object with the given name and takes ownership of it, so Dispose will
        /// destroy it.
        /// </summary>
        public PointControl(string name)
            : base(SafeNativeMethods.xnvPointControl_Create(name))
        {
            localCreation = true;

            InitDelegates();
        }

        #region PointCreate

        /// <summary>
        /// Backing delegate for PointCreate; null means there are no handlers and no registration
        /// is active.
        /// </summary>
        event EventHandler<HandEventArgs> PointCreateEvent;
        public event EventHandler<HandEventArgs> PointCreate
        {
            add
            {
                // Registration runs only for the first handler. It happens before the += below, so
                // if ThrowOnError throws, the handler is not added and the next add tries to
                // register again. Example: adding A registers and stores the handle, and adding B
                // only combines. Removing A leaves B and keeps the registration; removing B leaves
                // null and unregisters.
                if (PointCreateEvent == null)
                {
                    // IntPtr.Zero is passed as the cookie and the callbacks ignore it, because
                    // each callback is an instance method bound to this wrapper.
                    int status = SafeNativeMethods.xnvPointControl_RegisterPointCreate(InternalObject, internalPointCreate, IntPtr.Zero, ref PointCreateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
                
                PointCreateEvent += value;
            }
            remove
            {
                PointCreateEvent -= value;

                // Unregisters only after the last handler is gone, using the handle saved at
                // registration.
                if (PointCreateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPointCreate(InternalObject, PointCreateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region PointUpdate

        /// <summary>
        /// Uses the same scheme as PointCreate: register on the first add, unregister on the last
        /// remove.
        /// </summary>
        event EventHandler<HandEventArgs> PointUpdateEvent;
        public event EventHandler<HandEventArgs> PointUpdate
        {
            add
            {
                if (PointUpdateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPointUpdate(InternalObject, internalPointUpdate, IntPtr.Zero, ref PointUpdateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PointUpdateEvent += value;

            }
            remove
            {
                PointUpdateEvent -= value;

                if (PointUpdateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPointUpdate(InternalObject, PointUpdateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region PointDestroy

        /// <summary>
        /// Destroy callbacks carry only the point id, so handlers get IdEventArgs rather than a
        /// hand context.
        /// </summary>
        event EventHandler<IdEventArgs> PointDestroyEvent;
        public event EventHandler<IdEventArgs> PointDestroy
        {
            add
            {
                if (PointDestroyEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPointDestroy(InternalObject, internalPointDestroy, IntPtr.Zero, ref PointDestroyHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PointDestroyEvent += value;

            }
            remove
            {
                PointDestroyEvent -= value;

                if (PointDestroyEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPointDestroy(InternalObject, PointDestroyHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region PrimaryPointCreate

        /// <summary>
        /// Handlers of this event receive the focus point together with the hand context.
        /// </summary>
        event EventHandler<HandFocusEventArgs> PrimaryPointCreateEvent;
        public event EventHandler<HandFocusEventArgs> PrimaryPointCreate
        {
            add
            {
                if (PrimaryPointCreateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPrimaryPointCreate(InternalObject, internalPrimaryPointCreate, IntPtr.Zero, ref PrimaryPointCreateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PrimaryPointCreateEvent += value;

            }
            remove
            {
                PrimaryPointCreateEvent -= value;

                if (PrimaryPointCreateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPrimaryPointCreate(InternalObject, PrimaryPointCreateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                    Console.WriteLine("Unregistered PrimaryPointCreate");
                }
            }
        }

        #endregion

        #region PrimaryPointUpdate

        /// <summary>
        /// Uses the same first-add and last-remove registration as the other events.
        /// </summary>
        event EventHandler<HandEventArgs> PrimaryPointUpdateEvent;
        public event EventHandler<HandEventArgs> PrimaryPointUpdate
        {
            add
            {
                if (PrimaryPointUpdateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPrimaryPointUpdate(InternalObject, internalPrimaryPointUpdate, IntPtr.Zero, ref PrimaryPointUpdateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PrimaryPointUpdateEvent += value;

            }
            remove
            {
                PrimaryPointUpdateEvent -= value;

                if (PrimaryPointUpdateEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPrimaryPointUpdate(InternalObject, PrimaryPointUpdateHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region PrimaryPointDestroy

        event EventHandler<IdEventArgs> PrimaryPointDestroyEvent;
        public event EventHandler<IdEventArgs> PrimaryPointDestroy
        {
            add
            {
                if (PrimaryPointDestroyEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPrimaryPointDestroy(InternalObject, internalPrimaryPointDestroy, IntPtr.Zero, ref PrimaryPointDestroyHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PrimaryPointDestroyEvent += value;

            }
            remove
            {
                PrimaryPointDestroyEvent -= value;

                if (PrimaryPointDestroyEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPrimaryPointDestroy(InternalObject, PrimaryPointDestroyHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region PrimaryPointReplace

        /// <summary>
        /// Handlers receive the new primary point's context together with the id it replaced.
        /// </summary>
        event EventHandler<HandIdEventArgs> PrimaryPointReplaceEvent;
        public event EventHandler<HandIdEventArgs> PrimaryPointReplace
        {
            add
            {
                if (PrimaryPointReplaceEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterPrimaryPointReplace(InternalObject, internalPrimaryPointReplace, IntPtr.Zero, ref PrimaryPointReplaceHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PrimaryPointReplaceEvent += value;

            }
            remove
            {
                PrimaryPointReplaceEvent -= value;

                if (PrimaryPointReplaceEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterPrimaryPointReplace(InternalObject, PrimaryPointReplaceHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region NoPoints

        /// <summary>
        /// Plain EventHandler, because the callback carries no data beyond the cookie.
        /// </summary>
        event EventHandler NoPointsEvent;
        public event EventHandler NoPoints
        {
            add
            {
                if (NoPointsEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_RegisterNoPoints(InternalObject, internalNoPoints, IntPtr.Zero, ref NoPointsHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                NoPointsEvent += value;

            }
            remove
            {
                NoPointsEvent -= value;

                if (NoPointsEvent == null)
                {
                    int status = SafeNativeMethods.xnvPointControl_UnregisterNoPoints(InternalObject, NoPointsHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        /// <summary>
        /// Destroys the object only if this instance created it, and does so whether or not
        /// disposing is true. base.Dispose runs only when disposing is true. PointFilter and
        /// PushDetector call this after their own cleanup, and for them localCreation is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (localCreation)
            {
                int status = SafeNativeMethods.xnvPointControl_Destroy(InternalObject);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }

            if (disposing)
            {
                base.Dispose(true);
            }
        }

        /// <summary>
        /// Binds each stored callback field to its instance method. Both constructors that build
        /// objects call this, so every register call gets a non-null delegate.
        /// </summary>
        void InitDelegates()
        {
            internalPointCreate = this.InternalPointCreate;
            internalPointUpdate = this.InternalPointUpdate;
            internalPointDestroy = this.InternalPointDestroy;
            internalPrimaryPointCreate = this.InternalPrimaryPointCreate;
            internalPrimaryPointUpdate = this.InternalPrimaryPointUpdate;
            internalPrimaryPointDestroy = this.InternalPrimaryPointDestroy;
            internalPrimaryPointReplace = this.InternalPrimaryPointReplace;
            internalNoPoints = this.InternalNoPoints;
        }


        /// <summary>
        /// Asks the object for the current primary point id on every get; no value is cached.
        /// </summary>
        public int PrimaryID
        {
            get
            {
                Int32 output;
                int status = SafeNativeMethods.xnvPointControl_GetPrimaryID(InternalObject, out output);
                OpenNI.WrapperUtils.ThrowOnError(status);

                return output;
            }
        }


        #region Callbacks

        

        void InternalPointCreate(ref HandPointContext pContext, IntPtr pCookie)
        {
            // Copying the backing delegate to a local first means that if another thread removes a
            // handler between the null check and the call, the call cannot hit null.
            EventHandler<HandEventArgs> temp = PointCreateEvent;
            if (temp != null)
            {
                temp(this, new HandEventArgs(pContext));
            }
        }


        void InternalPointUpdate(ref HandPointContext pContext, IntPtr pCookie)
        {
            EventHandler<HandEventArgs> temp = PointUpdateEvent;
            if (temp != null)
            {
                temp(this, new HandEventArgs(pContext));
            }
        }

        void InternalPointDestroy(int id, IntPtr pCookie)
        {
            EventHandler<IdEventArgs> temp = PointDestroyEvent;
            if (temp != null)
            {
                temp(this, new IdEventArgs(id));
            }
        }

        /// <summary>
        /// Wraps both the hand context and the focus point for PrimaryPointCreate handlers, using
        /// the same local-copy guard.
        /// </summary>
        void InternalPrimaryPointCreate(ref HandPointContext pContext, ref OpenNI.Point3D ptFocus, IntPtr pCookie)
        {
            EventHandler<HandFocusEventArgs> temp = PrimaryPointCreateEvent;
            if (temp != null)
            {
                temp(this, new HandFocusEventArgs(pContext, ptFocus));
            }
        }

        void InternalPrimaryPointUpdate(ref HandPointContext pContext, IntPtr pCookie)
        {
            EventHandler<HandEventArgs> temp = PrimaryPointUpdateEvent;
            if (temp != null)
            {
                temp(this, new HandEventArgs(pContext));
            }
        }

        void  InternalPrimaryPointDestroy(int id, IntPtr pCookie)
        {
            EventHandler<IdEventArgs> temp = PrimaryPointDestroyEvent;
            if (temp != null)
            {
                temp(this, new IdEventArgs(id));
            }
        }

        /// <summary>
        /// The callback supplies the old id before the context, but HandIdEventArgs takes the
        /// context first, so the two arguments swap order here.
        /// </summary>
        void InternalPrimaryPointReplace(int oldID, ref HandPointContext pContext, IntPtr pCookie)
        {
            EventHandler<HandIdEventArgs> temp = PrimaryPointReplaceEvent;
            if (temp != null)
            {
                temp(this, new HandIdEventArgs(pContext, oldID));
            }
        }

        /// <summary>
        /// Raised with empty EventArgs, because the callback passes nothing except the cookie.
        /// </summary>
        void InternalNoPoints(IntPtr pCookie)
        {
            EventHandler temp = NoPointsEvent;
            if (temp != null)
            {
                temp(this, new EventArgs());
            }
        }

        #endregion
    }
}
