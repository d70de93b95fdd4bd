using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using GallaZo;

namespace Evmeria.Android
{
	[Activity (Label = "Point Details")]			
	public class PointDetailsActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			this.SetContentView (Resource.Layout.FloatingFragment);


			// A point name is sent in the intent; the fragment and the title both use it.
			string ptName = this.Intent.GetStringExtra ("PointName");

			PointDetailsFragment f = FragmentManager.FindFragmentById<PointDetailsFragment> (Resource.Id.fragmentPointDetails);
			// After a rebuild the fragment manager may already hold the fragment, so a new one is
			// added only when none is found.
			if (f == null)
			{
				f = PointDetailsFragment.NewInstance (ptName);
				var ft = FragmentManager.BeginTransaction ();
				ft.Add (Resource.Id.fragmentPointDetails, f);
				ft.Commit ();
			}

			this.ActionBar.SetIcon (Resource.Drawable.icon);
			var currPt = AppCore.Instance.DocManager.GetMainDocumentPointByName (ptName);
			// A blank title is shown when the name finds no survey-file point.
			if (currPt == null || !(currPt is SurveyFilePoint))
				this.ActionBar.Title = "";
			else
				this.ActionBar.Title = (currPt as SurveyFilePoint).Name;
		}
	}
}
