using System;
using OpenNI;

namespace NITE
{
    public class SessionManager : SessionGenerator
    {
        public SessionManager(Context context, string focus, string quickRefocus) :
            base(SafeNativeMethods.xnvSessionManager_Create("SessionManager"))
        {
            int status = SafeNativeMethods.xnvSessionManager_Initialize(InternalObject, context.ToNative(), focus, quickRefocus, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            WrapperUtils.ThrowOnError(status);
        }

        public SessionManager(Context context, string focus) :
            this(context, focus, string.Empty)
        {
        }

        protected override void Dispose(bool disposing)
        {
            int status = SafeNativeMethods.xnvSessionManager_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                base.Dispose(true);
            }
        }

        public void Update(Context context)
        {
            int status = SafeNativeMethods.xnvSessionManager_Update(InternalObject, context.ToNative());
            WrapperUtils.ThrowOnError(status);
        }


        public int QuickRefocusTimeout
        {
            get
            {
                int timeout;
                int status = SafeNativeMethods.xnvSessionManager_GetQuickRefocusTimeout(InternalObject, out timeout);
                WrapperUtils.ThrowOnError(status);
                return timeout;
            }

            set
            {
                int status = SafeNativeMethods.xnvSessionManager_SetQuickRefocusTimeout(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }


        public void SetQuickRefocusArea(BoundingBox3D box)
        {
            int status = SafeNativeMethods.xnvSessionManager_SetQuickRefocusArea(InternalObject, box);
            WrapperUtils.ThrowOnError(status);
        }

        public Point3D QuickRefocusLengths
        {
            get
            {
                float x = 0, y = 0, z = 0;
                int status = SafeNativeMethods.xnvSessionManager_GetQuickRefocusArea(InternalObject, ref x, ref y, ref z);
                WrapperUtils.ThrowOnError(status);
                Point3D point = new Point3D(x, y, z);
                return point;
            }
            set
            {
                int status = SafeNativeMethods.xnvSessionManager_SetQuickRefocusAreaByLength(InternalObject, value.X, value.Y, value.Z);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public void ForceQuickRefocus(BoundingBox3D box, int timeout)
        {
            int status = SafeNativeMethods.xnvSessionManager_ForceQuickRefocus(InternalObject, ref box, timeout);
            WrapperUtils.ThrowOnError(status);
        }
        public int AddGesture(GestureGenerator gestureGenerator, string gesture)
        {
            int status = SafeNativeMethods.xnvSessionManager_AddGestureByGenerator(InternalObject, gestureGenerator.ToNative(), gesture, out int ID);
            WrapperUtils.ThrowOnError(status);
            return ID;
        }

        public int AddGesture(Context context, string gesture)
        {
            int status = SafeNativeMethods.xnvSessionManager_AddGestureByContext(InternalObject, context.ToNative(), gesture, out int ID);
            WrapperUtils.ThrowOnError(status);
            return ID;
        }
        public int AddQuickRefocus(GestureGenerator gestureGenerator, string gesture)
        {
            int status = SafeNativeMethods.xnvSessionManager_AddQuickRefocusByGenerator(InternalObject, gestureGenerator.ToNative(), gesture, out int ID);
            WrapperUtils.ThrowOnError(status);
            return ID;
        }

        public int AddQuickRefocus(Context context, string gesture)
        {
            int status = SafeNativeMethods.xnvSessionManager_AddQuickRefocusByContext(InternalObject, context.ToNative(), gesture, out int ID);
            WrapperUtils.ThrowOnError(status);
            return ID;
        }


        public void RemoveGesture(int gestureID)
        {
            int status = SafeNativeMethods.xnvSessionManager_RemoveGesture(InternalObject, gestureID);
            WrapperUtils.ThrowOnError(status);
        }

        public void RemoveQuickRefocus(int gestureID)
        {
            int status = SafeNativeMethods.xnvSessionManager_RemoveQuickRefocus(InternalObject, gestureID);
            WrapperUtils.ThrowOnError(status);
        }

        public void StartPrimaryStatic()
        {
            int status = SafeNativeMethods.xnvSessionManager_StartPrimaryStatic(InternalObject);
            WrapperUtils.ThrowOnError(status);
        }

        public void StopPrimaryStatic()
        {
            int status = SafeNativeMethods.xnvSessionManager_StopPrimaryStatic(InternalObject);
            WrapperUtils.ThrowOnError(status);
        }
        public float PrimaryStaticTimeout
        {
            get
            {
                float timeout;
                int status = SafeNativeMethods.xnvSessionManager_GetPrimaryStaticTimeout(InternalObject, out timeout);
                WrapperUtils.ThrowOnError(status);
                return timeout;
            }

            set
            {
                int status = SafeNativeMethods.xnvSessionManager_SetPrimaryStaticTimeout(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public Point3D PrimaryStaticLengths
        {
            get
            {
                float x, y, z;
                int status = SafeNativeMethods.xnvSessionManager_GetPrimaryStaticBoundingBox(InternalObject, out x, out y, out z);
                WrapperUtils.ThrowOnError(status);

                Point3D point = new Point3D(x, y, z);
                return point;
            }
            set
            {
                int status = SafeNativeMethods.xnvSessionManager_SetPrimaryStaticBoundingBox(InternalObject, value.X, value.Y, value.Z);
                WrapperUtils.ThrowOnError(status);
            }
        }

    }
}
