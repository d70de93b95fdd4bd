// Stands in for Android.Views and Android.Views.InputMethods of Mono.Android: the view tree (ids, text,
// visibility, tags, listeners, a simple fill-the-parent layout pass on the UI thread), LayoutInflater and
// MenuInflater reading the app's layout and menu XML, menus and action modes, touch events with the
// scale and gesture detectors (fed by the host), and SurfaceView whose holder hands out recording canvases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
	public class ContextThemeWrapper : ContextWrapper { }

	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	[Flags]
	public enum SoftInput
	{
		AdjustNothing = 48,
	}

	[Flags]
	public enum ShowAsAction
	{
		Never = 0,
		IfRoom = 1,
		Always = 2,
		WithText = 4,
		CollapseActionView = 8,
	}

	public class CalledFromWrongThreadException : Exception
	{
		public CalledFromWrongThreadException() : base("Only the original thread that created a view hierarchy can touch its views.") { }
	}

	public class View : Java.Lang.Object
	{
		readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();
		ViewStates visibility;
		int[] drawableState;
		internal bool LayoutRequested = true;
		internal int LeftPos, TopPos, WidthPx, HeightPx;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

		public View(Context context, IAttributeSet attrs, int defStyleAttr)
		{
			Context = context;
			if (attrs is XmlAttributeSet a)
				ReadAttributes(a);
		}

		/// <summary>
		/// This constructor sets nothing, so Context stays null. In Mono.Android it wraps an
		/// existing Java view, which already has its context.
		/// </summary>
		protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

		/// <summary>
		/// Only id, visibility, clickable, enabled, tag and background are read here. Padding and
		/// every other XML attribute are ignored, so PaddingLeft and the rest stay zero after
		/// inflation, unlike Android's View constructor.
		/// </summary>
		internal virtual void ReadAttributes(XmlAttributeSet a)
		{
			int id = a.GetResource("id");
			if (id != 0)
				Id = id;
			switch (a.Get("visibility"))
			{
				case "invisible": visibility = ViewStates.Invisible; break;
				case "gone": visibility = ViewStates.Gone; break;
			}
			if (a.Get("clickable") is string clickable)
				Clickable = clickable == "true";
			if (a.Get("enabled") == "false")
				Enabled = false;
			if (a.Get("tag") is string tag)
				Tag = new Java.Lang.String(tag);
			if (a.Get("background") is string background)
			{
				if (background.StartsWith("#"))
					BackgroundColor = Color.ParseColor(background);
				else if (background.StartsWith("@color/"))
					BackgroundColor = Context.Resources.GetColor(a.GetResource("background"));
				else
					BackgroundResource = a.GetResource("background");
			}
		}

		public Context Context { get; }
		public int Id { get; set; }
		public ViewGroup Parent { get; internal set; }
		public Java.Lang.Object Tag { get; set; }
		public virtual bool Clickable { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public Color? BackgroundColor { get; private set; }
		public int BackgroundResource { get; private set; }
		public Android.Graphics.Drawables.Drawable Background { get; private set; }
		public int ScrollX { get; private set; }
		public int ScrollY { get; private set; }

		public virtual ViewStates Visibility
		{
			get { return visibility; }
			set
			{
				if (visibility == value)
					return;
				visibility = value;
				RequestLayout();
			}
		}

		public int Left => LeftPos;
		public int Top => TopPos;
		public int Width => WidthPx;
		public int Height => HeightPx;
		public int Right => LeftPos + WidthPx;
		public int Bottom => TopPos + HeightPx;

		internal DecorView Root
		{
			get
			{
				View v = this;
				while (v.Parent != null)
					v = v.Parent;
				return v as DecorView;
			}
		}

		/// <summary>True when the view is in an activity's window.</summary>
		public bool IsAttachedToWindow => Root != null;

		/// <summary>True when this view and all its parents are visible in an activity that is on screen.</summary>
		public bool IsShown
		{
			get
			{
				for (View v = this; v != null; v = v.Parent)
					if (v.visibility != ViewStates.Visible)
						return false;
				var root = Root;
				return root != null && root.Activity.IsVisibleOnScreen;
			}
		}

		public IBinder WindowToken => Root?.WindowTokenBinder;

		public View FindViewById(int id)
		{
			return FindViewTraversal(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		internal virtual View FindViewTraversal(int id)
		{
			return Id == id ? this : null;
		}

		public virtual void SetTag(int key, Java.Lang.Object tag) { keyedTags[key] = tag; }
		public virtual Java.Lang.Object GetTag(int key) { return keyedTags.TryGetValue(key, out var t) ? t : null; }

		/// <summary>
		/// Background becomes null here, whereas Android sets a ColorDrawable of this color as the
		/// background.
		/// </summary>
		public virtual void SetBackgroundColor(Color color) { BackgroundColor = color; Background = null; BackgroundResource = 0; }

		public virtual void SetBackgroundResource(int resid)
		{
			Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
			BackgroundResource = resid;
			BackgroundColor = null;
		}

		[Obsolete]
		public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background)
		{
			Background = background;
			BackgroundResource = 0;
			BackgroundColor = null;
		}

		public virtual void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		/// <summary>The drawable state (state attributes such as Android.Resource.Attribute.StateChecked).</summary>
		public int[] GetDrawableState()
		{
			return drawableState ?? (drawableState = OnCreateDrawableState(0));
		}

		public virtual void RefreshDrawableState()
		{
			drawableState = OnCreateDrawableState(0);
		}

		protected virtual int[] OnCreateDrawableState(int extraSpace)
		{
			var state = new List<int>();
			if (Enabled)
				state.Add(Android.Resource.Attribute.StateEnabled);
			return state.Concat(new int[extraSpace]).ToArray();
		}

		protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
		{
			int i = baseState.Length - 1;
			while (i >= 0 && baseState[i] == 0)
				i--;
			Array.Copy(additionalState, 0, baseState, i + 1, additionalState.Length);
			return baseState;
		}

		public virtual void GetLocationOnScreen(int[] outLocation)
		{
			int x = 0, y = 0;
			for (View v = this; v != null; v = v.Parent)
			{
				x += v.LeftPos - (v.Parent?.ScrollX ?? 0);
				y += v.TopPos - (v.Parent?.ScrollY ?? 0);
			}
			outLocation[0] = x;
			outLocation[1] = y;
		}

		public virtual void ScrollTo(int x, int y)
		{
			ScrollX = x;
			ScrollY = y;
		}

		public event EventHandler Click;
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;

		/// <summary>Calls the click listener, as a tap does; false when there is none.</summary>
		public virtual bool PerformClick()
		{
			var handler = Click;
			if (handler == null)
				return false;
			handler(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Delivers a touch event (screen coordinates) to this view.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			// Only this view receives the event. ViewGroup does not override this method, so
			// touches never reach child views as they do on Android.
			int[] location = new int[2];
			GetLocationOnScreen(location);
			return OnTouchEvent(e.InView(location[0], location[1]));
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			// A clickable view that is disabled returns false here. On Android it still consumes
			// the touch; it just does not click.
			if (!Clickable || !Enabled)
				return false;
			if (e.ActionMasked == MotionEventActions.Up)
				PerformClick();
			return true;
		}

		/// <summary>Asks for a layout pass; it runs on the UI thread when the view is in a visible window.</summary>
		public virtual void RequestLayout()
		{
			for (View v = this; v != null; v = v.Parent)
				v.LayoutRequested = true;
			var root = Root;
			if (root == null)
				return;
			if (Looper.MainLooper.Thread != null && !Looper.MainLooper.IsCurrentThread)
				throw new CalledFromWrongThreadException();
			root.ScheduleTraversal();
		}

		/// <summary>
		/// Does nothing, since there is no drawing pass. Unlike Android, no redraw is scheduled.
		/// </summary>
		public void Invalidate() { }

		internal virtual void Layout(int left, int top, int width, int height)
		{
			bool changed = left != LeftPos || top != TopPos || width != WidthPx || height != HeightPx;
			LeftPos = left;
			TopPos = top;
			WidthPx = width;
			HeightPx = height;
			if (changed || LayoutRequested)
			{
				LayoutRequested = false;
				// These event arguments carry only the new bounds. Mono.Android's arguments also
				// carry the old bounds and the view.
				LayoutChange?.Invoke(this, new LayoutChangeEventArgs(left, top, left + width, top + height));
			}
		}

		internal virtual void OnDetachedFromWindow() { }
		internal virtual void UpdateSurfaces(bool shown) { }

		public class LayoutChangeEventArgs : EventArgs
		{
			public LayoutChangeEventArgs(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public int Left { get; }
			public int Top { get; }
			public int Right { get; }
			public int Bottom { get; }
		}
	}

	public abstract class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		protected ViewGroup(Context context) : base(context) { }
		protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount => children.Count;
		public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

		public virtual void AddView(View child)
		{
			AddView(child, -1);
		}

		public virtual void AddView(View child, int index)
		{
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.Parent = this;
			if (index < 0 || index > children.Count)
				children.Add(child);
			else
				children.Insert(index, child);
			RequestLayout();
		}

		public virtual void RemoveView(View child)
		{
			if (!children.Remove(child))
				return;
			bool attached = IsAttachedToWindow;
			child.Parent = null;
			if (attached)
				child.OnDetachedFromWindow();
			RequestLayout();
		}

		public virtual void RemoveAllViews()
		{
			foreach (var child in children.ToList())
				RemoveView(child);
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id)
				return this;
			foreach (var child in children)
			{
				var found = child.FindViewTraversal(id);
				if (found != null)
					return found;
			}
			return null;
		}

		internal override void Layout(int left, int top, int width, int height)
		{
			base.Layout(left, top, width, height);
			LayoutChildren(width, height);
		}

		/// <summary>No layout engine here: every child fills its parent.</summary>
		internal virtual void LayoutChildren(int width, int height)
		{
			foreach (var child in children.ToList())
				if (child.Visibility != ViewStates.Gone)
					child.Layout(0, 0, width, height);
		}

		internal override void OnDetachedFromWindow()
		{
			foreach (var child in children.ToList())
				child.OnDetachedFromWindow();
		}

		internal override void UpdateSurfaces(bool shown)
		{
			foreach (var child in children.ToList())
				child.UpdateSurfaces(shown && child.Visibility == ViewStates.Visible);
		}
	}

	/// <summary>An element's attributes from a layout file, as the inflater hands them to a view.</summary>
	sealed class XmlAttributeSet : IAttributeSet
	{
		readonly XElement element;
		readonly Resources resources;

		public XmlAttributeSet(XElement element, Resources resources)
		{
			this.element = element;
			this.resources = resources;
		}

		public int AttributeCount => element.Attributes().Count();
		public string GetAttributeName(int index) { return element.Attributes().ElementAt(index).Name.LocalName; }
		public string GetAttributeValue(int index) { return element.Attributes().ElementAt(index).Value; }

		public string GetAttributeValue(string namespaceUri, string name)
		{
			return element.Attribute(XName.Get(name, namespaceUri ?? ""))?.Value;
		}

		/// <summary>An attribute by local name: android: first, then any other namespace, then none.</summary>
		public string Get(string name)
		{
			return element.Attribute(ResourceTable.AndroidNs + name)?.Value
				?? element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
		}

		public int GetResource(string name) { return resources.Table.ResolveReference(Get(name)); }
		public string GetText(string name) { return resources.Table.ResolveText(Get(name)); }
	}

	public class InflateException : Exception
	{
		public InflateException(string message, Exception inner = null) : base(message, inner) { }
	}

	/// <summary>Builds views from the app's layout XML (and the platform's few built-in layouts).</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly string[] WidgetNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

		public LayoutInflater(Context context) { Context = context; }

		public Context Context { get; }

		public virtual View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var resources = Context.Resources;
			View view;
			if (resource == Android.Resource.Layout.SimpleListItemMultipleChoice)
				view = new CheckedTextView(Context) { Id = Android.Resource.Id.Text1 };
			else
			{
				var xml = resources.GetXml(resource, "Layout", "layout");
				if (xml.Name.LocalName == "merge")
				{
					if (root == null || !attachToRoot)
						throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
					InflateChildren(xml, root, resources);
					return root;
				}
				view = CreateView(xml, resources);
			}
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		View CreateView(XElement element, Resources resources)
		{
			string name = element.Name.LocalName;
			if (name == "view")
				name = (string)element.Attribute("class") ?? name;
			var type = FindViewType(name) ?? throw new InflateException("Binary XML: Error inflating class " + name + " (no such view class)");
			var attrs = new XmlAttributeSet(element, resources);
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) })
				?? throw new InflateException("Binary XML: Error inflating class " + name + ": no (Context, IAttributeSet) constructor");
			View view;
			try
			{
				view = (View)ctor.Invoke(new object[] { Context, attrs });
			}
			catch (TargetInvocationException e)
			{
				throw new InflateException("Binary XML: Error inflating class " + name, e.InnerException);
			}
			if (view is ViewGroup group)
				InflateChildren(element, group, resources);
			else if (element.Elements().Any(e => e.Name.LocalName != "requestFocus"))
				throw new InflateException("Binary XML: " + name + " is not a ViewGroup but has child elements");
			return view;
		}

		void InflateChildren(XElement parent, ViewGroup group, Resources resources)
		{
			foreach (var child in parent.Elements())
			{
				switch (child.Name.LocalName)
				{
					case "requestFocus":
						continue;
					case "include":
						int layout = resources.Table.ResolveReference((string)child.Attribute("layout"));
						var included = Inflate(layout, group, false);
						if (included != group)
						{
							int id = resources.Table.ResolveReference(child.Attribute(ResourceTable.AndroidNs + "id")?.Value);
							if (id != 0)
								included.Id = id;
							group.AddView(included);
						}
						continue;
					default:
						group.AddView(CreateView(child, resources));
						continue;
				}
			}
		}

		static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>();

		internal static Type FindViewType(string name)
		{
			lock (viewTypes)
			{
				if (!viewTypes.TryGetValue(name, out var type))
					viewTypes[name] = type = LookUpViewType(name);
				return type;
			}
		}

		static Type LookUpViewType(string name)
		{
			var own = typeof(View).Assembly;
			if (!name.Contains('.'))
				return WidgetNamespaces.Select(ns => own.GetType(ns + name)).FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
			if (name.StartsWith("android."))
			{
				string simple = name.Substring(name.LastIndexOf('.') + 1);
				return LookUpViewType(simple);
			}
			var assemblies = new List<Assembly>();
			if (Application.AppAssembly != null)
				assemblies.Add(Application.AppAssembly);
			assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => !assemblies.Contains(a)));
			foreach (var assembly in assemblies)
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				var found = types.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) && typeof(View).IsAssignableFrom(t));
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public interface IMenu
	{
		IMenuItem FindItem(int id);
		void RemoveItem(int id);
		int Size();
		IMenuItem GetItem(int index);
		/// <summary>Chooses the item with this id, as a tap on it does.</summary>
		bool PerformIdentifierAction(int id, int flags);
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		string Title { get; }
		int IconResource { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		View ActionView { get; }
		IMenu SubMenu { get; }
		bool HasSubMenu { get; }
		ShowAsAction ShowAsAction { get; }
		void SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum);
	}

	/// <summary>A menu: options menu, popup menu or action mode menu. Choosing an item calls its owner.</summary>
	public sealed class Menu : Java.Lang.Object, IMenu
	{
		readonly List<MenuItem> items = new List<MenuItem>();
		readonly Func<IMenuItem, bool> onSelected;
		internal Action Closed;

		internal Menu(Context context, Func<IMenuItem, bool> onSelected)
		{
			Context = context;
			this.onSelected = onSelected;
		}

		internal Context Context { get; }
		internal Func<IMenuItem, bool> OnSelected => onSelected;

		internal void Add(MenuItem item) { items.Add(item); }

		public IMenuItem FindItem(int id)
		{
			foreach (var item in items)
			{
				if (item.ItemId == id)
					return item;
				var sub = item.SubMenu?.FindItem(id);
				if (sub != null)
					return sub;
			}
			return null;
		}

		public void RemoveItem(int id) { items.RemoveAll(i => i.ItemId == id); }
		public int Size() { return items.Count; }
		public IMenuItem GetItem(int index) { return items[index]; }

		public bool PerformIdentifierAction(int id, int flags)
		{
			var item = FindItem(id);
			if (item == null || !item.IsEnabled)
				return false;
			// An item with a submenu returns true without calling the menu's owner. Android first
			// dispatches the selection to the owner and then opens the submenu.
			if (item.HasSubMenu)
				return true;
			bool handled = onSelected != null && onSelected(item);
			Closed?.Invoke();
			return handled;
		}
	}

	sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; set; }
		public string Title { get; set; }
		public int IconResource { get; set; }
		public bool IsVisible { get; set; } = true;
		public bool IsEnabled { get; set; } = true;
		public View ActionView { get; set; }
		public IMenu SubMenu { get; set; }
		public bool HasSubMenu => SubMenu != null;
		public ShowAsAction ShowAsAction { get; set; }
		public void SetShowAsAction(ShowAsAction actionEnum) { ShowAsAction = actionEnum; }
	}

	public class MenuInflater : Java.Lang.Object
	{
		readonly Context context;

		public MenuInflater(Context context) { this.context = context; }

		public virtual void Inflate(int menuRes, IMenu menu)
		{
			var resources = context.Resources;
			Fill(resources.GetXml(menuRes, "Menu", "menu"), (Menu)menu, resources);
		}

		void Fill(XElement xml, Menu menu, Resources resources)
		{
			foreach (var e in xml.Elements())
			{
				if (e.Name.LocalName == "group")
				{
					// A group's own attributes, such as enabled, visible or checkableBehavior, are
					// not applied to its items here, unlike Android's menu inflater.
					Fill(e, menu, resources);
					continue;
				}
				if (e.Name.LocalName != "item")
					continue;
				var a = new XmlAttributeSet(e, resources);
				var item = new MenuItem
				{
					ItemId = a.GetResource("id"),
					Title = a.GetText("title"),
					IconResource = a.GetResource("icon"),
					IsVisible = a.Get("visible") != "false",
					IsEnabled = a.Get("enabled") != "false",
				};
				foreach (var part in (a.Get("showAsAction") ?? "").Split('|'))
					switch (part.Trim())
					{
						case "ifRoom": item.ShowAsAction |= ShowAsAction.IfRoom; break;
						case "always": item.ShowAsAction |= ShowAsAction.Always; break;
						case "withText": item.ShowAsAction |= ShowAsAction.WithText; break;
						case "collapseActionView": item.ShowAsAction |= ShowAsAction.CollapseActionView; break;
					}
				if (a.Get("actionViewClass") is string viewClass)
				{
					var type = LayoutInflater.FindViewType(viewClass) ?? throw new InflateException("Menu action view class " + viewClass + " not found");
					item.ActionView = (View)Activator.CreateInstance(type, context);
				}
				else if (a.GetResource("actionLayout") is int layout && layout != 0)
					item.ActionView = new LayoutInflater(context).Inflate(layout, null);
				var sub = e.Elements().FirstOrDefault(c => c.Name.LocalName == "menu");
				if (sub != null)
				{
					var subMenu = new Menu(context, menu.OnSelected);
					subMenu.Closed = () => menu.Closed?.Invoke();
					Fill(sub, subMenu, resources);
					item.SubMenu = subMenu;
				}
				menu.Add(item);
			}
		}
	}

	public class ActionMode : Java.Lang.Object
	{
		readonly Activity activity;
		readonly ICallback callback;
		bool finished;

		internal ActionMode(Activity activity, ICallback callback)
		{
			this.activity = activity;
			this.callback = callback;
			Menu = new Menu(activity, item => callback.OnActionItemClicked(this, item));
		}

		public IMenu Menu { get; }
		public string Title { get; set; }

		public virtual void Finish()
		{
			if (finished)
				return;
			finished = true;
			callback.OnDestroyActionMode(this);
			if (activity.CurrentActionMode == this)
				activity.CurrentActionMode = null;
		}

		public interface ICallback
		{
			bool OnActionItemClicked(ActionMode mode, IMenuItem item);
			bool OnCreateActionMode(ActionMode mode, IMenu menu);
			void OnDestroyActionMode(ActionMode mode);
			bool OnPrepareActionMode(ActionMode mode, IMenu menu);
		}
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		PointerDown = 5,
		PointerUp = 6,
		Mask = 255,
		PointerIndexMask = 65280,
		PointerIndexShift = 8,
	}

	/// <summary>A touch event; positions are screen pixels (RawX/RawY) and view pixels (X/Y).</summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		float[] xs, ys;
		float offsetX, offsetY;

		MotionEvent() { }

		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public MotionEventActions ActionMasked { get; private set; }
		public int ActionIndex { get; private set; }
		public MotionEventActions Action => (MotionEventActions)((int)ActionMasked | (ActionIndex << 8));
		public int PointerCount => xs.Length;
		public float GetX(int pointerIndex) { return xs[pointerIndex] - offsetX; }
		public float GetY(int pointerIndex) { return ys[pointerIndex] - offsetY; }
		public float X => GetX(0);
		public float Y => GetY(0);
		public float RawX => xs[0];
		public float RawY => ys[0];

		public static MotionEvent Obtain(long downTime, long eventTime, [GeneratedEnum] MotionEventActions action, float x, float y, int metaState)
		{
			// The meta state is ignored, because this stub's events carry no modifier-key state.
			return Obtain(downTime, eventTime, action, 0, new[] { x }, new[] { y });
		}

		/// <summary>A multi-touch event: the pointers' screen positions, and which one went down or up.</summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, int actionIndex, float[] xs, float[] ys)
		{
			if (xs.Length == 0 || xs.Length != ys.Length)
				throw new ArgumentException("pointer coordinates");
			return new MotionEvent
			{
				DownTime = downTime,
				EventTime = eventTime,
				ActionMasked = action,
				ActionIndex = actionIndex,
				xs = (float[])xs.Clone(),
				ys = (float[])ys.Clone(),
			};
		}

		internal MotionEvent InView(int left, int top)
		{
			var copy = (MotionEvent)MemberwiseClone();
			copy.offsetX = left;
			copy.offsetY = top;
			return copy;
		}

		internal void Focus(int skipIndex, out float x, out float y, out float span)
		{
			float sx = 0, sy = 0;
			int n = 0;
			for (int i = 0; i < xs.Length; i++)
				if (i != skipIndex) { sx += GetX(i); sy += GetY(i); n++; }
			x = n > 0 ? sx / n : 0;
			y = n > 0 ? sy / n : 0;
			float dx = 0, dy = 0;
			for (int i = 0; i < xs.Length; i++)
				if (i != skipIndex) { dx += Math.Abs(GetX(i) - x); dy += Math.Abs(GetY(i) - y); }
			span = n > 0 ? (float)Math.Sqrt(Math.Pow(dx / n * 2, 2) + Math.Pow(dy / n * 2, 2)) : 0;
		}
	}

	/// <summary>Detects pinches from two-finger touch events, like the platform's detector.</summary>
	public class ScaleGestureDetector : Java.Lang.Object
	{
		readonly IOnScaleGestureListener listener;
		float previousSpan, currentSpan;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { this.listener = listener; }

		public virtual bool IsInProgress { get; private set; }
		public virtual float ScaleFactor => previousSpan > 0 ? currentSpan / previousSpan : 1f;
		public virtual float FocusX { get; private set; }
		public virtual float FocusY { get; private set; }

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			var action = e.ActionMasked;
			int skip = action == MotionEventActions.PointerUp ? e.ActionIndex : -1;
			int pointers = e.PointerCount - (skip >= 0 ? 1 : 0);
			bool ending = action == MotionEventActions.Up || action == MotionEventActions.Cancel;
			bool configChange = action == MotionEventActions.PointerDown || action == MotionEventActions.PointerUp;
			if (IsInProgress && (ending || configChange))
			{
				listener.OnScaleEnd(this);
				IsInProgress = false;
			}
			if (ending)
				return true;
			e.Focus(skip, out float fx, out float fy, out float span);
			FocusX = fx;
			FocusY = fy;
			if (!IsInProgress && pointers >= 2 && span > 0)
			{
				previousSpan = currentSpan = span;
				IsInProgress = listener.OnScaleBegin(this);
			}
			else if (IsInProgress && action == MotionEventActions.Move)
			{
				currentSpan = span;
				if (listener.OnScale(this))
					previousSpan = currentSpan;
			}
			return true;
		}

		public interface IOnScaleGestureListener
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}
	}

	/// <summary>Detects taps, long presses, scrolls and flings from touch events, like the platform's
	/// detector (show press after 100 ms, long press after 500 ms, touch slop 8 dp).</summary>
	public class GestureDetector : Java.Lang.Object
	{
		const int TapTimeout = 100, LongPressTimeout = 500;
		readonly IOnGestureListener listener;
		readonly Handler handler = new Handler(Looper.MainLooper);
		readonly float touchSlop, minFlingVelocity;
		MotionEvent down;
		float lastX, lastY;
		bool stillTap, inLongPress;
		Action showPress, longPress;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
			float density = context.Resources.DisplayMetrics.Density;
			touchSlop = 8 * density;
			minFlingVelocity = 50 * density;
		}

		void CancelTimers()
		{
			if (showPress != null) handler.RemoveCallbacks(showPress);
			if (longPress != null) handler.RemoveCallbacks(longPress);
			showPress = longPress = null;
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			var action = e.ActionMasked;
			int skip = action == MotionEventActions.PointerUp ? e.ActionIndex : -1;
			e.Focus(skip, out float x, out float y, out _);
			switch (action)
			{
				case MotionEventActions.Down:
					CancelTimers();
					down = e;
					lastX = x;
					lastY = y;
					stillTap = true;
					inLongPress = false;
					var pressed = e;
					showPress = () => listener.OnShowPress(pressed);
					longPress = () => { inLongPress = true; stillTap = false; listener.OnLongPress(pressed); };
					handler.PostDelayed(showPress, TapTimeout);
					handler.PostDelayed(longPress, LongPressTimeout);
					return listener.OnDown(e);
				case MotionEventActions.PointerDown:
				case MotionEventActions.PointerUp:
					lastX = x;
					lastY = y;
					stillTap = false;
					CancelTimers();
					return false;
				case MotionEventActions.Move:
					if (inLongPress || down == null)
						return false;
					float scrollX = lastX - x, scrollY = lastY - y;
					if (stillTap)
					{
						float dx = x - down.X, dy = y - down.Y;
						if (dx * dx + dy * dy <= touchSlop * touchSlop)
							return false;
						stillTap = false;
						CancelTimers();
					}
					if (Math.Abs(scrollX) < 1 && Math.Abs(scrollY) < 1)
						return false;
					lastX = x;
					lastY = y;
					return listener.OnScroll(down, e, scrollX, scrollY);
				case MotionEventActions.Up:
					CancelTimers();
					if (down == null || inLongPress)
						return false;
					bool handled;
					if (stillTap)
						handled = listener.OnSingleTapUp(e);
					else
					{
						// Velocity here is the average over the whole gesture from down to up, in
						// pixels per second. For example, 300 px in 250 ms gives 1200 px/s.
						// Android's detector instead takes velocity from a VelocityTracker over
						// the recent movement and caps it at a maximum fling velocity.
						float seconds = Math.Max(1, e.EventTime - down.EventTime) / 1000f;
						float vx = (e.X - down.X) / seconds, vy = (e.Y - down.Y) / seconds;
						handled = (Math.Abs(vx) > minFlingVelocity || Math.Abs(vy) > minFlingVelocity) && listener.OnFling(down, e, vx, vy);
					}
					down = null;
					return handled;
				case MotionEventActions.Cancel:
					CancelTimers();
					down = null;
					return false;
			}
			return false;
		}

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}
	}

	public interface ISurfaceHolder
	{
		void AddCallback(ISurfaceHolderCallback callback);
		Canvas LockCanvas();
		void UnlockCanvasAndPost(Canvas canvas);
		Rect SurfaceFrame { get; }
	}

	public interface ISurfaceHolderCallback
	{
		void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height);
		void SurfaceCreated(ISurfaceHolder holder);
		void SurfaceDestroyed(ISurfaceHolder holder);
	}

	public interface ISurfaceHolderCallback2 : ISurfaceHolderCallback
	{
		void SurfaceRedrawNeeded(ISurfaceHolder holder);
	}

	/// <summary>
	/// A view with its own drawing surface. The surface exists while the view is shown in a visible
	/// activity; its canvases record what is drawn, and the last posted one is kept as <see cref="LastFrame"/>.
	/// </summary>
	public class SurfaceView : View
	{
		sealed class Holder_ : ISurfaceHolder
		{
			readonly SurfaceView view;
			public readonly List<ISurfaceHolderCallback> Callbacks = new List<ISurfaceHolderCallback>();

			public Holder_(SurfaceView view) { this.view = view; }

			public void AddCallback(ISurfaceHolderCallback callback)
			{
				lock (Callbacks)
					if (!Callbacks.Contains(callback))
						Callbacks.Add(callback);
			}

			public Canvas LockCanvas()
			{
				lock (view.surfaceLock)
				{
					if (!view.hasSurface)
						return null;
					return new Canvas(view.surfaceWidth, view.surfaceHeight);
				}
			}

			public void UnlockCanvasAndPost(Canvas canvas)
			{
				lock (view.surfaceLock)
				{
					// Any canvas is accepted, even one that LockCanvas did not return. Android
					// throws IllegalArgumentException for a canvas that was not locked from this
					// surface.
					view.LastFrame = canvas;
					view.FramesPosted++;
				}
			}

			public Rect SurfaceFrame
			{
				get { lock (view.surfaceLock) return new Rect(0, 0, view.surfaceWidth, view.surfaceHeight); }
			}
		}

		readonly Holder_ holder;
		readonly object surfaceLock = new object();
		bool hasSurface;
		int surfaceWidth, surfaceHeight;

		public SurfaceView(Context context) : base(context) { holder = new Holder_(this); }
		public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { holder = new Holder_(this); }
		public SurfaceView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { holder = new Holder_(this); }

		public virtual ISurfaceHolder Holder => holder;
		public bool ZOrderOnTop { get; private set; }
		public virtual void SetZOrderOnTop(bool onTop) { ZOrderOnTop = onTop; }

		/// <summary>The last canvas posted to the surface (what the screen shows), or null.</summary>
		public Canvas LastFrame { get; private set; }
		public int FramesPosted { get; private set; }

		List<ISurfaceHolderCallback> Callbacks()
		{
			lock (holder.Callbacks) return holder.Callbacks.ToList();
		}

		internal override void UpdateSurfaces(bool shown)
		{
			shown = shown && IsShown && Width > 0 && Height > 0;
			if (shown && !hasSurface)
			{
				lock (surfaceLock)
				{
					hasSurface = true;
					surfaceWidth = Width;
					surfaceHeight = Height;
				}
				foreach (var cb in Callbacks())
					cb.SurfaceCreated(holder);
				foreach (var cb in Callbacks())
					cb.SurfaceChanged(holder, Format.Rgb565, surfaceWidth, surfaceHeight);
				foreach (var cb in Callbacks().OfType<ISurfaceHolderCallback2>())
					cb.SurfaceRedrawNeeded(holder);
			}
			else if (shown && (surfaceWidth != Width || surfaceHeight != Height))
			{
				lock (surfaceLock)
				{
					surfaceWidth = Width;
					surfaceHeight = Height;
				}
				foreach (var cb in Callbacks())
					cb.SurfaceChanged(holder, Format.Rgb565, surfaceWidth, surfaceHeight);
			}
			else if (!shown && hasSurface)
				DestroySurface();
		}

		void DestroySurface()
		{
			foreach (var cb in Callbacks())
				cb.SurfaceDestroyed(holder);
			lock (surfaceLock)
				hasSurface = false;
		}

		internal override void OnDetachedFromWindow()
		{
			if (hasSurface)
				DestroySurface();
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
	}

	[Flags]
	public enum HideSoftInputFlags { }

	/// <summary>The soft keyboard: shown while the user types into a field, hidden on request.</summary>
	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager() { }

		public bool IsSoftInputShown { get; set; }

		public bool HideSoftInputFromWindow(IBinder windowToken, [GeneratedEnum] HideSoftInputFlags flags)
		{
			// Only checks that some token was given. Android returns false unless the token
			// belongs to the window of the view the keyboard is serving.
			if (windowToken == null || !IsSoftInputShown)
				return false;
			IsSoftInputShown = false;
			return true;
		}
	}
}
