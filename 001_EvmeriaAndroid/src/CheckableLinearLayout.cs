using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Evmeria.Android
{
	/// <summary>
	/// Layout that implements ICheckable so a list row reflects checked state through its
	/// background drawable state.
	/// </summary>
	public class CheckableLinearLayout : LinearLayout, ICheckable
	{
		private bool _checked;
		public bool Checked
		{
			get { return _checked; }
			// RefreshDrawableState makes the view call OnCreateDrawableState again, so
			// state_checked drawables update on every change.
			set { _checked = value; RefreshDrawableState(); }
		}
		public CheckableLinearLayout(Context context) : base(context)
		{
			Checked = false;
		}
		public CheckableLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Checked = false;
		}
		public CheckableLinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Checked = false;
		}
		public CheckableLinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Checked = false;
		}

		public void Toggle()
		{
			Checked = ! Checked;
		}

		protected override int[] OnCreateDrawableState(int extraSpace)
		{
			// Reserves one extra slot so the checked attribute can be merged without overflowing
			// the state array.
			int[] drawableState = base.OnCreateDrawableState(extraSpace + 1);
			if (Checked)
			{
				View.MergeDrawableStates(drawableState, stateCheckedSet);
			}
			return drawableState;
		}

		/// <summary>
		/// Shared by all instances; holds only the state_checked attribute merged in when Checked
		/// is true.
		/// </summary>
		private static int[] stateCheckedSet = new int[] {
			global::Android.Resource.Attribute.StateChecked
		};
	}
}
