using System;

using Android.App;
using Android.Views;
using Android.OS;

using Tormero.Core;

using GallaZo;

namespace Evmeria.Android
{
	/// <summary>
	/// Hosts a RecordDetailsFragment and uses the action bar to show the record's type icon, label
	/// and text.
	/// </summary>
	[Activity(Label = "Record Details")]
	public class RecordDetailsActivity : Activity
	{
        #region Description

        uint RecordID;

		#endregion

		#region Private Helpers

		private SurveyFileDoc Document
		{
			get { return AppCore.Instance.MainDocument as SurveyFileDoc; }
		}

		#endregion

		#region Event Handlers

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.RecordDetailsActivityLayout);

			// The int extra is cast back to the uint that the sender cast to int. A missing extra
			// reads as 0, which leaves the title unchanged.
			RecordID = (uint)Intent.Extras.GetInt("RecordID");

			// Create the tab with the features fragment.
            RecordDetailsFragment fragment = FragmentManager.FindFragmentById<RecordDetailsFragment>(Resource.Id.RecordDetailsTabContent);
			// After recreation the restored fragment is reused, so no duplicate is added.
			if (fragment == null)
			{
				fragment = RecordDetailsFragment.NewInstance(RecordID);
				FragmentTransaction ft = FragmentManager.BeginTransaction();
				ft.Add(Resource.Id.RecordDetailsTabContent, fragment);
				ft.Commit();
			}

            UpdateTitle();
        }
		#endregion

        #region UI Helpers

		//	Description

		protected void UpdateTitle()
		{
			// RecordID is a uint, so this test only catches 0. The title stays as it is when there
			// is no document or no matching record.
			if (Document == null || RecordID <= 0)
				return;

			Record rec = Document.GetRecord(RecordID);
            if (rec == null)
                return;

			// Use the top level action bar to act as a second screen title.
			ActionBar.SetIcon(AppService.GetIconForRecordItem(rec.Type));
			// A null label shows the text alone. An empty label still adds the ": " separator.
			if (rec.Label == null)
			{
				ActionBar.Title = rec.Text;
			}
			else
			{
				ActionBar.Title = rec.Label + ": " + rec.Text;
			}
		}

		#endregion
	}
}
