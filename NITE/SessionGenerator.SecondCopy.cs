/*
 * Wraps an existing native session generator, whose handle is passed in rather than created here.
 * It exposes the generator's session start, focus-progress and end callbacks as .NET events, along
 * with calls that feed or drop tracked points and that query, end or force a session. Each event
 * registers its stored delegate with native code when the first handler is added and unregisters
 * it when the last is removed, keeping the registration handle in a field in between. The two
 * EventArgs classes hold the values native code reports and cannot be changed after construction.
 */
using System;
using NITE;
using OpenNI;

namespace NITE
{
    /// <summary>
    /// Holds a position set once in the constructor and exposed read-only.
    /// </summary>
    public class PositionEventArgs : EventArgs
        {
            Point3D position;

            public PositionEventArgs(Point3D position)
            {
                this.position = position;
            }

            public Point3D Position { get { return position; } }
        }

    /// <summary>
    /// Record of one focus-progress report, with the gesture name, position and progress value as
    /// the native callback passed them.
    /// </summary>
    public class SessionProgressEventArgs : EventArgs
        {
            string gestureName;
            Point3D position;
            float progress;

            public SessionProgressEventArgs(string gestureName, Point3D position, float progress)
            {
                this.gestureName = gestureName;
                this.position = position;
                this.progress = progress;
            }

            public string GestureName { get { return gestureName; } }

            public Point3D Position { get { return position; } }

            public float Progress { get { return progress; } }
        }
    public class SessionGenerator : MessageGenerator
    {
        /// <summary>
        /// Callback delegates are kept in fields so they stay referenced while native code holds
        /// them. Each handle pairs with one registration.
        /// </summary>
        SafeNativeMethods.SessionStartCB internalSessionStart;
        IntPtr sessionStartHandle;

        SafeNativeMethods.SessionFocusProgressCB internalSessionFocusProgress;
        IntPtr sessionFocusProgressHandle;

        SafeNativeMethods.SessionEndCB internalSessionEnd;
        IntPtr sessionEndHandle;

        /// <summary>
        /// Takes an already existing native handle. Only the delegates are built here, and nothing
        /// is registered until a handler is added.
        /// </summary>
        public SessionGenerator(IntPtr id)
            : base(id)
        {
            internalSessionStart = new SafeNativeMethods.SessionStartCB(InternalSessionStart);
            internalSessionFocusProgress = new SafeNativeMethods.SessionFocusProgressCB(InternalSessionFocusProgress);
            internalSessionEnd = new SafeNativeMethods.SessionEndCB(InternalSessionEnd);
        }


        event EventHandler<PositionEventArgs> sessionStartEvent;
        public event EventHandler<PositionEventArgs> SessionStart
        {
            add
            {
                // The first subscriber triggers native registration. If registration fails, the
                // throw comes before the handler is added.
                if (sessionStartEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionStart(InternalObject, internalSessionStart, IntPtr.Zero, ref sessionStartHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                sessionStartEvent += value;
            }

            remove
            {
                // Removing before the null test lets the last removal unregister, using the handle
                // saved at registration.
                sessionStartEvent -= value;
                if (sessionStartEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionStart(InternalObject, sessionStartHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Same lazy registration as SessionStart. Handlers receive the name, position and progress
        /// from each native report.
        /// </summary>
        event EventHandler<SessionProgressEventArgs> sessionFocusProgressEvent;
        public event EventHandler<SessionProgressEventArgs> SessionFocusProgress
        {
            add
            {
                if (sessionFocusProgressEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionFocusProgress(InternalObject, internalSessionFocusProgress, IntPtr.Zero, ref sessionFocusProgressHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                sessionFocusProgressEvent += value;
            }

            remove
            {
                sessionFocusProgressEvent -= value;
                if (sessionFocusProgressEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionFocusProgress(InternalObject, sessionFocusProgressHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Uses plain EventHandler because the end callback carries no data.
        /// </summary>
        event EventHandler sessionEndEvent;
        public event EventHandler SessionEnd
        {
            add
            {
                if (sessionEndEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_RegisterToSessionEnd(InternalObject, internalSessionEnd, IntPtr.Zero, ref sessionEndHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                sessionEndEvent += value;
            }

            remove
            {
                sessionEndEvent -= value;
                if (sessionEndEvent == null)
                {
                    int status = SafeNativeMethods.xnvSessionGenerator_UnregisterFromSessionEnd(InternalObject, sessionEndHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Unlike the slider wrapper, this makes no native destroy call. The base Dispose runs only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
        }
        /// <summary>
        /// Passes the position by reference to native code. ThrowOnError turns a failing status
        /// into an exception.
        /// </summary>
        public void TrackPoint(Point3D position)
        {
            int status = SafeNativeMethods.xnvSessionGenerator_TrackPoint(InternalObject, ref position);
            WrapperUtils.ThrowOnError(status);
        }

        /// <summary>
        /// Drops one tracked point by its id, while LosePoints drops all of them in a single call.
        /// </summary>
        public void LosePoint(int id)
        {
            int status = SafeNativeMethods.xnvSessionGenerator_LosePoint(InternalObject, id);
            WrapperUtils.ThrowOnError(status);
        }

        public void LosePoints()
        {
            int status = SafeNativeMethods.xnvSessionGenerator_LosePoints(InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        public Point3D FocusPoint
        {
            get
            {
                // Starts at ZeroPoint and is overwritten by the native getter. A failing status
                // throws instead of returning the zero point.
                Point3D focusPoint = Point3D.ZeroPoint;
                int status = SafeNativeMethods.xnvSessionGenerator_GetFocusPoint(InternalObject, ref focusPoint);
                WrapperUtils.ThrowOnError(status);
                return focusPoint;
            }
        }

        public void EndSession()
        {
            int status = SafeNativeMethods.xnvSessionGenerator_EndSession(InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        public void ForceSession(Point3D focus)
        {
            int status = SafeNativeMethods.xnvSessionGenerator_ForceSession(InternalObject, ref focus);
            WrapperUtils.ThrowOnError(status);
        }

        public bool IsInSession()
        {
            // Defaults to false and is overwritten by the native call. A failure throws rather
            // than returning that default.
            bool inSession = false;
            int status = SafeNativeMethods.xnvSessionGenerator_IsInSession(InternalObject, ref inSession);
            WrapperUtils.ThrowOnError(status);
            return inSession;
        }

        /// <summary>
        /// Called from native code with the focus passed by reference, which is wrapped in
        /// PositionEventArgs. The event field is read into a local first, so a concurrent last
        /// unsubscribe cannot leave a null to invoke.
        /// </summary>
        void InternalSessionStart(ref Point3D focus, IntPtr pCookie)
        {
            EventHandler<PositionEventArgs> handler = sessionStartEvent;
            if (handler != null)
            {
                handler(this, new PositionEventArgs(focus));
            }
        }

        void InternalSessionFocusProgress(string strFocus, ref Point3D ptPosition, float fProgress, IntPtr pCookie)
        {
            EventHandler<SessionProgressEventArgs> handler = sessionFocusProgressEvent;
            if (handler != null)
            {
                handler(this, new SessionProgressEventArgs(strFocus, ptPosition, fProgress));
            }
        }

        /// <summary>
        /// Sends a new empty EventArgs each time. pCookie is ignored, since every registration in
        /// this class passes IntPtr.Zero.
        /// </summary>
        void InternalSessionEnd(IntPtr pCookie)
        {
            EventHandler handler = sessionEndEvent;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
