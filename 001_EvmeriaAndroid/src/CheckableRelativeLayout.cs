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
	/// Relative-layout twin of CheckableLinearLayout; row checked state shows through drawable
	/// state.
	/// </summary>
	class CheckableRelativeLayout : RelativeLayout, ICheckable
	{
		private bool _checked;
		public bool Checked
		{
			get { return _checked; }
			// Refreshing drawable state here keeps the row's appearance in step with Checked.
			set { _checked = value; RefreshDrawableState(); }
		}
		public CheckableRelativeLayout(Context context) : base(context)
		{
			Checked = false;
		}
		public CheckableRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Checked = false;
		}
		public CheckableRelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Checked = false;
		}
		public CheckableRelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Checked = false;
		}

		public void Toggle()
		{
			Checked = ! Checked;
		}

		protected override int[] OnCreateDrawableState(int extraSpace)
		{
			// One extra slot is requested because MergeDrawableStates writes into the existing
			// array and needs room for state_checked.
			int[] drawableState = base.OnCreateDrawableState(extraSpace + 1);
			if (Checked)
			{
				View.MergeDrawableStates(drawableState, stateCheckedSet);
			}
			return drawableState;
		}

		/// <summary>
		/// Single-element state set merged in only while Checked is true.
		/// </summary>
		private static int[] stateCheckedSet = new int[] {
			global::Android.Resource.Attribute.StateChecked
		};
	}
}
