using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Tormero.Core;

namespace Evmeria.Android
{
	/// <summary>
	/// List adapter that asks a DisplayItemSource for the count, the items and the per-row flags,
	/// so one adapter serves both detail screens.
	/// </summary>
	class DisplayItemListAdapter : BaseAdapter<DisplayItem> 
	{
		public interface DisplayItemSource
		{
			int DisplayItemCount { get; }
			DisplayItem GetDisplayItemAt(int index);

			bool DisplayItemHasDetails(int index);
			bool DisplayItemShowProgress(int index);
			bool DisplayItemShowOverlay(int index);
			int GetDisplayItemOverlayID(int index);
		}

		/// <summary>
		/// Holds the row's child views so FindViewById runs only once per inflated row.
		/// </summary>
		public class ViewHolder : Java.Lang.Object
		{
			public ImageView		Type;
			public ProgressBar		Progress;
			public TextView			Label;
			public TextView			Text;
			public TextView			Summary;
			public ImageView		Info;
			public ImageView		Overlay;
		}

		Context Context { get; set; }
		DisplayItemSource Source { get; set; }
		int LayoutID { get; set;}

		/// <summary>
		/// Starts at -1, meaning nothing is selected.
		/// </summary>
		public int CurrentSelection { get; set; }

		public DisplayItemListAdapter(Context context, int layoutID, DisplayItemSource source)
		{
			this.Context = context;
			this.Source = source;
			this.LayoutID = layoutID;

			CurrentSelection = -1;
		}

		public override DisplayItem this[int i] 
		{
			get { return Source.GetDisplayItemAt(i); }
		}

		public override int Count
		{
			get { return Source.DisplayItemCount; }
		}

		public override long GetItemId(int position)
		{
			// The position is the row ID, so IDs are not stable across data changes.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder = null;

			View v = convertView;

			if (v == null) 
			{
				v = ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(LayoutID, null);
				holder = new ViewHolder();
				holder.Type			= v.FindViewById (Resource.Id.recordTypeIconField) as ImageView;
				holder.Progress		= v.FindViewById (Resource.Id.recordTypeProgressField) as ProgressBar;
				holder.Label		= v.FindViewById (Resource.Id.recordLabelField) as TextView; 
				holder.Text			= v.FindViewById (Resource.Id.recordTextField) as TextView;
				holder.Summary  	= v.FindViewById (Resource.Id.recordSummaryField) as TextView;
				holder.Info			= v.FindViewById (Resource.Id.recordInfoField) as ImageView;
				holder.Overlay		= v.FindViewById (Resource.Id.recordTypeOverlayField) as ImageView;

				// The holder is tagged with the layout ID as the key, so a recycled view must come
				// from the same layout.
				v.SetTag(LayoutID, holder);
			}
			else
			{
				holder = (ViewHolder) v.GetTag(LayoutID);
			}

			var linearLayout = v.FindViewById<CheckableLinearLayout>(Resource.Id.recordListItemLayout);

			//	Look up the record once
			DisplayItem item = this[position];

			//  Format the layout
			int pad = DpToPx(5);
			// Each indent level is one fifteenth of the list width. For example, a 600 px list
			// with Indent 2 gives 80 px of left padding.
			int indentStep = (parent.Width / 15);
			int indent = (int)item.Indent * indentStep;
			linearLayout.SetPadding(indent, pad, pad, pad);

			//  Category vs. item
			if (item.Type.IsCategory ())
				v.SetBackgroundColor(Color.LightGray);
			else
				v.SetBackgroundResource(Resource.Drawable.listitem_background);

			//  Show the progress bar or the picture
			if (Source.DisplayItemShowProgress(position))
			{
				holder.Type.Visibility = ViewStates.Gone;
				holder.Progress.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.Type.Visibility = ViewStates.Visible;
				holder.Progress.Visibility = ViewStates.Gone;

				// Every property is set again on each call, because recycled views keep the values
				// from their previous row.
				holder.Type.SetImageResource(AppService.GetIconForRecordItem(item.Type));
			}

			if (Source.DisplayItemShowOverlay(position))
			{
				holder.Overlay.Visibility = ViewStates.Visible;
				holder.Overlay.SetImageResource(Source.GetDisplayItemOverlayID(position));
			}
			else
			{
				holder.Overlay.Visibility = ViewStates.Gone;
			}

			//	Visibility's don't persist since the view might be nulled and recreated
			if (item.Label == null)
				holder.Label.Visibility = ViewStates.Gone;
			else
			{
				holder.Label.Visibility = ViewStates.Visible;
				holder.Label.Text = item.Label;
			}

			holder.Text.Text = item.Text;

            if (item.Summary == null)
                holder.Summary.Visibility = ViewStates.Gone;
            else
            {
                holder.Summary.Visibility = ViewStates.Visible;
                holder.Summary.Text = item.Summary;
            }

            //  Mark that you can view details.
            if (Source.DisplayItemHasDetails(position))
			{
				holder.Label.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
				holder.Text.SetTypeface(Typeface.Default, TypefaceStyle.Bold);

				holder.Info.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.Label.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
				holder.Text.SetTypeface(Typeface.Default, TypefaceStyle.Normal);

				holder.Info.Visibility = ViewStates.Gone;
			}

			return v;
		}

		private int DpToPx(int dp)
		{
			// Adding 0.5 before the int cast rounds to the nearest pixel. For example, 5 dp at
			// density 2.625 is 13.125, which gives 13 px.
			return (int)(dp * this.Context.Resources.DisplayMetrics.Density + 0.5);
		}

	}
}
