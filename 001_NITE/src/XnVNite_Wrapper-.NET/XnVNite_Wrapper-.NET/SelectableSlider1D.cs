using System;
using System.Security;

namespace NITE;

public class SelectableSlider1D : PointControl
{
    public SelectableSlider1D(int items, float border, Axis axis, bool recenter,
        float hysteresisRatio, float sliderSize, float firstValue, string name)
        : base(SafeNativeMethods.xnvSelectableSlider1D_Create(items, border, axis, recenter, hysteresisRatio,
            sliderSize, firstValue, name))
    {
        internalItemHover = InternalItemHover;
        internalItemSelect = InternalItemSelect;
        internalValueChange = InternalValueChange;
        internalScroll = InternalScroll;
        internalOffAxisMovement = InternalOffAxisMovement;
    }

    public SelectableSlider1D(int items, Axis axis)
        : this(items, 0, axis, true, .5f, 200, .5f, "SelectableSlider1D")
    {
    }

    #region Events

    private SafeNativeMethods.ItemHover1DCB internalItemHover;
    private IntPtr ItemHoverHandle;
    private event EventHandler<IndexEventArgs> ItemHoverEvent;

    public event EventHandler<IndexEventArgs> ItemHover
    {
        add
        {
            if (ItemHoverEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_RegisterItemHover(InternalObject, internalItemHover,
                    IntPtr.Zero, ref ItemHoverHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ItemHoverEvent += value;
        }
        remove
        {
            ItemHoverEvent -= value;
            if (ItemHoverEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_UnregisterItemHover(InternalObject, ItemHoverHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.ItemSelect1DCB internalItemSelect;
    private IntPtr ItemSelectHandle;
    private event EventHandler<IndexDirectionEventArgs> ItemSelectEvent;

    public event EventHandler<IndexDirectionEventArgs> ItemSelect
    {
        add
        {
            if (ItemSelectEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_RegisterItemSelect(InternalObject, internalItemSelect,
                    IntPtr.Zero, ref ItemSelectHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ItemSelectEvent += value;
        }
        remove
        {
            ItemSelectEvent -= value;
            if (ItemSelectEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_UnregisterItemSelect(InternalObject, ItemSelectHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.ValueChange1DCB internalValueChange;
    private IntPtr ValueChangeHandle;
    private event EventHandler<ValueEventArgs> ValueChangeEvent;

    public event EventHandler<ValueEventArgs> ValueChange
    {
        add
        {
            if (ValueChangeEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_RegisterValueChange(InternalObject, internalValueChange,
                    IntPtr.Zero, ref ValueChangeHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ValueChangeEvent += value;
        }
        remove
        {
            ValueChangeEvent -= value;
            if (ValueChangeEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_UnregisterValueChange(InternalObject, ValueChangeHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.Scroll1DCB internalScroll;
    private IntPtr ScrollHandle;
    private event EventHandler<ValueEventArgs> ScrollEvent;

    public event EventHandler<ValueEventArgs> Scroll
    {
        add
        {
            if (ScrollEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_RegisterScroll(InternalObject, internalScroll, IntPtr.Zero,
                    ref ScrollHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ScrollEvent += value;
        }
        remove
        {
            ScrollEvent -= value;
            if (ScrollEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_UnregisterScroll(InternalObject, ScrollHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.OffAxisMovement1DCB internalOffAxisMovement;
    private IntPtr OffAxisMovementHandle;
    private event EventHandler<DirectionEventArgs> OffAxisMovementEvent;

    public event EventHandler<DirectionEventArgs> OffAxisMovement
    {
        add
        {
            if (OffAxisMovementEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_RegisterOffAxisMovement(InternalObject,
                    internalOffAxisMovement, IntPtr.Zero, ref OffAxisMovementHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            OffAxisMovementEvent += value;
        }
        remove
        {
            OffAxisMovementEvent -= value;
            if (OffAxisMovementEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider1D_UnregisterOffAxisMovement(InternalObject,
                    OffAxisMovementHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        int res = SafeNativeMethods.xnvSelectableSlider1D_Destroy(InternalObject);
        OpenNI.WrapperUtils.ThrowOnError(res);

        if (disposing)
        {
            base.Dispose(true);
        }
    }

    public OpenNI.Point3D Center
    {
        get
        {
            OpenNI.Point3D pos = new OpenNI.Point3D();
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetCenter(InternalObject, ref pos);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return pos;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_Reposition(InternalObject, ref value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public int ItemCount
    {
        get
        {
            int count;
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetItemCount(InternalObject, out count);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return count;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_SetItemCount(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float BorderWidth
    {
        get
        {
            float width;
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetBorderWidth(InternalObject, out width);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return width;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_SetBorderWidth(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float SliderSize
    {
        get
        {
            float size;
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetSliderSize(InternalObject, out size);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return size;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_SetSliderSize(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public bool ValueChangeOnOffAxis
    {
        get
        {
            bool val;
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetValueChangeOnOffAxis(InternalObject, out val);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return val;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_SetValueChangeOnOffAxis(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float HysteresisRatio
    {
        get
        {
            float val;
            int res = SafeNativeMethods.xnvSelectableSlider1D_GetHysteresisRatio(InternalObject, out val);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return val;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider1D_SetHysteresisRatio(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    private void InternalItemHover(int index, IntPtr pCookie)
    {
        var evnt = ItemHoverEvent;
        if (evnt != null)
        {
            evnt(this, new IndexEventArgs(index));
        }
    }

    private void InternalItemSelect(int index, Direction dir, IntPtr pCookie)
    {
        var evnt = ItemSelectEvent;
        if (evnt != null)
        {
            evnt(this, new IndexDirectionEventArgs(index, dir));
        }
    }

    private void InternalValueChange(float value, IntPtr pCookie)
    {
        var evnt = ValueChangeEvent;
        if (evnt != null)
        {
            evnt(this, new ValueEventArgs(value));
        }
    }

    private void InternalScroll(float value, IntPtr pCookie)
    {
        var evnt = ScrollEvent;
        if (evnt != null)
        {
            evnt(this, new ValueEventArgs(value));
        }
    }

    private void InternalOffAxisMovement(Direction dir, IntPtr pCookie)
    {
        var evnt = OffAxisMovementEvent;
        if (evnt != null)
        {
            evnt(this, new DirectionEventArgs(dir));
        }
    }
}
