/*
 * Wraps a native wave detector, created by name and handed to the PointControl base, and exposes
 * its settings and a Wave event. Each property access and Reset goes straight to the native
 * object, and its status is passed to WrapperUtils.ThrowOnError. The native callback is registered
 * only while Wave has subscribers.
 */
using System;
using OpenNI;

namespace NITE
{
    /// <summary>
    /// Detects a waving motion of the tracked point.
    /// </summary>
    public class WaveDetector : PointControl
    {
        /// <summary>
        /// Held in a field so the delegate given to native code stays reachable while it is
        /// registered.
        /// </summary>
        private SafeNativeMethods.WaveCB internalWave;
        /// <summary>
        /// Registration handle filled by RegisterWave and later passed to UnregisterWave.
        /// </summary>
        private IntPtr WaveHandle;

        public WaveDetector(string name)
            : base(SafeNativeMethods.xnvWaveDetector_Create(name))
        {
            internalWave = new SafeNativeMethods.WaveCB(InternalWave);
        }

        public WaveDetector()
            : this("WaveDetector")
        {
        }

        private event EventHandler WaveEvent;

        public event EventHandler Wave
        {
            add
            {
                // Registers natively only for the first subscriber; if registration throws, the
                // handler is not added.
                if (WaveEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_RegisterWave(InternalObject, internalWave, IntPtr.Zero, ref WaveHandle));
                }
                WaveEvent += value;
            }
            remove
            {
                WaveEvent -= value;
                // Removal comes first, so unregistering happens only once the last subscriber has
                // left.
                if (WaveEvent == null)
                {
                    WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_UnregisterWave(InternalObject, WaveHandle));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The native object is destroyed on both paths, but the base is disposed only when
            // disposing is true.
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_Destroy(InternalObject));
            if (disposing)
            {
                base.Dispose(true);
            }
        }

        public void Reset()
        {
            WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_Reset(InternalObject));
        }

        public int FlipCount
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_GetFlipCount(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_SetFlipCount(InternalObject, value));
            }
        }

        public int MinLength
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_GetMinLength(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_SetMinLength(InternalObject, value));
            }
        }

        public int MaxDeviation
        {
            get
            {
                int result;
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_GetMaxDeviation(InternalObject, out result));
                return result;
            }
            set
            {
                WrapperUtils.ThrowOnError(SafeNativeMethods.xnvWaveDetector_SetMaxDeviation(InternalObject, value));
            }
        }

        private void InternalWave(IntPtr pCookie)
        {
            // A local copy keeps a concurrent unsubscribe from nulling the delegate between check
            // and call; the cookie is ignored, matching the IntPtr.Zero given at registration.
            EventHandler handler = WaveEvent;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
