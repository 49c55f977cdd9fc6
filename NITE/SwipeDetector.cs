/*
 * Wraps a native swipe detector and exposes five swipe events: one per direction, carrying a
 * velocity and an angle, and a general one that also carries the Direction. Each public event is a
 * custom accessor over a private backing event. The first subscriber registers that event's
 * private callback with the native object and keeps the handle written back. The last unsubscriber
 * passes that handle to the matching unregister call. When the native detector fires, the callback
 * reads the backing event once and raises it with this object as sender. Tuning properties map
 * one-to-one to native getters and setters, and every status is checked by ThrowOnError.
 */
namespace NITE;

using System;
using OpenNI;

/// <summary>
/// Payload for GeneralSwipe; its three values are fixed in the constructor and only readable
/// afterwards.
/// </summary>
public class DirectionVelocityAngleEventArgs : EventArgs
{
    private Direction direction;
    private float velocity;
    private float angle;

    /// <summary>
    /// The argument order (direction, velocity, angle) matches the order the general native
    /// callback delivers them.
    /// </summary>
    public DirectionVelocityAngleEventArgs(Direction direction, float velocity, float angle)
    {
        this.direction = direction;
        this.velocity = velocity;
        this.angle = angle;
    }

    public Direction Direction
    {
        get
        {
            return direction;
        }
    }

    public float Angle
    {
        get
        {
            return angle;
        }
    }

    public float Velocity
    {
        get
        {
            return velocity;
        }
    }
}

public class SwipeDetector : PointControl
{
    /// <summary>
    /// The four directional callbacks share the SwipeCB delegate type, but each has its own
    /// instance and handle, so each direction registers and unregisters on its own. Holding the
    /// instances in fields keeps them referenced while native code may call them.
    /// </summary>
    private SafeNativeMethods.SwipeCB internalSwipeUp;
    private IntPtr SwipeUpHandle;
    private SafeNativeMethods.SwipeCB internalSwipeDown;
    private IntPtr SwipeDownHandle;
    private SafeNativeMethods.SwipeCB internalSwipeLeft;
    private IntPtr SwipeLeftHandle;
    private SafeNativeMethods.SwipeCB internalSwipeRight;
    private IntPtr SwipeRightHandle;
    /// <summary>
    /// The general callback needs a different delegate type because it also receives a Direction.
    /// </summary>
    private SafeNativeMethods.GeneralSwipeCB internalGeneralSwipe;
    private IntPtr GeneralSwipeHandle;

    /// <summary>
    /// The name is forwarded to the native create call along with a fixed false. The body only
    /// binds the five callbacks, so nothing is registered until a subscriber arrives.
    /// </summary>
    public SwipeDetector(string name)
        : base(SafeNativeMethods.xnvSwipeDetector_Create(false, name))
    {
        internalSwipeUp = InternalSwipeUp;
        internalSwipeDown = InternalSwipeDown;
        internalSwipeLeft = InternalSwipeLeft;
        internalSwipeRight = InternalSwipeRight;
        internalGeneralSwipe = InternalGeneralSwipe;
    }

    /// <summary>
    /// Uses "SwipeDetector" as the name when none is given.
    /// </summary>
    public SwipeDetector() : this("SwipeDetector")
    {
    }


    private event EventHandler<VelocityAngleEventArgs>? SwipeUpEvent;
    public event EventHandler<VelocityAngleEventArgs>? SwipeUp
    {
        add
        {
            // Only the first subscriber registers natively, writing into SwipeUpHandle. A failed
            // registration throws before the handler is added.
            if (SwipeUpEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_RegisterSwipeUp(
                    InternalObject, internalSwipeUp, IntPtr.Zero, ref SwipeUpHandle);
                WrapperUtils.ThrowOnError(result); 
            }

            SwipeUpEvent += value;
        }
        remove
        {
            // The handler is removed before the emptiness check, so unregistration runs once the
            // last handler leaves. If the native call fails, the handler is already gone.
            SwipeUpEvent -= value;
            if (SwipeUpEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeUp(InternalObject, SwipeUpHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    private event EventHandler<VelocityAngleEventArgs>? SwipeDownEvent;
    public event EventHandler<VelocityAngleEventArgs>? SwipeDown
    {
        add
        {
            // Same first-subscriber registration as SwipeUp, but with its own callback instance
            // and SwipeDownHandle.
            if (SwipeDownEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_RegisterSwipeDown(
                    InternalObject, internalSwipeDown, IntPtr.Zero, ref SwipeDownHandle);
                WrapperUtils.ThrowOnError(result); 
            }

            SwipeDownEvent += value;
        }
        remove
        {
            SwipeDownEvent -= value;
            if (SwipeDownEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeDown(InternalObject, SwipeDownHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    private event EventHandler<VelocityAngleEventArgs>? SwipeLeftEvent;
    public event EventHandler<VelocityAngleEventArgs>? SwipeLeft
    {
        add
        {
            // Left swipes register through their own callback and SwipeLeftHandle, separate from
            // the other directions.
            if (SwipeLeftEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_RegisterSwipeLeft(
                    InternalObject, internalSwipeLeft, IntPtr.Zero, ref SwipeLeftHandle);
                WrapperUtils.ThrowOnError(result); 
            }

            SwipeLeftEvent += value;
        }
        remove
        {
            SwipeLeftEvent -= value;
            if (SwipeLeftEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeLeft(InternalObject, SwipeLeftHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    private event EventHandler<VelocityAngleEventArgs>? SwipeRightEvent;
    public event EventHandler<VelocityAngleEventArgs>? SwipeRight
    {
        add
        {
            // Right swipes follow the same pattern with SwipeRightHandle.
            if (SwipeRightEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_RegisterSwipeRight(
                    InternalObject, internalSwipeRight, IntPtr.Zero, ref SwipeRightHandle);
                WrapperUtils.ThrowOnError(result); 
            }

            SwipeRightEvent += value;
        }
        remove
        {
            SwipeRightEvent -= value;
            if (SwipeRightEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_UnregisterSwipeRight(InternalObject, SwipeRightHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    private event EventHandler<DirectionVelocityAngleEventArgs>? GeneralSwipeEvent;
    public event EventHandler<DirectionVelocityAngleEventArgs>? GeneralSwipe
    {
        add
        {
            // Subscribing here registers only the general callback; the four directional callbacks
            // stay unregistered unless their own events get subscribers.
            if (GeneralSwipeEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_RegisterSwipe(
                    InternalObject, internalGeneralSwipe, IntPtr.Zero, ref GeneralSwipeHandle);
                WrapperUtils.ThrowOnError(result);
            }

            GeneralSwipeEvent += value;
        }
        remove
        {
            GeneralSwipeEvent -= value;
            if (GeneralSwipeEvent == null)
            {
                var result = SafeNativeMethods.xnvSwipeDetector_UnregisterSwipe(InternalObject, GeneralSwipeHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }

    /// <summary>
    /// The native destroy runs on both disposing paths and before base cleanup. If it throws,
    /// base.Dispose is not reached.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Free unmanaged resources
        var result = SafeNativeMethods.xnvSwipeDetector_Destroy(InternalObject);
        WrapperUtils.ThrowOnError(result);

        // Dispose base class
        if (disposing)
        {
            base.Dispose(true);
        }
    }

    /// <summary>
    /// Reset is a single native call; subscriptions and handles on the managed side are left as
    /// they are.
    /// </summary>
    public void Reset()
    {
        var result = SafeNativeMethods.xnvSwipeDetector_Reset(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// MinimumVelocity maps to the native motion speed threshold, and the value passes through
    /// unchanged both ways.
    /// </summary>
    public float MinimumVelocity
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetMotionSpeedThreshold(
                InternalObject, out var fMotionSpeedThreshold);
            WrapperUtils.ThrowOnError(result);
            return fMotionSpeedThreshold;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetMotionSpeedThreshold(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// Duration maps to the native motion time and is an int, unlike the float thresholds.
    /// </summary>
    public int Duration
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetMotionTime(InternalObject, out var nMotionTime);
            WrapperUtils.ThrowOnError(result);
            return nMotionTime;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetMotionTime(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// The X and Y angle thresholds are separate native settings with no managed range check.
    /// </summary>
    public float XAngleThreshold
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetXAngleThreshold(
                InternalObject, out var fXAngleThreshold);
            WrapperUtils.ThrowOnError(result);
            return fXAngleThreshold;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetXAngleThreshold(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    public float YAngleThreshold
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetYAngleThreshold(
                InternalObject, out var fYAngleThreshold);
            WrapperUtils.ThrowOnError(result);
            return fYAngleThreshold;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetYAngleThreshold(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// UseSteady, SteadyMaximumStdDev and SteadyDuration each pass through to their own native
    /// setting; the managed side does not link them.
    /// </summary>
    public bool UseSteady
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetUseSteady(InternalObject, out var bUseSteady);
            WrapperUtils.ThrowOnError(result);
            return bUseSteady;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetUseSteady(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    public float SteadyMaximumStdDev
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetSteadyMaxStdDev(
                InternalObject, out var fSteadyMaxStdDev);
            WrapperUtils.ThrowOnError(result);
            return fSteadyMaxStdDev;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetSteadyMaxStdDev(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    public int SteadyDuration
    {
        get
        {
            var result = SafeNativeMethods.xnvSwipeDetector_GetSteadyDuration(InternalObject, out var nSteadyDuration);
            WrapperUtils.ThrowOnError(result);
            return nSteadyDuration;
        }
        set
        {
            var result = SafeNativeMethods.xnvSwipeDetector_SetSteadyDuration(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// Each directional callback copies its backing event to a local so the null check and the call
    /// use one handler list, then raises VelocityAngleEventArgs with velocity and angle in that
    /// order. pCookie is unused because registration passes IntPtr.Zero.
    /// </summary>
    private void InternalSwipeUp(float velocity, float angle, IntPtr pCookie)
    {
        var handler = SwipeUpEvent;
        handler?.Invoke(this, new VelocityAngleEventArgs(velocity, angle));
    }

    private void InternalSwipeDown(float velocity, float angle, IntPtr pCookie)
    {
        var handler = SwipeDownEvent;
        handler?.Invoke(this, new VelocityAngleEventArgs(velocity, angle));
    }

    private void InternalSwipeLeft(float velocity, float angle, IntPtr pCookie)
    {
        var handler = SwipeLeftEvent;
        handler?.Invoke(this, new VelocityAngleEventArgs(velocity, angle));
    }

    private void InternalSwipeRight(float velocity, float angle, IntPtr pCookie)
    {
        var handler = SwipeRightEvent;
        handler?.Invoke(this, new VelocityAngleEventArgs(velocity, angle));
    }

    /// <summary>
    /// The general callback keeps the native argument order, so dir, velocity and angle land in the
    /// matching constructor parameters.
    /// </summary>
    private void InternalGeneralSwipe(Direction dir, float velocity, float angle, IntPtr pCookie)
    {
        var handler = GeneralSwipeEvent;
        handler?.Invoke(this, new DirectionVelocityAngleEventArgs(dir, velocity, angle));
    }
}
