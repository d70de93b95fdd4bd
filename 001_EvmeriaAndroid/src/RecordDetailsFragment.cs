using System;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Tormero.Core;

namespace Evmeria.Android
{
    /// <summary>
    /// Fragment listing the fields of one record, found by the RecordID stored in its arguments.
    /// </summary>
    public class RecordDetailsFragment : Fragment, DisplayItemListAdapter.DisplayItemSource
    {
        //  State
        Record _record = null;

        private bool IsDualPane { get; set; }

        private View Progress;

        private ListView RecordItemListView { get; set; }

        private DisplayItemListAdapter Adapter { get; set; }

        private GallaZo.SurveyFileDoc Document
        {
            get { return GallaZo.AppCore.Instance.MainDocument as GallaZo.SurveyFileDoc; }
        }

        private RecordDetailsFragmentHandler MessageHandler { get; set; }

        private Record Record
        {
            get 
            {
                // Returns null when the fragment was not made through NewInstance.
                if (!this.Arguments.ContainsKey("RecordID"))
                    return null;

                uint recordID = (uint)this.Arguments.GetInt("RecordID");

                // The record list is scanned only once, and the found record is cached in _record.
                // If no record matches, the list is scanned again on each read.
                if (_record ==  null)
                {
                    // The lock uses the list itself, so this scan is serialised with other code
                    // that locks the same list.
                    lock (GallaZo.AppCore.Instance.MainDocument.RecordsList)
                    {
                        foreach (var r in GallaZo.AppCore.Instance.MainDocument.RecordsList)
                        {
                            // The loop does not stop at the first match, so with duplicate IDs the
                            // last one is kept.
                            if (r.RecordID == recordID)
                                _record = r;
                        }
                    }
                }

                return _record;
            }
        }

        // Handles incoming messages like DOC_LOADED
        private class RecordDetailsFragmentHandler : global::Android.OS.Handler
        {
            private RecordDetailsFragment Self;

            public RecordDetailsFragmentHandler(RecordDetailsFragment activity)
            {
                Self = activity;
            }

            public override void HandleMessage(Message msg)
            {
                switch (msg.What)
                {
                    case AppMessageType.DOC_LOADED:
                        Self._record = null;
                        Self.UpdateUI();
                        break;
                    case AppMessageType.PRODUCTION_DAY_UPDATED:
                        Self.UpdateUI();
                        break;

                    case AppMessageType.FILE_LINK_OPENED:
                        {
                            //  Needs to be the activity cause it needs the Intent to launch the app
                            AppService.Instance.ViewNonSurveyFile(Self.Activity);
                            Self.UpdateUI();
                        }
                        break;

                    case AppMessageType.FILE_LINK_COPY_STARTED:
                    case AppMessageType.FILE_LINK_ERROR:
                    case AppMessageType.FILE_LINK_SKIPPED:
                        Toast.MakeText(Self.Activity, string.Format(Self.Resources.GetString(Resource.String.FileLinkCopying), msg.Data.GetString("CloudPath")), ToastLength.Long).Show();
                        Self.UpdateUI();
                        break;
                }
            }

        }

        public static RecordDetailsFragment NewInstance(uint recordID)
        {
            RecordDetailsFragment fragment = new RecordDetailsFragment { Arguments = new Bundle() };
            // The uint is stored as an int in the bundle, so IDs above int.MaxValue come back
            // unchanged only through the matching cast.
            fragment.Arguments.PutInt("RecordID", (int)recordID);   // To survive restarts
            return fragment;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Check to see if we have two frames, which indicates that we 
            // should use two-pane mode:
            View detailsFrame = this.Activity.FindViewById<FrameLayout>(Resource.Id.MapDetailsHost);
            IsDualPane = detailsFrame != null && detailsFrame.Visibility == ViewStates.Visible;

            Adapter = new DisplayItemListAdapter(Activity, Resource.Layout.RecordDetailsItemLayout, this);

            this.RecordItemListView = View.FindViewById<ListView>(Resource.Id.RecordDetailsListView);
            this.RecordItemListView.Adapter = this.Adapter;
            this.RecordItemListView.Clickable = true;
            this.RecordItemListView.ChoiceMode = ChoiceMode.None;
            this.RecordItemListView.ItemClick += this.OnRecordItemListViewClicked;

            Progress = View.FindViewById(Resource.Id.div_indeterminate_progress);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.RecordDetailsFragmentLayout, container, false);
        }

        public override void OnStart()
        {
            base.OnStart();
            // Messages are received only between OnStart and OnStop, and OnResume catches up on
            // anything missed.
            MessageHandler = new RecordDetailsFragmentHandler(this);
            AppService.Instance.RegisterHandler(MessageHandler);
        }

        public override void OnResume()
        {
            base.OnResume();
            UpdateUI();
        }

        public override void OnStop()
        {
            AppService.Instance.DeregisterHandler(MessageHandler);
            MessageHandler = null;
            base.OnStop();
        }

        #region DisplayItemSource

        public int DisplayItemCount
        {
            // A missing record or field list counts as an empty list.
            get { return (Record == null || Record.Fields == null) ? 0 : Record.Fields.Count; }
        }

        public DisplayItem GetDisplayItemAt(int index)
        {
            if (Record == null || Record.Fields == null || Record.Fields.Count == 0)
                return null;
            else
                return Record.Fields[index];
        }

        public bool DisplayItemHasDetails(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);
            if (item == null)
                return false;

            return item.RecordID > 0 || !String.IsNullOrEmpty(item.PointName) || !String.IsNullOrEmpty(item.LinkedFile);
        }

        public bool DisplayItemShowProgress(int index)
        {
            return false;   // We never set a state
        }

        public bool DisplayItemShowOverlay(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);

            if (item == null)
                return false;

            DisplayItemState s = item.State;

            return s == DisplayItemState.Open;
        }

        public int GetDisplayItemOverlayID(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);

            if (item == null)
                return 0;

            DisplayItemState s = item.State;

            return s == DisplayItemState.Open ? Resource.Drawable.icon_24x24_open : 0;
        }

        #endregion

        //=========================================================================
        /// <summary>
        /// Item clicked. If it's a record, show the details for the record. If
        /// it's a file link and it's not already in progress, start processing it.
        /// </summary>
        //-------------------------------------------------------------------------
        public void OnRecordItemListViewClicked(object parent, AdapterView.ItemClickEventArgs args)
        {
            //	Selected a line with details so show the details
            DisplayItem item = Adapter[args.Position];

            // Same order as in the point screen: record first, then point, then file.
            if (item.RecordID != 0)
            {
                global::Android.Content.Intent intent = new global::Android.Content.Intent();
                intent.SetClass(Activity, typeof(RecordDetailsActivity));
                intent.PutExtra("RecordID", (int)item.RecordID);
                Activity.StartActivity(intent);
            }
            else
                if (!string.IsNullOrEmpty(item.PointName))
                {
                    global::Android.Content.Intent intent = new global::Android.Content.Intent();
                    intent.SetClass(Activity, typeof(PointDetailsActivity));
                    intent.PutExtra("PointName", item.PointName);
                    Activity.StartActivity(intent);
                }
                else
                    //	Selected a supported non survey file link so get the file
                    //	If already in progress, ignore it.
                    if (!string.IsNullOrEmpty(item.LinkedFile) && !AppService.Instance.OpenFileLinkInProgress)
                    {
                        // Fire and forget. The outcome comes back through the FILE_LINK messages
                        // and not through this task.
                        Task.Run(async () =>   // Fire and forget async task.
                        {
                            await AppService.Instance.OpenFileLink(item.LinkedFile);
                        });
                    }
        }

        //=========================================================================
        /// <summary>
        /// Update the UI based on the state of the app.
        /// </summary>
        //-------------------------------------------------------------------------
        protected void UpdateUI()
        {
            if (AppService.Instance.OpenFileLinkInProgress)
            {
                //  Hide the list and display
                RecordItemListView.Visibility = ViewStates.Gone;
                Progress.Visibility = ViewStates.Visible;
            }
            else
            {
                //  Show the list and Don't Hide the display
                RecordItemListView.Visibility = ViewStates.Visible;
                Progress.Visibility = ViewStates.Gone;
            }

            // Unlike the point screen, nothing is rebuilt here. The adapter reads Record.Fields
            // again, and the cached _record is cleared on DOC_LOADED so it is looked up again.
            Adapter.NotifyDataSetChanged();
        }
    }
}
