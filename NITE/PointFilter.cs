/*
 * Wraps a point filter that is both a PointControl receiving point events and a message generator.
 * The IMessageGenerator methods forward to a MessageGenerator built over the same InternalObject.
 * Ownership is tracked here separately from PointControl's own flag.
 */
using System;

namespace NITE
{
    public class PointFilter: PointControl, IMessageGenerator
    {
        MessageGenerator generator;
        bool localPointFilter;

        public PointFilter()
            : this("PointFilter")
        {

        }

        /// <summary>
        /// Creates the object and passes its id to the wrapping base constructor, so ownership is
        /// recorded here by Init(true) rather than by PointControl.
        /// </summary>
        public PointFilter(string name)
            : base(SafeNativeMethods.xnvPointFilter_Create(name))
        {
            Init(true);
        }

        public PointFilter(Int32 id)
            : base(id)
        {
            Init(false);
        }

        /// <summary>
        /// Runs after the base constructor, so InternalObject is already set when the generator is
        /// built over it.
        /// </summary>
        void Init(bool local)
        {
            localPointFilter = local;
            generator = new MessageGenerator(InternalObject);
        }

        /// <summary>
        /// Destroys the object only when it was created here. The generator is disposed before the
        /// base cleanup, and only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (localPointFilter)
            {
                int status = SafeNativeMethods.xnvPointFilter_Destroy(InternalObject);
                OpenNI.WrapperUtils.ThrowOnError(status);
            }

            if (disposing)
            {
                generator.Dispose();

                base.Dispose(true);
            }
        }

        public void OverridePrimary(Int32 newPrimary)
        {
            int status =  SafeNativeMethods.xnvPointFilter_OverridePrimary(InternalObject, newPrimary);
            OpenNI.WrapperUtils.ThrowOnError(status);
        }

        #region IMessageGenerator Members

        public void AddListener(MessageListener listener)
        {
            generator.AddListener(listener);
        }

        public void RemoveListener(MessageListener listener)
        {
            generator.RemoveListener(listener);
        }

        public void Generate(IntPtr message)
        {
            generator.Generate(message);
        }

        #endregion
    }
}
