// Stands in for Android.Widget of Mono.Android: the widgets that keep their text, images, checked
// states and listeners, adapters, list views that ask their adapter for the rows on screen (with
// single, multiple and modal multiple choice), and Toast and PopupMenu kept for the host to show and press.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Database
{
	/// <summary>
	/// An empty interface in this stub; the cursor in Android declares the methods for moving
	/// between rows and reading columns, and none of them exist here.
	/// </summary>
	public interface ICursor { }

	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged() { }
	}
}

namespace Android.Widget
{
	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2,
		MultipleModal = 3,
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public interface IListAdapter
	{
		int Count { get; }
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		void RegisterDataSetObserver(DataSetObserver observer);
		void UnregisterDataSetObserver(DataSetObserver observer);
	}

	public interface ICheckable
	{
		bool Checked { get; set; }
		void Toggle();
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		readonly List<DataSetObserver> observers = new List<DataSetObserver>();

		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public void RegisterDataSetObserver(DataSetObserver observer) { observers.Add(observer); }
		public void UnregisterDataSetObserver(DataSetObserver observer) { observers.Remove(observer); }

		public virtual void NotifyDataSetChanged()
		{
			foreach (var o in observers.ToList())
				o.OnChanged();
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>
		/// Fixed values in this base class: zero items, first visible row 0 and last visible row
		/// -1. In Android, an adapter view reports its real item count and visible range. Only
		/// AbsListView below overrides them.
		/// </summary>
		public virtual int Count => 0;
		public virtual int FirstVisiblePosition => 0;
		public virtual int LastVisiblePosition => -1;

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		/// <summary>Calls the item click listener, as a tap on a row does.</summary>
		public virtual bool PerformItemClick(View view, int position, long id)
		{
			var handler = ItemClick;
			if (handler == null)
				return false;
			handler(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		internal bool RaiseItemLongClick(View view, int position, long id)
		{
			var handler = ItemLongClick;
			if (handler == null)
				return false;
			var args = new ItemLongClickEventArgs(true, this, view, position, id);
			handler(this, args);
			return args.Handled;
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
			{
				Handled = handled;
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public bool Handled { get; set; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	/// <summary>
	/// A scrolling list of adapter rows. Each layout pass asks the adapter for the rows that fit on screen
	/// (rows 48 dp high), starting at <see cref="FirstVisiblePosition"/>, and reports a scroll.
	/// </summary>
	public abstract class AbsListView : AdapterView
	{
		sealed class Observer : DataSetObserver
		{
			readonly AbsListView list;
			public Observer(AbsListView list) { this.list = list; }
			public override void OnChanged() { list.RequestLayout(); }
		}

		sealed class MultiChoiceModeWrapper : Java.Lang.Object, ActionMode.ICallback
		{
			readonly AbsListView list;
			public readonly IMultiChoiceModeListener Wrapped;

			public MultiChoiceModeWrapper(AbsListView list, IMultiChoiceModeListener wrapped)
			{
				this.list = list;
				Wrapped = wrapped;
			}

			public bool OnCreateActionMode(ActionMode mode, IMenu menu) { return Wrapped.OnCreateActionMode(mode, menu); }
			public bool OnPrepareActionMode(ActionMode mode, IMenu menu) { return Wrapped.OnPrepareActionMode(mode, menu); }
			public bool OnActionItemClicked(ActionMode mode, IMenuItem item) { return Wrapped.OnActionItemClicked(mode, item); }

			public void OnDestroyActionMode(ActionMode mode)
			{
				Wrapped.OnDestroyActionMode(mode);
				list.choiceActionMode = null;
				list.ClearChoices();
			}

			public void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked)
			{
				Wrapped.OnItemCheckedStateChanged(mode, position, id, @checked);
				if (list.CheckedItemCount == 0)
					mode.Finish();
			}
		}

		readonly Observer observer;
		readonly List<View> rows = new List<View>();
		IListAdapter adapter;
		ChoiceMode choiceMode;
		SparseBooleanArray checkStates;
		MultiChoiceModeWrapper multiChoice;
		ActionMode choiceActionMode;
		int firstPosition;

		protected AbsListView(Context context) : base(context) { observer = new Observer(this); }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }

		internal override void ReadAttributes(XmlAttributeSet a)
		{
			base.ReadAttributes(a);
			switch (a.Get("choiceMode"))
			{
				case "singleChoice": ChoiceMode = ChoiceMode.Single; break;
				case "multipleChoice": ChoiceMode = ChoiceMode.Multiple; break;
				case "multipleChoiceModal": ChoiceMode = ChoiceMode.MultipleModal; break;
			}
		}

		internal IListAdapter AdapterInternal
		{
			get { return adapter; }
			set
			{
				adapter?.UnregisterDataSetObserver(observer);
				adapter = value;
				adapter?.RegisterDataSetObserver(observer);
				foreach (var row in rows)
					RemoveView(row);
				rows.Clear();
				firstPosition = 0;
				ClearChoices();
				RequestLayout();
			}
		}

		public override int Count => adapter?.Count ?? 0;
		public override int FirstVisiblePosition => firstPosition;
		public override int LastVisiblePosition => firstPosition + rows.Count - 1;

		public virtual ChoiceMode ChoiceMode
		{
			get { return choiceMode; }
			set
			{
				choiceMode = value;
				choiceActionMode?.Finish();
				choiceActionMode = null;
				if (choiceMode != ChoiceMode.None && checkStates == null)
					checkStates = new SparseBooleanArray();
				if (choiceMode == ChoiceMode.MultipleModal)
					ClearChoices();
			}
		}

		public virtual int CheckedItemCount { get; private set; }

		public virtual int CheckedItemPosition =>
			choiceMode == ChoiceMode.Single && checkStates != null && checkStates.Size() == 1 ? checkStates.KeyAt(0) : -1;

		public virtual SparseBooleanArray CheckedItemPositions => choiceMode != ChoiceMode.None ? checkStates : null;

		public virtual bool IsItemChecked(int position)
		{
			return choiceMode != ChoiceMode.None && checkStates != null && checkStates.Get(position);
		}

		public void ClearChoices()
		{
			checkStates?.Clear();
			CheckedItemCount = 0;
			RequestLayout();
		}

		public virtual void SetItemChecked(int position, bool value)
		{
			if (choiceMode == ChoiceMode.None)
				return;
			if (value && choiceMode == ChoiceMode.MultipleModal && choiceActionMode == null)
			{
				if (multiChoice == null)
					throw new InvalidOperationException("AbsListView: attempted to start selection mode for CHOICE_MODE_MULTIPLE_MODAL but no choice mode callback was supplied. Call setMultiChoiceModeListener to set a callback.");
				choiceActionMode = StartActionMode();
			}
			if (choiceMode == ChoiceMode.Multiple || choiceMode == ChoiceMode.MultipleModal)
			{
				bool old = checkStates.Get(position);
				checkStates.Put(position, value);
				if (old != value)
					CheckedItemCount += value ? 1 : -1;
				if (choiceActionMode != null)
					multiChoice.OnItemCheckedStateChanged(choiceActionMode, position, adapter?.GetItemId(position) ?? position, value);
			}
			else
			{
				if (value || IsItemChecked(position))
					checkStates.Clear();
				if (value)
					checkStates.Put(position, true);
				CheckedItemCount = checkStates.Size();
			}
			RequestLayout();
		}

		ActionMode StartActionMode()
		{
			var activity = Context as Activity ?? (Root?.Activity) ?? throw new InvalidOperationException("List view not in an activity");
			return activity.StartActionMode(multiChoice);
		}

		public virtual void SetMultiChoiceModeListener(IMultiChoiceModeListener listener)
		{
			multiChoice = listener == null ? null : new MultiChoiceModeWrapper(this, listener);
		}

		public override bool PerformItemClick(View view, int position, long id)
		{
			bool handled = false, dispatch = true;
			if (choiceMode != ChoiceMode.None)
			{
				handled = true;
				if (choiceMode == ChoiceMode.Multiple || (choiceMode == ChoiceMode.MultipleModal && choiceActionMode != null))
				{
					bool value = !checkStates.Get(position);
					checkStates.Put(position, value);
					CheckedItemCount += value ? 1 : -1;
					if (choiceActionMode != null)
					{
						multiChoice.OnItemCheckedStateChanged(choiceActionMode, position, id, value);
						dispatch = false;
					}
				}
				else if (choiceMode == ChoiceMode.Single)
				{
					if (!checkStates.Get(position))
					{
						checkStates.Clear();
						checkStates.Put(position, true);
						CheckedItemCount = 1;
					}
					else if (checkStates.Size() == 0 || !checkStates.ValueAt(0))
						CheckedItemCount = 0;
				}
				RequestLayout();
			}
			if (dispatch)
				handled |= base.PerformItemClick(view, position, id);
			return handled;
		}

		/// <summary>A long press on a row: starts the selection mode of a modal multiple-choice list, else calls
		/// the item long-click listener.</summary>
		public bool PerformItemLongClick(int position)
		{
			var view = position >= firstPosition && position - firstPosition < rows.Count ? rows[position - firstPosition] : null;
			long id = adapter?.GetItemId(position) ?? position;
			if (choiceMode == ChoiceMode.MultipleModal)
			{
				if (choiceActionMode == null && multiChoice != null && (choiceActionMode = StartActionMode()) != null)
					SetItemChecked(position, true);
				return true;
			}
			return RaiseItemLongClick(view, position, id);
		}

		public virtual void InvalidateViews()
		{
			RequestLayout();
		}

		/// <summary>Scrolls so that <paramref name="position"/> is the first row shown.</summary>
		public virtual void SetSelection(int position)
		{
			firstPosition = Math.Max(0, position);
			RequestLayout();
		}

		public event EventHandler<ScrollEventArgs> Scroll;

		/// <summary>
		/// Every row gets the same height here: 48 dp scaled by the screen density, and never less
		/// than one pixel. For example, a density of 2 gives 96 pixels. Android instead measures
		/// each row view and lays it out at its own height.
		/// </summary>
		int RowHeight => Math.Max(1, (int)(48 * Context.Resources.DisplayMetrics.Density));

		/// <summary>
		/// On every layout pass this stub removes all row views and asks the adapter for each
		/// visible row again, passing back an earlier row as convertView. Android keeps rows that
		/// stay on screen and recycles only those that scroll off. The first position is clamped so
		/// the last rows fill the screen. For example, with 10 items and 4 rows fitting, a first
		/// position of 8 becomes 6, and 4 rows are shown.
		/// </summary>
		internal override void LayoutChildren(int width, int height)
		{
			int count = Count;
			int fit = Math.Max(1, height / RowHeight);
			firstPosition = Math.Max(0, Math.Min(firstPosition, count - fit));
			int shown = Math.Max(0, Math.Min(fit, count - firstPosition));
			var scrap = rows.ToList();
			foreach (var row in rows)
				RemoveView(row);
			rows.Clear();
			for (int i = 0; i < shown; i++)
			{
				int position = firstPosition + i;
				var convert = scrap.Count > 0 ? scrap[0] : null;
				if (convert != null)
					scrap.RemoveAt(0);
				var row = adapter.GetView(position, convert, this);
				if (choiceMode != ChoiceMode.None && row is ICheckable checkable)
					checkable.Checked = IsItemChecked(position);
				rows.Add(row);
				if (row.Parent != null)
					row.Parent.RemoveView(row);
				AddView(row);
				row.Layout(0, i * RowHeight, width, RowHeight);
			}
			Scroll?.Invoke(this, new ScrollEventArgs(this, firstPosition, shown, count));
		}

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
			{
				View = view;
				FirstVisibleItem = firstVisibleItem;
				VisibleItemCount = visibleItemCount;
				TotalItemCount = totalItemCount;
			}

			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}

		public interface IMultiChoiceModeListener : ActionMode.ICallback
		{
			void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked);
		}
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public virtual IListAdapter Adapter
		{
			get { return AdapterInternal; }
			set { AdapterInternal = value; }
		}

		/// <summary>
		/// The pixel offset y is ignored in this stub: the row only becomes the first row shown. In
		/// Android, the row is placed y pixels below the top edge of the list.
		/// </summary>
		public virtual void SetSelectionFromTop(int position, int y)
		{
			SetSelection(position);
		}
	}

	public class TextView : View
	{
		string text = "";

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void ReadAttributes(XmlAttributeSet a)
		{
			base.ReadAttributes(a);
			text = a.GetText("text") ?? "";
			Hint = a.GetText("hint");
			switch (a.Get("imeOptions"))
			{
				case "actionDone": ImeOptions = ImeAction.Done; break;
				case "actionGo": ImeOptions = ImeAction.Go; break;
				case "actionSearch": ImeOptions = ImeAction.Search; break;
				case "actionSend": ImeOptions = ImeAction.Send; break;
				case "actionNext": ImeOptions = ImeAction.Next; break;
			}
			IsPassword = (a.Get("inputType") ?? "").Contains("Password") || a.Get("password") == "true";
		}

		public virtual string Text
		{
			get { return text; }
			set { text = value ?? ""; }
		}

		public string Hint { get; set; }
		public ImeAction ImeOptions { get; set; }
		public bool IsPassword { get; private set; }
		public Color? TextColor { get; private set; }
		public Typeface Typeface { get; private set; }
		public TypefaceStyle TypefaceStyle { get; private set; }

		public virtual void SetTypeface(Typeface tf, [GeneratedEnum] TypefaceStyle style)
		{
			Typeface = tf;
			TypefaceStyle = style;
		}

		public virtual void SetTextColor(Color color) { TextColor = color; }

		public event EventHandler<EditorActionEventArgs> EditorAction;

		/// <summary>The keyboard's action key (Done, Go ...) pressed while typing in this field.</summary>
		public virtual void OnEditorAction([GeneratedEnum] ImeAction actionCode)
		{
			var handler = EditorAction;
			if (handler != null)
			{
				var args = new EditorActionEventArgs(true, actionCode);
				handler(this, args);
				if (args.Handled)
					return;
			}
			if (actionCode == ImeAction.Done)
				Application.Current.InputMethods.HideSoftInputFromWindow(WindowToken, 0);
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId)
			{
				Handled = handled;
				ActionId = actionId;
			}

			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (!(attrs is XmlAttributeSet a) || a.Get("clickable") == null)
				Clickable = true;
		}
	}

	public class CheckedTextView : TextView, ICheckable
	{
		public CheckedTextView(Context context) : base(context) { }
		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool Checked { get; set; }
		public void Toggle() { Checked = !Checked; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void ReadAttributes(XmlAttributeSet a)
		{
			base.ReadAttributes(a);
			ImageResource = a.GetResource("src");
		}

		/// <summary>The drawable resource shown (0 for none).</summary>
		public int ImageResource { get; private set; }

		/// <summary>
		/// Only the resource id is stored in this stub; nothing is loaded or drawn. Android
		/// resolves the id to a drawable and shows it.
		/// </summary>
		public virtual void SetImageResource(int resId) { ImageResource = resId; }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	}

	/// <summary>
	/// No progress, maximum or indeterminate state exists in this stub; Android's ProgressBar keeps
	/// and draws them.
	/// </summary>
	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal override void ReadAttributes(XmlAttributeSet a)
		{
			base.ReadAttributes(a);
			Orientation = a.Get("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
		}

		public Orientation Orientation { get; set; }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	/// <summary>The search field of an action bar; submitting starts the search of its searchable activity.</summary>
	public class SearchView : LinearLayout
	{
		public SearchView(Context context) : base(context) { }
		public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public SearchableInfo SearchableInfo { get; private set; }
		public bool IconifiedByDefault { get; private set; } = true;
		public string Query { get; private set; } = "";

		public virtual void SetSearchableInfo(SearchableInfo searchable) { SearchableInfo = searchable; }
		public virtual void SetIconifiedByDefault(bool iconified) { IconifiedByDefault = iconified; }

		public virtual void SetQuery(string query, bool submit)
		{
			Query = query ?? "";
			if (submit && SearchableInfo != null && Query.Length > 0)
				Application.Current.SubmitSearch(SearchableInfo, Query);
		}
	}

	public class Toast : Java.Lang.Object
	{
		public Toast(Context context) { Context = context; }

		public Context Context { get; }
		public string Text { get; private set; }
		public ToastLength Duration { get; private set; }

		public static Toast MakeText(Context context, int resId, [GeneratedEnum] ToastLength duration)
		{
			return MakeText(context, context.Resources.GetText(resId), duration);
		}

		public static Toast MakeText(Context context, string text, [GeneratedEnum] ToastLength duration)
		{
			return new Toast(context) { Text = text, Duration = duration };
		}

		/// <summary>
		/// Showing only hands the toast to the application host. Nothing here times the toast by
		/// its Duration or hides it afterwards, as Android's toast queue does.
		/// </summary>
		public virtual void Show()
		{
			Application.Current.AddToast(this);
		}
	}

	public class PopupMenu : Java.Lang.Object
	{
		readonly Context context;
		readonly Views.Menu menu;

		public PopupMenu(Context context, View anchor)
		{
			this.context = context;
			Anchor = anchor;
			menu = new Views.Menu(context, item =>
			{
				var handler = MenuItemClick;
				if (handler == null)
					return false;
				var args = new MenuItemClickEventArgs(true, item);
				handler(this, args);
				return args.Handled;
			});
			menu.Closed = Dismiss;
		}

		public View Anchor { get; }
		public IMenu Menu => menu;

		public virtual void Inflate(int menuRes)
		{
			new MenuInflater(context).Inflate(menuRes, menu);
		}

		/// <summary>
		/// Showing only records this menu as the host's current popup menu. No window is anchored
		/// to the view or drawn, as Android does.
		/// </summary>
		public virtual void Show()
		{
			Application.Current.PopupMenu = this;
		}

		public virtual void Dismiss()
		{
			if (Application.Current.PopupMenu == this)
				Application.Current.PopupMenu = null;
		}

		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		public class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs(bool handled, IMenuItem item)
			{
				Handled = handled;
				Item = item;
			}

			public bool Handled { get; set; }
			public IMenuItem Item { get; }
		}
	}
}
