/*
 * Wraps a push detector, adding two gestures to the point events it inherits from PointControl: a
 * push, reported with a velocity and an angle, and a stable state, reported with a velocity. Both
 * events use the base class scheme, registering a stored callback on the first handler and
 * unregistering on the last removal. The detection settings are properties that read and write the
 * object directly on every access, and Reset is forwarded to the same object.
 */
using System;

namespace NITE
{
    /// <summary>
    /// Carries a single velocity that is fixed in the constructor and cannot be changed afterwards.
    /// </summary>
    public class VelocityEventArgs : EventArgs
    {
        float velocity;

        public VelocityEventArgs(float velocity)
        {
            this.velocity = velocity;
        }

        public float Velocity { get { return velocity; } }
    }

    /// <summary>
    /// Like VelocityEventArgs but adds an angle; both values are fixed at construction.
    /// </summary>
    public class VelocityAngleEventArgs : EventArgs
    {
        float velocity;
        float angle;

        public VelocityAngleEventArgs(float velocity, float angle)
        {
            this.velocity = velocity;
            this.angle = angle;
        }

        public float Velocity { get { return velocity; } }
        public float Angle { get { return angle; } }
    }

    /// <summary>
    /// Detects push gestures
    /// </summary>
    public class PushDetector: PointControl
    {
        #region Delegates

        /// <summary>
        /// Callback delegates are kept in fields so they stay reachable while registered. The
        /// handles are filled in by the register calls and used again to unregister.
        /// </summary>
        SafeNativeMethods.PushCB internalPush;
        IntPtr PushHandle;

        SafeNativeMethods.StabilizedCB internalStable;
        IntPtr StableHandle;

        #endregion
        

        /// <summary>
        /// The created id goes to PointControl's id constructor, which binds the point delegates
        /// and marks the object as not owned. The two push-specific delegates are bound here
        /// afterwards.
        /// </summary>
        public PushDetector(string name)
            : base(SafeNativeMethods.xnvPushDetector_Create(name))
        {
            internalPush = InternalPush;
            internalStable = InternalStable;
        }

        /// <summary>
        /// Chains to the name constructor with the default name "PushDetector".
        /// </summary>
        public PushDetector()
            : this("PushDetector")
        {
            
        }

        #region Push

        event EventHandler<VelocityAngleEventArgs> PushEvent;
        public event EventHandler<VelocityAngleEventArgs> Push
        {
            add
            {
                // Registers only when the first handler arrives. If ThrowOnError throws, the
                // handler is not added, so a later add retries. Example: adding A registers,
                // adding B combines, removing A keeps the registration, and removing B
                // unregisters.
                if(PushEvent == null)
                {
                    int status = SafeNativeMethods.xnvPushDetector_RegisterPush(InternalObject, internalPush, IntPtr.Zero, ref PushHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                PushEvent += value;
            }
            remove
            {
                PushEvent -= value;

                if(PushEvent == null)
                {
                    int status = SafeNativeMethods.xnvPushDetector_UnregisterPush(InternalObject, PushHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion

        #region Stable

        event EventHandler<VelocityEventArgs> StableEvent;
        public event EventHandler<VelocityEventArgs> Stable
        {
            add
            {
                if(StableEvent == null)
                {
                    // Registers through the Stabilized call, whose name differs from the event
                    // name, using the same first-add rule as Push.
                    int status = SafeNativeMethods.xnvPushDetector_RegisterStabilized(InternalObject, internalStable, IntPtr.Zero, ref StableHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }

                StableEvent += value;
            }
            remove
            {
                StableEvent -= value;

                if(StableEvent == null)
                {
                    int status = SafeNativeMethods.xnvPushDetector_UnregisterStabilized(InternalObject, StableHandle);
                    OpenNI.WrapperUtils.ThrowOnError(status);
                }
            }
        }

        #endregion


        /// <summary>
        /// Destroys the object whether or not disposing is true, because PointControl will not: its
        /// localCreation is false for this object. The base cleanup runs only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            int status =  SafeNativeMethods.xnvPushDetector_Destroy(InternalObject);
            OpenNI.WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                base.Dispose(true);
            }
        }

        /// <summary>
        /// Only forwards to the object; nothing in this wrapper changes, so event registrations
        /// stay in place.
        /// </summary>
        public void Reset()
        {
            int status = SafeNativeMethods.xnvPushDetector_Reset(InternalObject);
            OpenNI.WrapperUtils.ThrowOnError(status);
        }

        #region Properties

        #region ImmediateMinimumVelocity

        /// <summary>
        /// This and each setting below is a pass-through: the getter asks the object every time and
        /// the setter applies at once, with the status checked by ThrowOnError. The wrapper
        /// performs no range checks.
        /// </summary>
        public float ImmediateMinimumVelocity
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushImmediateMinimumVelocity(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushImmediateMinimumVelocity(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region ImmediateDuration

        /// <summary>
        /// Int32 like the other duration and offset settings, while the velocities and angles are
        /// float.
        /// </summary>
        public Int32 ImmediateDuration
        {
            get
            {
                Int32 val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushImmediateDuration(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushImmediateDuration(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region ImmediateOffset

        public Int32 ImmediateOffset
        {
            get
            {
                Int32 val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushImmediateOffset(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushImmediateOffset(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region PreviousMinimumVelocity

        public float PreviousMinimumVelocity
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushPreviousMinimumVelocity(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushPreviousMinimumVelocity(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region PreviousDuration

        public Int32 PreviousDuration
        {
            get
            {
                Int32 val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushPreviousDuration(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushPreviousDuration(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region PreviousOffset

        public Int32 PreviousOffset
        {
            get
            {
                Int32 val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushPreviousOffset(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushPreviousOffset(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region StableMaximumVelocity

        /// <summary>
        /// Read and written the same way as the push settings, but in the object's own stable
        /// settings rather than the push ones.
        /// </summary>
        public float StableMaximumVelocity
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPushDetector_GetStableMaximumVelocity(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetStableMaximumVelocity(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region StableDuration

        public Int32 StableDuration
        {
            get
            {
                Int32 val;
                int status = SafeNativeMethods.xnvPushDetector_GetStableDuration(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetStableDuration(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region MaximumAngleBetweenImmediateAndZ

        /// <summary>
        /// The float value is passed through as given; the wrapper does no unit conversion.
        /// </summary>
        public float MaximumAngleBetweenImmediateAndZ
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushMaximumAngleBetweenImmediateAndZ(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushMaximumAngleBetweenImmediateAndZ(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region MinimumAngleBetweenImmediateAndPrevious

        public float MinimumAngleBetweenImmediateAndPrevious
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPushDetector_GetPushMinimumAngleBetweenImmediateAndPrevious(InternalObject, out val);
                OpenNI.WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPushDetector_SetPushMinimumAngleBetweenImmediateAndPrevious(InternalObject, value);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #endregion

        #region Callbacks

        /// <summary>
        /// Called through internalPush. The local copy guards against a handler being removed on
        /// another thread between the check and the call.
        /// </summary>
        void InternalPush(float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<VelocityAngleEventArgs> temp = PushEvent;
            if (temp != null)
            {
                temp(this, new VelocityAngleEventArgs(velocity, angle));
            }
        }



        /// <summary>
        /// Raises Stable with the reported velocity. The cookie is ignored here, as it is in the
        /// base callbacks.
        /// </summary>
        void InternalStable(float velocity, IntPtr pCookie)
        {
            EventHandler<VelocityEventArgs> temp = StableEvent;
            if (temp != null)
            {
                temp(this, new VelocityEventArgs(velocity));
            }
        }

        #endregion

    }
}
