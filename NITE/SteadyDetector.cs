/*
 * Wraps a native steady detector whose Steady and NotSteady events report the id and standard
 * deviation passed to its callbacks. Both events use the same scheme: the first subscriber
 * registers a private callback with the native object and keeps the returned handle, and the last
 * unsubscriber unregisters with it. SteadyEventArgs is the read-only payload for both events. The
 * duration and the two deviation thresholds pass straight through native getters and setters, each
 * checked by ThrowOnError.
 */
namespace NITE;

using System;
using OpenNI;

public class SteadyEventArgs : EventArgs
{
    /// <summary>
    /// Set only in the constructor and exposed read-only, so one handler cannot change what later
    /// handlers see.
    /// </summary>
    private int id;
    private float stdDev;

    public SteadyEventArgs(int id, float stdDev)
    {
        this.id = id;
        this.stdDev = stdDev;
    }

    public int ID
    {
        get
        {
            return id;
        }
    }

    public float StdDev
    {
        get
        {
            return stdDev;
        }
    }
}

public class SteadyDetector : PointControl
{
    /// <summary>
    /// The delegates are kept in fields so the instances given to native registration stay
    /// referenced while the detector lives. The handles are written by registration and reused for
    /// unregistration.
    /// </summary>
    private SafeNativeMethods.SteadyCB internalSteady;
    private IntPtr SteadyHandle;
    private SafeNativeMethods.NotSteadyCB internalNotSteady;
    private IntPtr NotSteadyHandle;

    /// <summary>
    /// The native create receives a fixed first argument of 0 and the name "Steady"; duration and
    /// maxStdDev pass through unchanged.
    /// </summary>
    public SteadyDetector(int duration, float maxStdDev)
        : base(SafeNativeMethods.xnvSteadyDetector_Create(0, duration, maxStdDev, "Steady"))
    {
        internalSteady = InternalSteady;
        internalNotSteady = InternalNotSteady;
    }

    /// <summary>
    /// Defaults to a duration of 250 and a maximum standard deviation of 0.01.
    /// </summary>
    public SteadyDetector() : this(250, 0.01f)
    {
    }


    private event EventHandler<SteadyEventArgs>? SteadyEvent;
    public event EventHandler<SteadyEventArgs>? Steady
    {
        add
        {
            // Only the first subscriber triggers native registration. If it fails, the exception
            // leaves the handler unsubscribed.
            if (SteadyEvent == null)
            {
                var result = SafeNativeMethods.xnvSteadyDetector_RegisterSteady(
                    InternalObject, internalSteady, IntPtr.Zero, ref SteadyHandle);
                WrapperUtils.ThrowOnError(result);
            }

            SteadyEvent += value;
        }
        remove
        {
            // Removing first means unregistration fires exactly when the last handler leaves.
            SteadyEvent -= value;
            if (SteadyEvent == null)
            {
                var result = SafeNativeMethods.xnvSteadyDetector_UnregisterSteady(InternalObject, SteadyHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    private event EventHandler<SteadyEventArgs>? NotSteadyEvent;
    public event EventHandler<SteadyEventArgs>? NotSteady
    {
        add
        {
            if (NotSteadyEvent == null)
            {
                var result = SafeNativeMethods.xnvSteadyDetector_RegisterNotSteady(
                    InternalObject, internalNotSteady, IntPtr.Zero, ref NotSteadyHandle);
                WrapperUtils.ThrowOnError(result);
            }

            NotSteadyEvent += value;
        }
        remove
        {
            NotSteadyEvent -= value;
            if (NotSteadyEvent == null)
            {
                var result = SafeNativeMethods.xnvSteadyDetector_UnregisterNotSteady(InternalObject, NotSteadyHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    /// <summary>
    /// Destroys the native detector on both disposing paths and before base cleanup. A failure
    /// throws and skips base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Free unmanaged resources
        var result = SafeNativeMethods.xnvSteadyDetector_Destroy(InternalObject);
        WrapperUtils.ThrowOnError(result);

        // Dispose base class
        if (disposing)
        {
            base.Dispose(true);
        }
    }

    public void Reset()
    {
        var result = SafeNativeMethods.xnvSteadyDetector_Reset(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    public int DetectionDuration
    {
        get
        {
            var result = SafeNativeMethods.xnvSteadyDetector_GetDetectionDuration(InternalObject, out var duration);
            WrapperUtils.ThrowOnError(result);
            return duration;
        }
        set
        {
            var result = SafeNativeMethods.xnvSteadyDetector_SetDetectionDuration(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// The maximum for steady and the minimum for not steady are separate native settings. No
    /// relation between them is checked here.
    /// </summary>
    public float MaximumStdDevForSteady
    {
        get
        {
            var result = SafeNativeMethods.xnvSteadyDetector_GetMaximumStdDevForSteady(
                InternalObject, out var maxStdDev);
            WrapperUtils.ThrowOnError(result);
            return maxStdDev;
        }
        set
        {
            var result = SafeNativeMethods.xnvSteadyDetector_SetMaximumStdDevForSteady(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    public float MinimumStdDevForNotSteady
    {
        get
        {
            var result = SafeNativeMethods.xnvSteadyDetector_GetMinimumStdDevForNotSteady(
                InternalObject, out var minStdDev);
            WrapperUtils.ThrowOnError(result);
            return minStdDev;
        }
        set
        {
            var result = SafeNativeMethods.xnvSteadyDetector_SetMinimumStdDevForNotSteady(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// Both callbacks build SteadyEventArgs from the native id and deviation. The local copy keeps
    /// the null check and the call on one handler list, and pCookie is unused because registration
    /// passes IntPtr.Zero.
    /// </summary>
    private void InternalSteady(int id, float stdDev, IntPtr pCookie)
    {
        var handler = SteadyEvent;
        handler?.Invoke(this, new SteadyEventArgs(id, stdDev));
    }

    private void InternalNotSteady(int id, float stdDev, IntPtr pCookie)
    {
        var handler = NotSteadyEvent;
        handler?.Invoke(this, new SteadyEventArgs(id, stdDev));
    }
}
