using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using GallaZo;

namespace Evmeria.Android
{
	public class MapOption
	{
		internal string Name;
		internal bool OnOffState;

		/// <summary>
		/// stateHolder is the initial checked state shown in the list.
		/// </summary>
		public MapOption(string name, bool stateHolder)
		{
			Name = name;
			OnOffState = stateHolder;
		}
	}

	public class SurveyMapOptionsAdapter : BaseAdapter<MapOption>
	{
		List<MapOption> items;
		Activity context;
		public SurveyMapOptionsAdapter(Activity context, List<MapOption> items) : base()
		{
			this.context = context;
			this.items = items;
		}
		public override long GetItemId(int position)
		{
			return position;
		}
		public override MapOption this[int position]
		{
			get { return items[position]; }
		}
		public override int Count
		{
			get { return items.Count; }
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView; // re-use an existing view, if one is available
			if (view == null) // otherwise create a new one
			{
				// The platform multiple-choice row draws the check mark itself; checked state is
				// held by the ListView, not by MapOption.
				view = context.LayoutInflater.Inflate(global::Android.Resource.Layout.SimpleListItemMultipleChoice, null);
			}

			var textView = view.FindViewById<TextView>(global::Android.Resource.Id.Text1);
			textView.Text = items[position].Name;
			return view;
		}
	}

	[Activity(Label = "Survey Map Options")]
	public class SurveyMapOptionsActivity : ListActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
            base.OnCreate(bundle);

			// Order matters: OnBackPressed maps positions 0, 1 and 2 to name, description and
			// code.
			List<MapOption> options = new List<MapOption>();
			options.Add(new MapOption((string)Resources.GetText(Resource.String.point_name),
						  AppCore.Instance.MapOptions.ShowPointName));
			options.Add(new MapOption((string)Resources.GetText(Resource.String.point_description),
						  AppCore.Instance.MapOptions.ShowPointDescription));
			options.Add(new MapOption((string)Resources.GetText(Resource.String.point_code),
						  AppCore.Instance.MapOptions.ShowPointCode));
			
			ListAdapter = new SurveyMapOptionsAdapter(this, options);
			ListView.ChoiceMode = ChoiceMode.Multiple;
			int i = 0;
			foreach(MapOption option in options)
			{					
				if (option.OnOffState)
				{
					ListView.SetItemChecked(i, true);
				}
				i++;
			}
        }

		public override void OnBackPressed()
		{
			base.OnBackPressed();

			// Only positions the ListView has recorded appear in the array, so an option never
			// toggled keeps its stored value.
			SparseBooleanArray states = ListView.CheckedItemPositions;
			for (int x = 0; x < states.Size(); x++)
			{
				switch (states.KeyAt(x))
				{
					case 0:
						AppCore.Instance.MapOptions.ShowPointName = states.ValueAt(x);
						break;
					case 1:
						AppCore.Instance.MapOptions.ShowPointDescription = states.ValueAt(x);
						break;
					case 2:
						AppCore.Instance.MapOptions.ShowPointCode = states.ValueAt(x);
						break;
					default:
						break;
				}
				
			}
			// Options are saved only when leaving through Back.
			AppCore.Instance.SaveMapOptions();
		}
	}
}
