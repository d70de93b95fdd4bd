using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using GallaZo;

namespace Evmeria.Android
{
    /// <summary>
    /// Indexes the core's layer list directly, so list positions equal layer indexes.
    /// </summary>
    public class LayerListAdapter : BaseAdapter<IEvmeriaLayer>
    {
        List<IEvmeriaLayer> items;
        Activity context;

        public LayerListAdapter(Activity context, List<IEvmeriaLayer> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        } 

        public override IEvmeriaLayer this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(global::Android.Resource.Layout.SimpleListItemMultipleChoice, null);
            view.FindViewById<TextView>(global::Android.Resource.Id.Text1).Text = items[position].Name;
            return view;
        }
    }

    [Activity(Label = "@string/ShowLayers")]
    public class LayersActivity : ListActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Checks follow each layer's current Visible flag, by the same index as the adapter.
            ListAdapter = new LayerListAdapter(this, AppCore.Instance.MainDocument.LayersList);
            ListView.ChoiceMode = ChoiceMode.Multiple;
            int ix = 0;
            foreach (var item in AppCore.Instance.MainDocument.LayersList)
            {
                if (item.Visible == true)
                {
                    ListView.SetItemChecked(ix, true);
                }
                ix++;
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            // Honor the list of selected layers
            var checkedItems = ListView.CheckedItemPositions;
            // CheckedItemPositions holds only positions that have been touched, with true or false
            // values; layers never touched keep their current Visible flag.
            for (int i = 0; i < checkedItems.Size(); ++i)
            {
                var key = checkedItems.KeyAt(i);
                var value = checkedItems.ValueAt(i);
                AppCore.Instance.MainDocument.LayersList[key].Visible = value;
            }
            // Called once after all flags are set, so the map picks up the new layer set.
            AppCore.Instance.MainDocument.ResetWorldExtents();      // Notify layers changed
        }
    }
}
