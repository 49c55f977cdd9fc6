/*
 * Wraps a native session generator, turning its three native callbacks into .NET events and
 * forwarding point-tracking and session-control calls. Each public event sits on a private backing
 * event. The first subscriber registers the matching private callback with the native object and
 * stores the handle it writes back. The last unsubscriber passes that handle to the unregister
 * call. Every native status goes through WrapperUtils.ThrowOnError, so failures surface as
 * exceptions.
 */
namespace NITE;

using System;
using OpenNI;

public class SessionGenerator : MessageGenerator
{
    /// <summary>
    /// Each callback delegate is created once and held in a field, so registration and
    /// unregistration use the same instance and it stays referenced while native code may call it.
    /// The paired handle is filled by the register call and passed back on unregister.
    /// </summary>
    private SafeNativeMethods.SessionStartCB internalSessionStart;
    private nint sessionStartHandle;
    private SafeNativeMethods.SessionFocusProgressCB internalSessionFocusProgress;
    private nint sessionFocusProgressHandle;
    private SafeNativeMethods.SessionEndCB internalSessionEnd;
    private nint sessionEndHandle;

    /// <summary>
    /// The id goes to MessageGenerator unchanged. Only the callback fields are bound here, so
    /// nothing is registered natively until an event gets its first subscriber.
    /// </summary>
    public SessionGenerator(int id) : base(id)
    {
        internalSessionStart = InternalSessionStart;
        internalSessionFocusProgress = InternalSessionFocusProgress;
        internalSessionEnd = InternalSessionEnd;
    }

    public event EventHandler<PositionEventArgs>? SessionStart
    {
        add
        {
            // Registration happens only while the backing list is empty. If ThrowOnError throws,
            // the handler is never added.
            if (SessionStartEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionStart(InternalObject, internalSessionStart, IntPtr.Zero, ref sessionStartHandle);
                WrapperUtils.ThrowOnError(result);
            }

            SessionStartEvent += value;
        }
        remove
        {
            // Removal comes before the emptiness check, so unregistration runs exactly when the
            // last handler leaves. If it throws, the handler is already gone.
            SessionStartEvent -= value;
            if (SessionStartEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionStart(InternalObject, sessionStartHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }
    private event EventHandler<PositionEventArgs>? SessionStartEvent;

    public event EventHandler<SessionProgressEventArgs>? SessionFocusProgress
    {
        add
        {
            if (SessionFocusProgressEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionFocusProgress(InternalObject, internalSessionFocusProgress, IntPtr.Zero, ref sessionFocusProgressHandle);
                WrapperUtils.ThrowOnError(result);
            }

            SessionFocusProgressEvent += value;
        }
        remove
        {
            SessionFocusProgressEvent -= value;
            if (SessionFocusProgressEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionFocusProgress(InternalObject, sessionFocusProgressHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }
    private event EventHandler<SessionProgressEventArgs>? SessionFocusProgressEvent;

    public event EventHandler? SessionEnd
    {
        add
        {
            if (SessionEndEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionEnd(InternalObject, internalSessionEnd, IntPtr.Zero, ref sessionEndHandle);
                WrapperUtils.ThrowOnError(result);
            }

            SessionEndEvent += value;
        }
        remove
        {
            SessionEndEvent -= value;
            if (SessionEndEvent == null)
            {
                var result = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionEnd(InternalObject, sessionEndHandle);
                WrapperUtils.ThrowOnError(result);
            }
        }
    }
    private event EventHandler? SessionEndEvent;

    /// <summary>
    /// With disposing false nothing happens here. With true, cleanup is left to MessageGenerator.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            base.Dispose(true);
        }
    }

    public void TrackPoint(Point3D position)
    {
        var result = SafeNativeMethods.xnvSessionGenerator_TrackPoint(InternalObject, ref position);
        WrapperUtils.ThrowOnError(result);
    }
    public void LosePoint(int id)
    {
        var result = SafeNativeMethods.xnvSessionGenerator_LosePoint(InternalObject, id);
        WrapperUtils.ThrowOnError(result);
    }
    public void LosePoints()
    {
        var result = SafeNativeMethods.xnvSessionGenerator_LosePoints(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// A new Point3D is passed by reference for the native call to fill, and it is returned only
    /// after the status check.
    /// </summary>
    public Point3D FocusPoint
    {
        get
        {
            Point3D position = new();
            var result = SafeNativeMethods.xnvSessionGenerator_GetFocusPoint(InternalObject, ref position);
            WrapperUtils.ThrowOnError(result);
            return position;
        }
    }

    public void EndSession()
    {
        var result = SafeNativeMethods.xnvSessionGenerator_EndSession(InternalObject);
        WrapperUtils.ThrowOnError(result);
    }

    public void ForceSession(Point3D focus)
    {
        var result = SafeNativeMethods.xnvSessionGenerator_ForceSession(InternalObject, ref focus);
        WrapperUtils.ThrowOnError(result);
    }

    /// <summary>
    /// The native call writes into a local bool passed by reference; the status is checked before
    /// the value is returned.
    /// </summary>
    public bool IsInSession()
    {
        bool val = false;
        var result = SafeNativeMethods.xnvSessionGenerator_IsInSession(InternalObject, ref val);
        WrapperUtils.ThrowOnError(result);
        return val;
    }

    /// <summary>
    /// Reading the backing event into a local means the null check and the call see the same
    /// handler list. Registration passes IntPtr.Zero as the cookie, and pCookie is not used.
    /// </summary>
    private void InternalSessionStart(ref Point3D focus, IntPtr pCookie)
    {
        var handler = SessionStartEvent;
        handler?.Invoke(this, new PositionEventArgs(focus));
    }

    /// <summary>
    /// The native string, position and float are bundled into SessionProgressEventArgs in the order
    /// they arrive.
    /// </summary>
    private void InternalSessionFocusProgress(string strFocus, ref Point3D ptPosition, float fProgress, IntPtr pCookie)
    {
        var handler = SessionFocusProgressEvent;
        handler?.Invoke(this, new SessionProgressEventArgs(strFocus, ptPosition, fProgress));
    }

    /// <summary>
    /// Session end carries no data, so a fresh empty EventArgs is sent.
    /// </summary>
    private void InternalSessionEnd(IntPtr pCookie)
    {
        var handler = SessionEndEvent;
        handler?.Invoke(this, new EventArgs());
    }
}
