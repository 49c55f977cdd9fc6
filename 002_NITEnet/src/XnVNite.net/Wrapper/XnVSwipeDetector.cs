using System;
using OpenNI;

namespace NITE
{
    /// <summary>
    /// Event data carrying a direction together with a velocity and an angle.
    /// </summary>
    public class DirectionVelocityAngleEventArgs : EventArgs
    {
        private Direction direction;
        private float velocity;
        private float angle;

        public DirectionVelocityAngleEventArgs(Direction direction, float velocity, float angle)
        {
            this.direction = direction;
            this.velocity = velocity;
            this.angle = angle;
        }

        public Direction Direction
        {
            get { return direction; }
        }

        public float Angle
        {
            get { return angle; }
        }

        public float Velocity
        {
            get { return velocity; }
        }
    }

    /// <summary>
    /// Detects swipes in the four main directions.
    /// </summary>
    public class SwipeDetector : PointControl
    {
        private SafeNativeMethods.SwipeCB internalSwipeUp;
        private IntPtr SwipeUpHandle;
        private SafeNativeMethods.SwipeCB internalSwipeDown;
        private IntPtr SwipeDownHandle;
        private SafeNativeMethods.SwipeCB internalSwipeLeft;
        private IntPtr SwipeLeftHandle;
        private SafeNativeMethods.SwipeCB internalSwipeRight;
        private IntPtr SwipeRightHandle;
        private SafeNativeMethods.GeneralSwipeCB internalGeneralSwipe;
        private IntPtr GeneralSwipeHandle;

        public SwipeDetector(string name)
            : base(SafeNativeMethods.xnvSwipeDetector_Create(false, name))
        {
            internalSwipeUp = new SafeNativeMethods.SwipeCB(InternalSwipeUp);
            internalSwipeDown = new SafeNativeMethods.SwipeCB(InternalSwipeDown);
            internalSwipeLeft = new SafeNativeMethods.SwipeCB(InternalSwipeLeft);
            internalSwipeRight = new SafeNativeMethods.SwipeCB(InternalSwipeRight);
            internalGeneralSwipe = new SafeNativeMethods.GeneralSwipeCB(InternalGeneralSwipe);
        }

        public SwipeDetector()
            : this("SwipeDetector")
        {
        }

        private event EventHandler<VelocityAngleEventArgs> SwipeUpEvent;

        public event EventHandler<VelocityAngleEventArgs> SwipeUp
        {
            add
            {
                if (SwipeUpEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_RegisterSwipeUp(InternalObject, internalSwipeUp, IntPtr.Zero, ref SwipeUpHandle));
                }
                SwipeUpEvent += value;
            }
            remove
            {
                SwipeUpEvent -= value;
                if (SwipeUpEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeUp(InternalObject, SwipeUpHandle));
                }
            }
        }

        private event EventHandler<VelocityAngleEventArgs> SwipeDownEvent;

        public event EventHandler<VelocityAngleEventArgs> SwipeDown
        {
            add
            {
                if (SwipeDownEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_RegisterSwipeDown(InternalObject, internalSwipeDown, IntPtr.Zero, ref SwipeDownHandle));
                }
                SwipeDownEvent += value;
            }
            remove
            {
                SwipeDownEvent -= value;
                if (SwipeDownEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeDown(InternalObject, SwipeDownHandle));
                }
            }
        }

        private event EventHandler<VelocityAngleEventArgs> SwipeLeftEvent;

        public event EventHandler<VelocityAngleEventArgs> SwipeLeft
        {
            add
            {
                if (SwipeLeftEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_RegisterSwipeLeft(InternalObject, internalSwipeLeft, IntPtr.Zero, ref SwipeLeftHandle));
                }
                SwipeLeftEvent += value;
            }
            remove
            {
                SwipeLeftEvent -= value;
                if (SwipeLeftEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeLeft(InternalObject, SwipeLeftHandle));
                }
            }
        }

        private event EventHandler<VelocityAngleEventArgs> SwipeRightEvent;

        public event EventHandler<VelocityAngleEventArgs> SwipeRight
        {
            add
            {
                if (SwipeRightEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_RegisterSwipeRight(InternalObject, internalSwipeRight, IntPtr.Zero, ref SwipeRightHandle));
                }
                SwipeRightEvent += value;
            }
            remove
            {
                SwipeRightEvent -= value;
                if (SwipeRightEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeRight(InternalObject, SwipeRightHandle));
                }
            }
        }

        private event EventHandler<DirectionVelocityAngleEventArgs> GeneralSwipeEvent;

        public event EventHandler<DirectionVelocityAngleEventArgs> GeneralSwipe
        {
            add
            {
                if (GeneralSwipeEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_RegisterSwipe(InternalObject, internalGeneralSwipe, IntPtr.Zero, ref GeneralSwipeHandle));
                }
                GeneralSwipeEvent += value;
            }
            remove
            {
                GeneralSwipeEvent -= value;
                if (GeneralSwipeEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_UnregisterSwipe(InternalObject, GeneralSwipeHandle));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_Destroy(InternalObject));
            if (disposing)
            {
                base.Dispose(true);
            }
        }

        public void Reset()
        {
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_Reset(InternalObject));
        }

        public float MinimumVelocity
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetMotionSpeedThreshold(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetMotionSpeedThreshold(InternalObject, value));
            }
        }

        public int Duration
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetMotionTime(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetMotionTime(InternalObject, value));
            }
        }

        public float XAngleThreshold
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetXAngleThreshold(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetXAngleThreshold(InternalObject, value));
            }
        }

        public float YAngleThreshold
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetYAngleThreshold(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetYAngleThreshold(InternalObject, value));
            }
        }

        public bool UseSteady
        {
            get
            {
                bool result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetUseSteady(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetUseSteady(InternalObject, value));
            }
        }

        public float SteadyMaximumStdDev
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetSteadyMaxStdDev(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetSteadyMaxStdDev(InternalObject, value));
            }
        }

        public int SteadyDuration
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_GetSteadyDuration(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSwipeDetector_SetSteadyDuration(InternalObject, value));
            }
        }

        private void InternalSwipeUp(float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<VelocityAngleEventArgs> handler = SwipeUpEvent;
            if (handler != null)
            {
                handler(this, new VelocityAngleEventArgs(velocity, angle));
            }
        }

        private void InternalSwipeDown(float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<VelocityAngleEventArgs> handler = SwipeDownEvent;
            if (handler != null)
            {
                handler(this, new VelocityAngleEventArgs(velocity, angle));
            }
        }

        private void InternalSwipeLeft(float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<VelocityAngleEventArgs> handler = SwipeLeftEvent;
            if (handler != null)
            {
                handler(this, new VelocityAngleEventArgs(velocity, angle));
            }
        }

        private void InternalSwipeRight(float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<VelocityAngleEventArgs> handler = SwipeRightEvent;
            if (handler != null)
            {
                handler(this, new VelocityAngleEventArgs(velocity, angle));
            }
        }

        private void InternalGeneralSwipe(Direction dir, float velocity, float angle, IntPtr pCookie)
        {
            EventHandler<DirectionVelocityAngleEventArgs> handler = GeneralSwipeEvent;
            if (handler != null)
            {
                handler(this, new DirectionVelocityAngleEventArgs(dir, velocity, angle));
            }
        }
    }
}
