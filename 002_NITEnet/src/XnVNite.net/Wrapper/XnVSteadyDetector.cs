using System;
using OpenNI;

namespace NITE
{
    /// <summary>
    /// Detects when the tracked point stays steady, and when it stops being steady.
    /// </summary>
    public class SteadyDetector : PointControl
    {
        private SafeNativeMethods.SteadyCB internalSteady;
        private IntPtr SteadyHandle;
        private SafeNativeMethods.NotSteadyCB internalNotSteady;
        private IntPtr NotSteadyHandle;

        public SteadyDetector(int duration, float maxStdDev)
            : base(SafeNativeMethods.xnvSteadyDetector_Create(0, duration, maxStdDev, "Steady"))
        {
            internalSteady = new SafeNativeMethods.SteadyCB(InternalSteady);
            internalNotSteady = new SafeNativeMethods.NotSteadyCB(InternalNotSteady);
        }

        public SteadyDetector()
            : this(250, 0.01f)
        {
        }

        private event EventHandler<SteadyEventArgs> SteadyEvent;

        public event EventHandler<SteadyEventArgs> Steady
        {
            add
            {
                if (SteadyEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_RegisterSteady(InternalObject, internalSteady, IntPtr.Zero, ref SteadyHandle));
                }
                SteadyEvent += value;
            }
            remove
            {
                SteadyEvent -= value;
                if (SteadyEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_UnregisterSteady(InternalObject, SteadyHandle));
                }
            }
        }

        private event EventHandler<SteadyEventArgs> NotSteadyEvent;

        public event EventHandler<SteadyEventArgs> NotSteady
        {
            add
            {
                if (NotSteadyEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_RegisterNotSteady(InternalObject, internalNotSteady, IntPtr.Zero, ref NotSteadyHandle));
                }
                NotSteadyEvent += value;
            }
            remove
            {
                NotSteadyEvent -= value;
                if (NotSteadyEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_UnregisterNotSteady(InternalObject, NotSteadyHandle));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_Destroy(InternalObject));
            if (disposing)
            {
                base.Dispose(true);
            }
        }

        public void Reset()
        {
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_Reset(InternalObject));
        }

        public int DetectionDuration
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_GetDetectionDuration(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_SetDetectionDuration(InternalObject, value));
            }
        }

        public float MaximumStdDevForSteady
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_GetMaximumStdDevForSteady(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_SetMaximumStdDevForSteady(InternalObject, value));
            }
        }

        public float MinimumStdDevForNotSteady
        {
            get
            {
                float result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_GetMinimumStdDevForNotSteady(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvSteadyDetector_SetMinimumStdDevForNotSteady(InternalObject, value));
            }
        }

        private void InternalSteady(int id, float stdDev, IntPtr pCookie)
        {
            EventHandler<SteadyEventArgs> handler = SteadyEvent;
            if (handler != null)
            {
                handler(this, new SteadyEventArgs(id, stdDev));
            }
        }

        private void InternalNotSteady(int id, float stdDev, IntPtr pCookie)
        {
            EventHandler<SteadyEventArgs> handler = NotSteadyEvent;
            if (handler != null)
            {
                handler(this, new SteadyEventArgs(id, stdDev));
            }
        }
    }
}
