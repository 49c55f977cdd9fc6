/*
 * Creates and initializes a native session manager against an OpenNI Context, then exposes its
 * quick-refocus, gesture and primary-static settings. The native object is created by name inside
 * the base-constructor call, so InternalObject exists before Initialize runs with the context and
 * gesture strings. Session events come from SessionGenerator. Update passes a context to the
 * native manager. Gesture and quick-refocus registrations return ids written by the native layer,
 * and Dispose destroys the native object before base cleanup.
 */
using System;
using OpenNI;

namespace NITE;

public class SessionManager : SessionGenerator
{
    /// <summary>
    /// Because the native create runs in the base-constructor argument, Initialize can already use
    /// InternalObject. If Initialize fails, the constructor throws after the native object has been
    /// created.
    /// </summary>
    public SessionManager(Context context, string focus, string quickRefocus)
        : base(SafeNativeMethods.xnvSessionManager_Create("SessionManager"))
    {
        var result = SafeNativeMethods.xnvSessionManager_Initialize(
            InternalObject,
            context.ToNative(),
            focus, quickRefocus,
            IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// Chains to the main constructor with an empty string for quickRefocus.
    /// </summary>
    public SessionManager(Context context, string focus)
        : this(context, focus, string.Empty)
    {
    }

    /// <summary>
    /// The native destroy runs whether disposing is true or false, and before base.Dispose. If it
    /// throws, base cleanup is skipped. SessionGenerator.Dispose then forwards only when disposing
    /// is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Free unmanaged resources
        var result = SafeNativeMethods.xnvSessionManager_Destroy(InternalObject);
        WrapperUtils.ThrowOnError(result);

        // Dispose base class
        if (disposing)
        {
            base.Dispose(true);
        }
    }

    public void Update(Context context)
    {
        var result = SafeNativeMethods.xnvSessionManager_Update(InternalObject, context.ToNative());
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// Reads come back through an out parameter, and writes pass the value straight to the native
    /// setter with no managed range check.
    /// </summary>
    public int QuickRefocusTimeout
    {
        get
        {
            var result = SafeNativeMethods.xnvSessionManager_GetQuickRefocusTimeout(InternalObject, out var timeout);
            WrapperUtils.ThrowOnError(result);
            return timeout;
        }
        set
        {
            var result = SafeNativeMethods.xnvSessionManager_SetQuickRefocusTimeout(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// Sets the area from a full box, whereas QuickRefocusLengths sets it from three lengths only.
    /// </summary>
    public void SetQuickRefocusArea(BoundingBox3D box)
    {
        var result = SafeNativeMethods.xnvSessionManager_SetQuickRefocusArea(InternalObject, ref box);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// This Point3D holds extents, not a position: the getter reads the area's three lengths into
    /// X, Y and Z, and the setter sends X, Y and Z to the by-length native setter. Example: setting
    /// (200, 150, 300) sends 200, 150 and 300 as the three lengths.
    /// </summary>
    public Point3D QuickRefocusLengths
    {
        get
        {
            float dX = 0, dY = 0, dZ = 0;
            var result = SafeNativeMethods.xnvSessionManager_GetQuickRefocusArea(InternalObject, ref dX, ref dY, ref dZ);
            WrapperUtils.ThrowOnError(result);

            return new Point3D(dX, dY, dZ);
        }
        set
        {
            var result = SafeNativeMethods.xnvSessionManager_SetQuickRefocusAreaByLength(
                InternalObject, value.X, value.Y, value.Z);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// Sets both the box and the timeout in a single native call.
    /// </summary>
    public void ForceQuickRefocus(BoundingBox3D box, int timeout)
    {
        var result = SafeNativeMethods.xnvSessionManager_ForceQuickRefocus(InternalObject, ref box, timeout);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// AddGesture and AddQuickRefocus each accept either a GestureGenerator or a Context, converted
    /// with ToNative. The native layer writes the new id into pID, which is returned unchanged.
    /// </summary>
    public int AddGesture(GestureGenerator gestureGenerator, string gesture)
    {
        var result = SafeNativeMethods.xnvSessionManager_AddGestureByGenerator(
            InternalObject, gestureGenerator.ToNative(), gesture, out var pID);
        WrapperUtils.ThrowOnError(result);
        return pID;
    }
    public int AddGesture(Context context, string gesture)
    {
        var result = SafeNativeMethods.xnvSessionManager_AddGestureByContext(
            InternalObject, context.ToNative(), gesture, out var pID);
        WrapperUtils.ThrowOnError(result);
        return pID;
    }
    public int AddQuickRefocus(GestureGenerator gestureGenerator, string gesture)
    {
        var result = SafeNativeMethods.xnvSessionManager_AddQuickRefocusByGenerator(
            InternalObject, gestureGenerator.ToNative(), gesture, out var pID);
        WrapperUtils.ThrowOnError(result);
        return pID;
    }
    public int AddQuickRefocus(Context context, string gesture)
    {
        var result = SafeNativeMethods.xnvSessionManager_AddQuickRefocusByContext(
            InternalObject, context.ToNative(), gesture, out var pID);
        WrapperUtils.ThrowOnError(result);
        return pID;
    }
    /// <summary>
    /// The id goes to the native remove call as is. Quick-refocus ids have their own
    /// RemoveQuickRefocus below.
    /// </summary>
    public void RemoveGesture(int gestureID)
    {
        var result = SafeNativeMethods.xnvSessionManager_RemoveGesture(InternalObject, gestureID);
        WrapperUtils.ThrowOnError(result);
    }

    public void RemoveQuickRefocus(int gestureID)
    {
        var result = SafeNativeMethods.xnvSessionManager_RemoveQuickRefocus(InternalObject, gestureID);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// Start and stop are plain native calls that keep no managed state. The timeout and box are
    /// set through separate properties.
    /// </summary>
    public void StartPrimaryStatic()
    {
        var result = SafeNativeMethods.xnvSessionManager_StartPrimaryStatic(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    public void StopPrimaryStatic()
    {
        var result = SafeNativeMethods.xnvSessionManager_StopPrimaryStatic(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// This timeout is a float, while QuickRefocusTimeout is an int.
    /// </summary>
    public float PrimaryStaticTimeout
    {
        get
        {
            var result = SafeNativeMethods.xnvSessionManager_GetPrimaryStaticTimeout(
                InternalObject, out var timeout);
            WrapperUtils.ThrowOnError(result);
            return timeout;
        }
        set
        {
            var result = SafeNativeMethods.xnvSessionManager_SetPrimaryStaticTimeout(InternalObject, value);
            WrapperUtils.ThrowOnError(result);
        }
    }

    /// <summary>
    /// As with QuickRefocusLengths, X, Y and Z carry the native width, height and depth in both
    /// directions.
    /// </summary>
    public Point3D PrimaryStaticLengths
    {
        get
        {
            var result = SafeNativeMethods.xnvSessionManager_GetPrimaryStaticBoundingBox(
                InternalObject, out var width, out var height, out var depth);
            WrapperUtils.ThrowOnError(result);
            return new Point3D(width, height, depth);
        }
        set
        {
            var result = SafeNativeMethods.xnvSessionManager_SetPrimaryStaticBoundingBox(
                InternalObject, value.X, value.Y, value.Z);
            WrapperUtils.ThrowOnError(result);
        }
    }

}
