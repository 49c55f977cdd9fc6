using System;

namespace NITE
{
    /// <summary>
    /// Base of every wrapped native NITE object. Dispose frees the native side.
    /// </summary>
    public abstract class BaseWrapper : IDisposable
    {
        /// <summary>
        /// Disposes the native side, then stops the finalizer from running for an object that is
        /// already freed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementations free the native object. When disposing is false they must not touch
        /// other managed objects.
        /// </summary>
        protected abstract void Dispose(bool disposing);
    }
}
