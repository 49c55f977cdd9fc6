/*
 * Wraps a point denoiser, a PointFilter whose constructors create the object through
 * SafeNativeMethods from a distance threshold and a name. When these are omitted they default to
 * 10.0f and "PointDenoiser". Its three tuning values are read from and written to the object on
 * every access, with no local copy.
 */
using OpenNI;

namespace NITE
{
    public class PointDenoiser: PointFilter
    {
        /// <summary>
        /// The created object's id goes to PointFilter's id constructor, which marks the object as
        /// not created locally. This class therefore destroys the object itself in Dispose.
        /// </summary>
        public PointDenoiser(float distanceThreshold, string name)
            : base(SafeNativeMethods.xnvPointDenoiser_Create(distanceThreshold, name))
        {

        }

        public PointDenoiser(string name)
            : this(10.0f, name)
        {

        }

        public PointDenoiser(float distanceThreshold)
            : this(distanceThreshold, "PointDenoiser")
        {

        }

        public PointDenoiser()
            : this(10.0f, "PointDenoiser")
        {

        }

        /// <summary>
        /// Destroys the object even when disposing is false, then lets PointFilter and PointControl
        /// clean up. Neither of them destroys it again, because both flags say the object was made
        /// elsewhere.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            int status = SafeNativeMethods.xnvPointDenoiser_Destroy(InternalObject);
            OpenNI.WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                base.Dispose(true);
            }
        }

        #region DistanceThreshold

        /// <summary>
        /// Setting a value changes the object immediately. The getter returns whatever the object
        /// currently holds, so changes made elsewhere are visible.
        /// </summary>
        public float DistanceThreshold
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPointDenoiser_GetDistanceThreshold(InternalObject, out val);
                WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPointDenoiser_SetDistanceThreshold(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region CloseRatio

        public float CloseRatio
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPointDenoiser_GetCloseRatio(InternalObject, out val);
                WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPointDenoiser_SetCloseRatio(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion

        #region FarRatio

        public float FarRatio
        {
            get
            {
                float val;
                int status = SafeNativeMethods.xnvPointDenoiser_GetFarRatio(InternalObject, out val);
                WrapperUtils.ThrowOnError(status);
                return val;
            }
            set
            {
                int status = SafeNativeMethods.xnvPointDenoiser_SetFarRatio(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        #endregion
    }
}
