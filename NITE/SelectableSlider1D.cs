/*
 * Wraps a native selectable one-dimensional slider that is created in the constructor and
 * destroyed in Dispose, with every setting read or written through native calls whose error codes
 * WrapperUtils.ThrowOnError checks. Each of the five events is bridged to a native callback: the
 * first subscriber registers a delegate held in a field, and removing the last subscriber
 * unregisters it using the handle the native side returned. Native callbacks arrive in the private
 * Internal methods, which raise the matching managed event with this slider as sender.
 */
using System;
using OpenNI;

namespace NITE
{
	public class SelectableSlider1D : PointControl
	{
		#region Constructors

		/// <summary>
		/// Creates the native slider from every argument and hands its result to PointControl. The
		/// delegate fields are filled afterwards, so an event subscription made later always has a
		/// callback to pass to the native register call.
		/// </summary>
		public SelectableSlider1D(int items, float border, Axis axis, bool recenter, float hysteresisRatio, float sliderSize, float firstValue, String name) :
			base(SafeNativeMethods.xnvSelectableSlider1D_Create(items, border, axis, recenter, hysteresisRatio, sliderSize, firstValue, name))
		{
			internalItemHover = InternalItemHover;
			internalItemSelect = InternalItemSelect;
			internalValueChange = InternalValueChange;
			internalScroll = InternalScroll;
			internalOffAxisMovement = InternalOffAxisMovement;
		}

		/// <summary>
		/// The shorter overloads fill trailing arguments one at a time, so SelectableSlider1D(5,
		/// Axis.X) becomes (5, 0.0f, Axis.X, true, 0.5f, 200f, 0.5f, "SelectableSlider1D").
		/// </summary>
		public SelectableSlider1D(int items, float border, Axis axis, bool recenter, float hysteresisRatio, float sliderSize, float firstValue) :
			this(items, border, axis, recenter, hysteresisRatio, sliderSize, firstValue, "SelectableSlider1D") {}

		public SelectableSlider1D(int items, float border, Axis axis, bool recenter, float hysteresisRatio, float sliderSize) :
			this(items, border, axis, recenter, hysteresisRatio, sliderSize, 0.5f) {}

		public SelectableSlider1D(int items, float border, Axis axis, bool recenter, float hysteresisRatio) :
			this(items, border, axis, recenter, hysteresisRatio, 200f) {}
		
		public SelectableSlider1D(int items, float border, Axis axis, bool recenter) :
			this(items, border, axis, recenter, 0.5f) {}

		public SelectableSlider1D(int items, float border, Axis axis) :
			this(items, border, axis, true) {}

		public SelectableSlider1D(int items, Axis axis) :
			this(items, 0.0f, axis) {}

		#endregion Constructors

		#region Events

		/// <summary>
		/// Backing multicast delegate; it is null exactly when no managed handler is attached, and
		/// the accessors of ItemHover test that to decide when to register or unregister natively.
		/// </summary>
		private event EventHandler<IndexEventArgs> ItemHoverEvent;
		public event EventHandler<IndexEventArgs> ItemHover
		{
			add
			{
				// Only the first subscriber registers natively, storing the returned handle in
				// ItemHoverHandle. If registration fails, ThrowOnError throws before the handler
				// is added, so the handler is never attached.
				if (ItemHoverEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_RegisterItemHover(InternalObject, internalItemHover, IntPtr.Zero, ref ItemHoverHandle);
					WrapperUtils.ThrowOnError(e);
				}
				ItemHoverEvent += value;
			}
			remove
			{
				// The handler is removed before the null check, so unregistering happens only once
				// the last handler has gone.
				ItemHoverEvent -= value;
				if (ItemHoverEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_UnregisterItemHover(InternalObject, ItemHoverHandle);
					WrapperUtils.ThrowOnError(e);
				}
			}
		}

		private event EventHandler<IndexDirectionEventArgs> ItemSelectEvent;
		public event EventHandler<IndexDirectionEventArgs> ItemSelect
		{
			add
			{
				if (ItemSelectEvent == null)
				{
					// Same pattern as ItemHover, using ItemSelectHandle; handlers receive an index
					// and a Direction.
					int e = SafeNativeMethods.xnvSelectableSlider1D_RegisterItemSelect(InternalObject, internalItemSelect, IntPtr.Zero, ref ItemSelectHandle);
					WrapperUtils.ThrowOnError(e);
				}
				ItemSelectEvent += value;
			}
			remove
			{
				ItemSelectEvent -= value;
				if (ItemSelectEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_UnregisterItemSelect(InternalObject, ItemSelectHandle);
					WrapperUtils.ThrowOnError(e);
				}
			}
		}

		private event EventHandler<ValueEventArgs> ValueChangeEvent;
		public event EventHandler<ValueEventArgs> ValueChange
		{
			add
			{
				if (ValueChangeEvent == null)
				{
					// Registers once for the first ValueChange subscriber; the handle is kept for
					// the matching unregister.
					int e = SafeNativeMethods.xnvSelectableSlider1D_RegisterValueChange(InternalObject, internalValueChange, IntPtr.Zero, ref ValueChangeHandle);
					WrapperUtils.ThrowOnError(e);
				}
				ValueChangeEvent += value;
			}
			remove
			{
				ValueChangeEvent -= value;
				if (ValueChangeEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_UnregisterValueChange(InternalObject, ValueChangeHandle);
					WrapperUtils.ThrowOnError(e);
				}
			}
		}

		private event EventHandler<ValueEventArgs> ScrollEvent;
		public event EventHandler<ValueEventArgs> Scroll
		{
			add
			{
				if (ScrollEvent == null)
				{
					// Scroll shares ValueEventArgs with ValueChange but has its own native
					// registration and handle.
					int e = SafeNativeMethods.xnvSelectableSlider1D_RegisterScroll(InternalObject, internalScroll, IntPtr.Zero, ref ScrollHandle);
					WrapperUtils.ThrowOnError(e);
				}
				ScrollEvent += value;
			}
			remove
			{
				ScrollEvent -= value;
				if (ScrollEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_UnregisterScroll(InternalObject, ScrollHandle);
					WrapperUtils.ThrowOnError(e);
				}
			}
		}

		private event EventHandler<DirectionEventArgs> OffAxisMovementEvent;
		public event EventHandler<DirectionEventArgs> OffAxisMovement
		{
			add
			{
				if (OffAxisMovementEvent == null)
				{
					// Handlers of OffAxisMovement receive only a Direction.
					int e = SafeNativeMethods.xnvSelectableSlider1D_RegisterOffAxisMovement(InternalObject, internalOffAxisMovement, IntPtr.Zero, ref OffAxisMovementHandle);
					WrapperUtils.ThrowOnError(e);
				}
				OffAxisMovementEvent += value;
			}
			remove
			{
				OffAxisMovementEvent -= value;
				if (OffAxisMovementEvent == null)
				{
					int e = SafeNativeMethods.xnvSelectableSlider1D_UnregisterOffAxisMovement(InternalObject, OffAxisMovementHandle);
					WrapperUtils.ThrowOnError(e);
				}
			}
		}

		#endregion Events

		#region Methods

		/// <summary>
		/// The native slider is destroyed whether called from Dispose or a finalizer, and an error
		/// code becomes an exception. The base is disposed only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			int e = SafeNativeMethods.xnvSelectableSlider1D_Destroy(InternalObject);
			WrapperUtils.ThrowOnError(e);
			if (disposing) base.Dispose(true);
		}

		#endregion Methods

		#region Properties

		public Point3D Center
		{
			get
			{
				// A zeroed point is passed by reference for the native call to fill in.
				Point3D p = new Point3D();
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetCenter(InternalObject, ref p);
				WrapperUtils.ThrowOnError(e);
				return p;
			}
			set
			{
				// Setting Center repositions the slider through a separate native call rather than
				// a plain setter.
				int e = SafeNativeMethods.xnvSelectableSlider1D_Reposition(InternalObject, ref value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		public int ItemCount
		{
			get
			{
				int v;
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetItemCount(InternalObject, out v);
				WrapperUtils.ThrowOnError(e);
				return v;
			}
			set
			{
				// The new count goes straight to native code, and any error code it returns
				// becomes an exception.
				int e = SafeNativeMethods.xnvSelectableSlider1D_SetItemCount(InternalObject, value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		public float BorderWidth
		{
			get
			{
				float v;
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetBorderWidth(InternalObject, out v);
				WrapperUtils.ThrowOnError(e);
				return v;
			}
			set
			{
				int e = SafeNativeMethods.xnvSelectableSlider1D_SetBorderWidth(InternalObject, value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		public float SliderSize
		{
			get
			{
				float v;
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetSliderSize(InternalObject, out v);
				WrapperUtils.ThrowOnError(e);
				return v;
			}
			set
			{
				int e = SafeNativeMethods.xnvSelectableSlider1D_SetSliderSize(InternalObject, value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		public bool ValueChangeOnOffAxis
		{
			get
			{
				bool v;
				// Reads a flag held in native state; like the other properties, nothing is cached
				// on the managed side.
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetValueChangeOnOffAxis(InternalObject, out v);
				WrapperUtils.ThrowOnError(e);
				return v;
			}
			set
			{
				int e = SafeNativeMethods.xnvSelectableSlider1D_SetValueChangeOnOffAxis(InternalObject, value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		public float HysteresisRatio
		{
			get
			{
				float v;
				int e = SafeNativeMethods.xnvSelectableSlider1D_GetHysteresisRatio(InternalObject, out v);
				WrapperUtils.ThrowOnError(e);
				return v;
			}
			set
			{
				int e = SafeNativeMethods.xnvSelectableSlider1D_SetHysteresisRatio(InternalObject, value);
				WrapperUtils.ThrowOnError(e);
			}
		}

		#endregion Properties

		#region Callbacks

		private void InternalItemHover(Int32 index, IntPtr pCookie)
		{
			// Copying the event to a local means a handler removed on another thread after the
			// null check cannot make the call fail; pCookie is ignored because every registration
			// passes IntPtr.Zero.
			EventHandler<IndexEventArgs> ev = ItemHoverEvent;
			if (ev != null)
			{
				ev(this, new IndexEventArgs(index));
			}
		}

		private void InternalItemSelect(Int32 index, Direction dir, IntPtr pCookie)
		{
			EventHandler<IndexDirectionEventArgs> ev = ItemSelectEvent;
			if (ev != null)
			{
				// The native index and direction are passed on unchanged in a new
				// IndexDirectionEventArgs.
				ev(this, new IndexDirectionEventArgs(index, dir));
			}
		}

		private void InternalValueChange(float value, IntPtr pCookie)
		{
			EventHandler<ValueEventArgs> ev = ValueChangeEvent;
			if (ev != null)
			{
				// Each native value change produces a fresh ValueEventArgs.
				ev(this, new ValueEventArgs(value));
			}
		}

		private void InternalScroll(float value, IntPtr pCookie)
		{
			EventHandler<ValueEventArgs> ev = ScrollEvent;
			if (ev != null)
			{
				// Raises Scroll with the native value.
				ev(this, new ValueEventArgs(value));
			}
		}

		private void InternalOffAxisMovement(Direction dir, IntPtr pCookie)
		{
			EventHandler<DirectionEventArgs> ev = OffAxisMovementEvent;
			if (ev != null)
			{
				// Raises OffAxisMovement with the native direction.
				ev(this, new DirectionEventArgs(dir));
			}
		}

		#endregion Callbacks

		#region Member variables

		/// <summary>
		/// These delegate fields are what native code receives as callbacks; keeping them as fields
		/// keeps them reachable as long as the slider is. Each handle field is written by its
		/// register call and read by its unregister call.
		/// </summary>
		SafeNativeMethods.ItemHover1DCB internalItemHover;
		IntPtr ItemHoverHandle;
		SafeNativeMethods.ItemSelect1DCB internalItemSelect;
		IntPtr ItemSelectHandle;
		SafeNativeMethods.ValueChange1DCB internalValueChange;
		IntPtr ValueChangeHandle;
		SafeNativeMethods.Scroll1DCB internalScroll;
		IntPtr ScrollHandle;
		SafeNativeMethods.OffAxisMovement1DCB internalOffAxisMovement;
		IntPtr OffAxisMovementHandle;

		#endregion Member variables
	}
}
