using System;

using GallaZo;
using Tormero.Core;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Evmeria.Android
{
	/// <summary>
	/// Hosts CloudActivityDetailsFragment for the event whose key arrives in the intent extra.
	/// </summary>
	[Activity (Label = "CloudActivityDetailsActivity")]			
	public class CloudActivityDetailsActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.CloudActivityDetailsActivity);

			string eventKey = Intent.GetStringExtra(EvmeriaMain.CLOUD_EVENT_KEY);

			CloudActivityEvent cloudActivityEvent = AppService.Instance.GetCloudActivityEvent(eventKey);
			// With no matching event, neither the fragment nor the action bar title is set.
			if (cloudActivityEvent != null)
			{
				var fragment = FragmentManager.FindFragmentById(Resource.Id.CloudActivityDetailsFragmentLayout) as CloudActivityDetailsFragment;
				// After recreation the FragmentManager restores the fragment, so a second one is
				// added only when none exists.
				if (fragment == null)
				{
					fragment = CloudActivityDetailsFragment.NewInstance(eventKey);
					FragmentTransaction transaction = FragmentManager.BeginTransaction();
					transaction.Add(Resource.Id.CloudActivityDetailsFragmentLayout, fragment);
					transaction.Commit();
				}

				ActionBar.SetIcon(AppService.GetIconForRecordItem(cloudActivityEvent.Event.Type));
				ActionBar.Title = cloudActivityEvent.Event.Text;
			}
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.OpenFolderActionsMenu, menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int itemId = item.ItemId;

			// Browse Files opens the file browser without passing the event or a path.
			if (itemId == Resource.Id.mnuOpenFolderBrowseFiles)
			{
				Intent intent = new Intent(this, typeof(FileBrowserActivity));
				StartActivity(intent);
				return (true);
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
