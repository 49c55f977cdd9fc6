/*
 * Wraps a native two-dimensional selectable slider and turns its native callbacks into .NET
 * events. The constructor creates the native slider and hands it to the PointControl base. Each of
 * the five events keeps one native registration: the first managed subscriber registers the
 * matching private callback and stores its handle, and removing the last subscriber unregisters it
 * with that handle. Properties read and write the slider's settings directly on the native object,
 * with no cached copy, and throw when a call returns an error status. The three EventArgs classes
 * carry the indices, direction and float pairs that the callbacks receive.
 */
using System;

namespace NITE;

/// <summary>
/// Immutable pair of X and Y item indices, raised to ItemHover handlers.
/// </summary>
public class Index2EventArgs : EventArgs
{
    private int indexX;
    private int indexY;

    public Index2EventArgs(int indexX, int indexY)
    {
        this.indexX = indexX;
        this.indexY = indexY;
    }

    public int IndexX
    {
        get
        {
            return indexX;
        }
    }

    public int IndexY
    {
        get
        {
            return indexY;
        }
    }
}

/// <summary>
/// Carries the same indices as Index2EventArgs plus the Direction that the native select callback
/// reports; ItemSelect raises it.
/// </summary>
public class Index2DirectionEventArgs : EventArgs
{
    private int indexX;
    private int indexY;
    private Direction direction;

    public Index2DirectionEventArgs(int indexX, int indexY, Direction direction)
    {
        this.indexX = indexX;
        this.indexY = indexY;
        this.direction = direction;
    }

    public int IndexX
    {
        get
        {
            return indexX;
        }
    }
    public int IndexY
    {
        get
        {
            return indexY;
        }
    }

    public Direction Direction
    {
        get
        {
            return direction;
        }
    }
}

/// <summary>
/// Carries two float values from a native callback. ValueChange and Scroll both use it, so a
/// handler can tell them apart only by which event it subscribed to.
/// </summary>
public class Value2EventArgs : EventArgs
{
    private float valueX;
    private float valueY;

    public Value2EventArgs(float valueX, float valueY)
    {
        this.valueX = valueX;
        this.valueY = valueY;
    }

    public float ValueX
    {
        get
        {
            return valueX;
        }
    }

    public float ValueY
    {
        get
        {
            return valueY;
        }
    }
}

public class SelectableSlider2D : PointControl
{
    /// <summary>
    /// The native slider exists once the base constructor runs. Only after that is each private
    /// handler bound to its delegate field, ready for registration when a first subscriber arrives.
    /// </summary>
    public SelectableSlider2D(int itemsX, int itemsY, float sliderSizeX, float sliderSizeY, float borderWidth, string name)
        : base(SafeNativeMethods.xnvSelectableSlider2D_Create(itemsX, itemsY, sliderSizeX, sliderSizeY, borderWidth, name))
    {
        internalItemHover = InternalItemHover;
        internalItemSelect = InternalItemSelect;
        internalValueChange = InternalValueChange;
        internalScroll = InternalScroll;
        internalOffAxisMovement = InternalOffAxisMovement;
    }

    /// <summary>
    /// Uses a 450 by 450 slider with a border width of zero.
    /// </summary>
    public SelectableSlider2D(int itemsX, int itemsY, string name)
        : this(itemsX, itemsY, 450.0f, 450.0f, 0, name)
    {
    }

    /// <summary>
    /// Also uses the name "SelectableSlider2D" for the native object.
    /// </summary>
    public SelectableSlider2D(int itemsX, int itemsY)
        : this(itemsX, itemsY, "SelectableSlider2D")
    {
    }

    #region Events

    /// <summary>
    /// The native side keeps only the function pointer taken from this delegate. Holding the
    /// delegate in a field keeps it reachable for as long as the wrapper lives, and every
    /// registration reuses the same instance.
    /// </summary>
    private SafeNativeMethods.ItemHover2DCB internalItemHover;
    /// <summary>
    /// Filled by the native register call and later passed back to unregister. It only refers to a
    /// live registration while ItemHoverEvent has subscribers.
    /// </summary>
    private IntPtr ItemHoverHandle;
    private event EventHandler<Index2EventArgs> ItemHoverEvent;

    public event EventHandler<Index2EventArgs> ItemHover
    {
        add
        {
            // Registers natively only for the first handler, so one native callback fans out to
            // every managed subscriber. If registration throws, the handler is not added.
            if (ItemHoverEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_RegisterItemHover(InternalObject, internalItemHover,
                    IntPtr.Zero, ref ItemHoverHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ItemHoverEvent += value;
        }
        remove
        {
            ItemHoverEvent -= value;
            // Unregisters whenever the handler list is empty after a removal, so the native side
            // stops calling back once nobody listens.
            if (ItemHoverEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_UnregisterItemHover(InternalObject, ItemHoverHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.ItemSelect2DCB internalItemSelect;
    private IntPtr ItemSelectHandle;
    private event EventHandler<Index2DirectionEventArgs> ItemSelectEvent;

    /// <summary>
    /// Uses the same pattern as ItemHover: it registers for the first handler and unregisters when
    /// the list empties.
    /// </summary>
    public event EventHandler<Index2DirectionEventArgs> ItemSelect
    {
        add
        {
            if (ItemSelectEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_RegisterItemSelect(InternalObject, internalItemSelect,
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
                int res = SafeNativeMethods.xnvSelectableSlider2D_UnregisterItemSelect(InternalObject, ItemSelectHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.ValueChange2DCB internalValueChange;
    private IntPtr ValueChangeHandle;
    private event EventHandler<Value2EventArgs> ValueChangeEvent;

    /// <summary>
    /// Uses the same register-on-first, unregister-on-empty pattern, with handlers receiving both
    /// slider values.
    /// </summary>
    public event EventHandler<Value2EventArgs> ValueChange
    {
        add
        {
            if (ValueChangeEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_RegisterValueChange(InternalObject, internalValueChange,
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
                int res = SafeNativeMethods.xnvSelectableSlider2D_UnregisterValueChange(InternalObject, ValueChangeHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.Scroll2DCB internalScroll;
    private IntPtr ScrollHandle;
    private event EventHandler<Value2EventArgs> ScrollEvent;

    /// <summary>
    /// Uses the same register-on-first, unregister-on-empty pattern as the other events.
    /// </summary>
    public event EventHandler<Value2EventArgs> Scroll
    {
        add
        {
            if (ScrollEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_RegisterScroll(InternalObject, internalScroll,
                    IntPtr.Zero, ref ScrollHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }

            ScrollEvent += value;
        }
        remove
        {
            ScrollEvent -= value;
            if (ScrollEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_UnregisterScroll(InternalObject, ScrollHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    private SafeNativeMethods.OffAxisMovement2DCB internalOffAxisMovement;
    private IntPtr OffAxisMovementHandle;
    private event EventHandler<DirectionEventArgs> OffAxisMovementEvent;

    /// <summary>
    /// Uses the same register-on-first, unregister-on-empty pattern. Handlers receive only a
    /// direction.
    /// </summary>
    public event EventHandler<DirectionEventArgs> OffAxisMovement
    {
        add
        {
            if (OffAxisMovementEvent == null)
            {
                int res = SafeNativeMethods.xnvSelectableSlider2D_RegisterOffAxisMovement(InternalObject,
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
                int res = SafeNativeMethods.xnvSelectableSlider2D_UnregisterOffAxisMovement(InternalObject,
                    OffAxisMovementHandle);
                OpenNI.WrapperUtils.ThrowOnError(res);
            }
        }
    }

    #endregion

    /// <summary>
    /// Destroys the native slider before disposing the base class. The base is disposed only when
    /// disposing is true. A failing destroy throws before the base is reached.
    /// </summary>
    protected override void Dispose(bool disposing)
    {

        int res = SafeNativeMethods.xnvSelectableSlider2D_Destroy(InternalObject);
        OpenNI.WrapperUtils.ThrowOnError(res);

        if (disposing)
        {
            base.Dispose(true);
        }
    }

    /// <summary>
    /// The getter fills a fresh Point3D through a ref parameter. The setter moves the slider
    /// through the native reposition call.
    /// </summary>
    public OpenNI.Point3D Center
    {
        get
        {
            OpenNI.Point3D pos = new OpenNI.Point3D();
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetCenter(InternalObject, ref pos);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return pos;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_Reposition(InternalObject, ref value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float SliderSizeX
    {
        get
        {
            float x, y;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetSliderSize(InternalObject, out x, out y);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return x;
        }
        set
        {
            // The native setter takes both sizes, so the current Y is read first and sent again
            // unchanged. For example, with a 450 by 450 slider, setting SliderSizeX to 300 calls
            // SetSliderSize(300, 450). Each set therefore costs an extra native get.
            float sizeY = SliderSizeY;
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetSliderSize(InternalObject, value, sizeY);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float SliderSizeY
    {
        get
        {
            float x, y;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetSliderSize(InternalObject, out x, out y);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return y;
        }
        set
        {
            // Mirrors SliderSizeX: it reads the current X so that only Y changes.
            float sizeX = SliderSizeX;
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetSliderSize(InternalObject, sizeX, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    /// <summary>
    /// The item count along X is read and written on the native object each time, never cached.
    /// </summary>
    public int XItems
    {
        get
        {
            int count;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetItemXCount(InternalObject, out count);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return count;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetItemXCount(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public int YItems
    {
        get
        {
            int count;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetItemYCount(InternalObject, out count);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return count;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetItemYCount(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float BorderWidth
    {
        get
        {
            float width;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetBorderWidth(InternalObject, out width);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return width;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetBorderWidth(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public bool ValueChangeOnOffAxis
    {
        get
        {
            bool val;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetValueChangeOnOffAxis(InternalObject, out val);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return val;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetValueChangeOnOffAxis(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    public float HysteresisRatio
    {
        get
        {
            float val;
            int res = SafeNativeMethods.xnvSelectableSlider2D_GetHysteresisRatio(InternalObject, out val);
            OpenNI.WrapperUtils.ThrowOnError(res);
            return val;
        }
        set
        {
            int res = SafeNativeMethods.xnvSelectableSlider2D_SetHysteresisRatio(InternalObject, value);
            OpenNI.WrapperUtils.ThrowOnError(res);
        }
    }

    /// <summary>
    /// The native layer calls this for ItemHover. Like every callback below, it ignores the cookie,
    /// since each registration passes IntPtr.Zero.
    /// </summary>
    private void InternalItemHover(int x, int y, IntPtr pCookie)
    {
        // Copies the event to a local before the null check, so a handler removed between the
        // check and the call cannot leave a null delegate to invoke.
        var evnt = ItemHoverEvent;
        if (evnt != null)
        {
            evnt(this, new Index2EventArgs(x, y));
        }
    }

    private void InternalItemSelect(int x, int y, Direction dir, IntPtr pCookie)
    {
        // Uses the same copy-then-invoke pattern, adding the direction to the indices.
        var evnt = ItemSelectEvent;
        if (evnt != null)
        {
            evnt(this, new Index2DirectionEventArgs(x, y, dir));
        }
    }

    private void InternalValueChange(float valueX, float valueY, IntPtr pCookie)
    {
        // Uses the same copy-then-invoke pattern, wrapping both values.
        var evnt = ValueChangeEvent;
        if (evnt != null)
        {
            evnt(this, new Value2EventArgs(valueX, valueY));
        }
    }

    private void InternalScroll(float valueX, float valueY, IntPtr pCookie)
    {
        // Uses the same pattern as InternalValueChange, but raises Scroll.
        var evnt = ScrollEvent;
        if (evnt != null)
        {
            evnt(this, new Value2EventArgs(valueX, valueY));
        }
    }

    private void InternalOffAxisMovement(Direction dir, IntPtr pCookie)
    {
        // Uses the same copy-then-invoke pattern with only a direction.
        var evnt = OffAxisMovementEvent;
        if (evnt != null)
        {
            evnt(this, new DirectionEventArgs(dir));
        }
    }
}
