/*
 * Wraps a native two-dimensional selectable slider in a managed PointControl and turns its five
 * native callbacks into .NET events. The constructor creates the native object, hands its handle
 * to the base class, and builds one delegate per callback. Each public event registers its
 * delegate with native code when its first handler is added, and unregisters it when its last
 * handler is removed, keeping the registration handle in a field between the two calls. Native
 * callbacks land in the private Internal methods, which forward them to the current subscribers.
 * The properties read and write native settings directly, and ThrowOnError turns a failing status
 * into an exception.
 */
using System;
using NITE;
using OpenNI;

namespace NITE
{
    public class SelectableSlider2D : PointControl
    {
        /// <summary>
        /// Callback delegate and the handle returned when it is registered. The delegate lives in a
        /// field so it stays referenced, and is not collected, for as long as this object lives
        /// while native code may still call it.
        /// </summary>
        SafeNativeMethods.ItemHover2DCB internalItemHover;
        IntPtr ItemHoverHandle;

        SafeNativeMethods.ItemSelect2DCB internalItemSelect;
        IntPtr ItemSelectHandle;

        SafeNativeMethods.ValueChange2DCB internalValueChange;
        IntPtr ValueChangeHandle;

        SafeNativeMethods.Scroll2DCB internalScroll;
        IntPtr ScrollHandle;

        SafeNativeMethods.OffAxisMovement2DCB internalOffAxisMovement;
        IntPtr OffAxisMovementHandle;

        /// <summary>
        /// The base constructor call runs before this body, so the native slider already exists and
        /// its handle is stored by PointControl. itemsX and itemsY set the item counts along each
        /// axis, and the three floats set its size and border.
        /// </summary>
        public SelectableSlider2D(int itemsX, int itemsY, float sliderSizeX, float sliderSizeY, float borderWidth, string name) :
            base(SafeNativeMethods.xnvSelectableSlider2D_Create(itemsX, itemsY, sliderSizeX, sliderSizeY, borderWidth, name))
        {
            // The delegates are built here, but nothing is registered until an event gets its
            // first handler.
            internalItemHover = new SafeNativeMethods.ItemHover2DCB(InternalItemHover);
            internalItemSelect = new SafeNativeMethods.ItemSelect2DCB(InternalItemSelect);
            internalValueChange = new SafeNativeMethods.ValueChange2DCB(InternalValueChange);
            internalScroll = new SafeNativeMethods.Scroll2DCB(InternalScroll);
            internalOffAxisMovement = new SafeNativeMethods.OffAxisMovement2DCB(InternalOffAxisMovement);
        }

        /// <summary>
        /// Uses a 450 by 450 slider with a border width of 0.
        /// </summary>
        public SelectableSlider2D(int itemsX, int itemsY, string name) :
            this(itemsX, itemsY, 450, 450, 0, name)
        {
        }

        /// <summary>
        /// Also names the native object "SelectableSlider2D".
        /// </summary>
        public SelectableSlider2D(int itemsX, int itemsY) :
            this(itemsX, itemsY, "SelectableSlider2D")
        {
        }


        /// <summary>
        /// Private backing list for ItemHover. The accessors below manage it by hand so the native
        /// registration follows whether the list is empty or not.
        /// </summary>
        event EventHandler<Index2EventArgs> ItemHoverEvent;
        public event EventHandler<Index2EventArgs> ItemHover
        {
            add
            {
                // Only the first subscriber registers with native code, and later ones just join
                // the list. If registration fails, ThrowOnError throws before the handler is
                // added, so the list stays empty.
                if (ItemHoverEvent == null)
                {
                    // IntPtr.Zero is passed as the cookie, which InternalItemHover ignores. The
                    // native call writes the registration handle into ItemHoverHandle for the
                    // later unregister.
                    int status = SafeNativeMethods.xnvSelectableSlider2D_RegisterItemHover(InternalObject, internalItemHover, IntPtr.Zero, ref ItemHoverHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                ItemHoverEvent += value;
            }

            remove
            {
                // The handler is removed first so the null test shows whether it was the last one.
                // Unregistering then uses the handle saved at registration.
                ItemHoverEvent -= value;
                if (ItemHoverEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_UnregisterItemHover(InternalObject, ItemHoverHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Same register-on-first, unregister-on-last pattern as ItemHover. Handlers also receive
        /// the direction passed with the selection.
        /// </summary>
        event EventHandler<Index2DirectionEventArgs> ItemSelectEvent;
        public event EventHandler<Index2DirectionEventArgs> ItemSelect
        {
            add
            {
                if (ItemSelectEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_RegisterItemSelect(InternalObject, internalItemSelect, IntPtr.Zero, ref ItemSelectHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                ItemSelectEvent += value;
            }

            remove
            {
                ItemSelectEvent -= value;
                if (ItemSelectEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_UnregisterItemSelect(InternalObject, ItemSelectHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        event EventHandler<Value2EventArgs> ValueChangeEvent;
        public event EventHandler<Value2EventArgs> ValueChange
        {
            add
            {
                if (ValueChangeEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_RegisterValueChange(InternalObject, internalValueChange, IntPtr.Zero, ref ValueChangeHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                ValueChangeEvent += value;
            }

            remove
            {
                ValueChangeEvent -= value;
                if (ValueChangeEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_UnregisterValueChange(InternalObject, ValueChangeHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Shares Value2EventArgs with ValueChange, but has its own native callback, backing list
        /// and registration handle.
        /// </summary>
        event EventHandler<Value2EventArgs> ScrollEvent;
        public event EventHandler<Value2EventArgs> Scroll
        {
            add
            {
                if (ScrollEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_RegisterScroll(InternalObject, internalScroll, IntPtr.Zero, ref ScrollHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                ScrollEvent += value;
            }

            remove
            {
                ScrollEvent -= value;
                if (ScrollEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_UnregisterScroll(InternalObject, ScrollHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Carries only a direction, with no item index or value.
        /// </summary>
        event EventHandler<DirectionEventArgs> OffAxisMovementEvent;
        public event EventHandler<DirectionEventArgs> OffAxisMovement
        {
            add
            {
                if (OffAxisMovementEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_RegisterOffAxisMovement(InternalObject, internalOffAxisMovement, IntPtr.Zero, ref OffAxisMovementHandle);
                    WrapperUtils.ThrowOnError(status);
                }
                OffAxisMovementEvent += value;
            }

            remove
            {
                OffAxisMovementEvent -= value;
                if (OffAxisMovementEvent == null)
                {
                    int status = SafeNativeMethods.xnvSelectableSlider2D_UnregisterOffAxisMovement(InternalObject, OffAxisMovementHandle);
                    WrapperUtils.ThrowOnError(status);
                }
            }
        }

        /// <summary>
        /// Destroys the native slider for both values of disposing, and reaches base.Dispose only
        /// when disposing is true. A failing destroy throws before base.Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            int status = SafeNativeMethods.xnvSelectableSlider2D_Destroy(InternalObject);
            WrapperUtils.ThrowOnError(status);

            if (disposing)
            {
                base.Dispose(true);
            }
        }
        #region Properties
        /// <summary>
        /// Reading fills a new Point3D through the native getter. Writing moves the slider by
        /// passing the new center to the native reposition call.
        /// </summary>
        public Point3D Center
        {
            get
            {
                Point3D center = new Point3D();
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetCenter(InternalObject, ref center);
                WrapperUtils.ThrowOnError(status);
                return center;
            }

            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_Reposition(InternalObject, ref value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        /// <summary>
        /// Native code reads and writes the size only as an X and Y pair.
        /// </summary>
        public float SliderSizeX
        {
            get
            {
                float sizeX, sizeY;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetSliderSize(InternalObject, out sizeX, out sizeY);
                WrapperUtils.ThrowOnError(status);
                return sizeX;
            }

            set
            {
                // The native setter takes both sizes, so the current Y is read back first to keep
                // it. For example, setting X to 300 on a 450 by 450 slider calls
                // SetSliderSize(300, 450).
                float currentSizeY = SliderSizeY;
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetSliderSize(InternalObject, value, currentSizeY);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public float SliderSizeY
        {
            get
            {
                float sizeX, sizeY;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetSliderSize(InternalObject, out sizeX, out sizeY);
                WrapperUtils.ThrowOnError(status);
                return sizeY;
            }

            set
            {
                // Mirror of SliderSizeX that keeps the current X. For example, setting Y to 200 on
                // a 450 by 450 slider sends (450, 200).
                float currentSizeX = SliderSizeX;
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetSliderSize(InternalObject, currentSizeX, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        /// <summary>
        /// Item count along X, read from and written to the native object. The wrapper does not
        /// check the value before sending it.
        /// </summary>
        public int XItems
        {
            get
            {
                int num;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetItemXCount(InternalObject, out num);
                WrapperUtils.ThrowOnError(status);
                return num;
            }
            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetItemXCount(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public int YItems
        {
            get
            {
                int num;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetItemYCount(InternalObject, out num);
                WrapperUtils.ThrowOnError(status);
                return num;
            }

            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetItemYCount(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public float BorderWidth
        {
            get
            {
                float width;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetBorderWidth(InternalObject, out width);
                WrapperUtils.ThrowOnError(status);
                return width;
            }
            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetBorderWidth(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public bool ValueChangeOnOffAxis
        {
            get
            {
                bool change;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetValueChangeOnOffAxis(InternalObject, out change);
                WrapperUtils.ThrowOnError(status);
                return change;
            }

            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetValueChangeOnOffAxis(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }

        public float HysteresisRatio
        {
            get
            {
                float ratio;
                int status = SafeNativeMethods.xnvSelectableSlider2D_GetHysteresisRatio(InternalObject, out ratio);
                WrapperUtils.ThrowOnError(status);
                return ratio;
            }

            set
            {
                int status = SafeNativeMethods.xnvSelectableSlider2D_SetHysteresisRatio(InternalObject, value);
                WrapperUtils.ThrowOnError(status);
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Called by native code. The event field is copied to a local before the null test, so a
        /// list emptied on another thread between the test and the call cannot cause a null
        /// invocation. pCookie is ignored.
        /// </summary>
        void InternalItemHover(int x, int y, IntPtr pCookie)
        {
            EventHandler<Index2EventArgs> handler = ItemHoverEvent;
            if (handler != null)
            {
                handler(this, new Index2EventArgs(x, y));
            }
        }

        /// <summary>
        /// Same copy-then-invoke pattern. The native index and direction go straight into the event
        /// args.
        /// </summary>
        void InternalItemSelect(int x, int y, Direction dir, IntPtr pCookie)
        {
            EventHandler<Index2DirectionEventArgs> handler = ItemSelectEvent;
            if (handler != null)
            {
                handler(this, new Index2DirectionEventArgs(x, y, dir));
            }
        }

        void InternalValueChange(float valueX, float valueY, IntPtr pCookie)
        {
            EventHandler<Value2EventArgs> handler = ValueChangeEvent;
            if (handler != null)
            {
                handler(this, new Value2EventArgs(valueX, valueY));
            }
        }
        void InternalScroll(float valueX, float valueY, IntPtr pCookie)
        {
            EventHandler<Value2EventArgs> handler = ScrollEvent;
            if (handler != null)
            {
                handler(this, new Value2EventArgs(valueX, valueY));
            }
        }

        /// <summary>
        /// Forwards only the direction, using the same local-copy guard.
        /// </summary>
        void InternalOffAxisMovement(Direction dir, IntPtr pCookie)
        {
            EventHandler<DirectionEventArgs> handler = OffAxisMovementEvent;
            if (handler != null)
            {
                handler(this, new DirectionEventArgs(dir));
            }
        }
        #endregion
    }
}
