// Stands in for the Android device running the app: it starts the app's process on the Android stand-in
// (stubs/Android) the way the launcher does, pumps the UI thread's message queue, shows the screen as text
// and turns plain commands into the user's taps, typing, gestures, keys and turns of the device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using GallaZo;

namespace AndroidHost
{
	public sealed class Device
	{
		readonly Application app;
		int toastsSeen, intentsSeen;

		Device(Application app) { this.app = app; }

		/// <summary>
		/// Points the app's cloud client at <paramref name="server"/>, gives the app <paramref name="data"/>
		/// as its storage and launches the MainLauncher activity; returns once the first screen is up.
		/// </summary>
		public static Device Start(string server, string data)
		{
			AppCore.Instance.ZeusClient.ServerUrl = server.TrimEnd('/');
			Looper.PrepareMainLooper();
			var device = new Device(Application.Start(typeof(Evmeria.Android.MainActivity).Assembly, null, Path.GetFullPath(data)));
			device.Settle();
			return device;
		}

		/// <summary>Finishes the activities one by one from the top, as backing out of the app does (the
		/// last one unbinds the app's service), letting each wind down.</summary>
		public void Stop()
		{
			for (var top = app.TopActivity; top != null; top = app.TopActivity)
			{
				top.Finish();
				Settle();
				if (app.TopActivity == top)
					break;
			}
		}

		/// <summary>Runs the UI thread's messages until none came for <paramref name="quietMs"/> (at most <paramref name="maxMs"/>).</summary>
		public void Settle(int quietMs = 200, int maxMs = 5000)
		{
			var clock = Stopwatch.StartNew();
			long lastWork = 0;
			while (clock.ElapsedMilliseconds < maxMs)
			{
				if (Looper.MainLooper.RunPending(20) > 0)
					lastWork = clock.ElapsedMilliseconds;
				else if (clock.ElapsedMilliseconds - lastWork >= quietMs)
					break;
			}
		}

		/// <summary>Runs the UI thread for <paramref name="ms"/> milliseconds.</summary>
		public void Pump(int ms)
		{
			var clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < ms)
				Looper.MainLooper.RunPending((int)Math.Min(20, ms - clock.ElapsedMilliseconds));
		}

		/// <summary>Runs the UI thread until the screen shows <paramref name="text"/>; returns the screen.</summary>
		public string Until(string text, int timeoutMs = 15000)
		{
			return Run("screen", text, timeoutMs);
		}

		/// <summary>
		/// Does one command and returns the screen after it, or what went wrong; with <paramref name="until"/>,
		/// runs the UI thread until the screen shows that text (at most <paramref name="timeoutMs"/>).
		/// </summary>
		public string Run(string line, string until = null, int timeoutMs = 15000)
		{
			string error = null;
			try
			{
				error = Do(line.Trim());
				Settle();
				var clock = Stopwatch.StartNew();
				while (until != null && !Screen(false).Contains(until) && clock.ElapsedMilliseconds < timeoutMs)
					Looper.MainLooper.RunPending(50);
			}
			catch (Exception e)
			{
				error = "! " + e;
			}
			return (error == null ? "" : error + "\n") + Screen();
		}

		string Do(string line)
		{
			var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var top = app.TopActivity;
			switch (parts[0])
			{
				case "screen":
					return null;
				case "tap":
					return Find(arg) is View tapped ? (tapped.PerformClick() ? null : "! " + arg + " does nothing when tapped") : "! no view " + arg + " on screen";
				case "type":
				{
					var words = arg.Split(' ', 2);
					if (!(Find(words[0]) is TextView field))
						return "! no text field " + words[0];
					((InputMethodManager)top.GetSystemService(Context.InputMethodService)).IsSoftInputShown = true;
					// On a real device, typing reaches the field through the input method one key
					// or text commit at a time. Here the whole text replaces the field's contents
					// in one assignment.
					field.Text = words.Length > 1 ? words[1] : "";
					return null;
				}
				case "done":
					if (!(Find(arg) is TextView editor))
						return "! no text field " + arg;
					editor.OnEditorAction(ImeAction.Done);
					return null;
				case "row":
				case "longrow":
				{
					if (args.Length != 2 || !(Find(args[0]) is AbsListView list) || !int.TryParse(args[1], out int n) || n < 0 || n >= list.Count)
						return "! no such list row " + arg;
					if (n < list.FirstVisiblePosition || n > list.LastVisiblePosition)
					{
						list.SetSelection(n);
						Settle();
					}
					if (parts[0] == "longrow")
						list.PerformItemLongClick(n);
					else
						list.PerformItemClick(list.GetChildAt(n - list.FirstVisiblePosition), n, list.Count > n ? ItemId(list, n) : n);
					return null;
				}
				case "menu":
				{
					var menu = app.PopupMenu?.Menu ?? top?.CurrentActionMode?.Menu ?? top?.OptionsMenu;
					var item = menu == null ? null : Items(menu).FirstOrDefault(i => IdName(i.ItemId) == arg && i.IsVisible);
					if (item == null)
						return "! no menu item " + arg;
					menu.PerformIdentifierAction(item.ItemId, 0);
					return null;
				}
				case "dialog":
				{
					var dialog = app.Dialogs.LastOrDefault() as AlertDialog;
					var button = dialog?.GetButton((int)(arg == "yes" ? DialogButtonType.Positive : DialogButtonType.Negative));
					if (button == null)
						return "! no dialog button " + arg;
					button.PerformClick();
					return null;
				}
				case "tab":
					if (top == null || !int.TryParse(arg, out int tab) || tab < 0 || tab >= top.ActionBar.TabCount)
						return "! no tab " + arg;
					top.ActionBar.GetTabAt(tab).Select();
					return null;
				case "back":
					app.Back();
					return null;
				case "search":
				{
					var searchView = top?.OptionsMenu == null ? null : Items(top.OptionsMenu).Select(i => i.ActionView).OfType<SearchView>().FirstOrDefault(v => v.SearchableInfo != null);
					if (searchView != null)
						searchView.SetQuery(arg, true);
					else if (!app.Search(arg))
						return "! nothing to search on this screen";
					return null;
				}
				case "pinch":
					return Gesture(args, "pinch");
				case "drag":
					return Gesture(args, "drag");
				case "maptap":
					return Gesture(args, "maptap");
				case "rotate":
					app.Rotate();
					return null;
				case "wait":
					Pump(int.TryParse(arg, out int ms) ? ms : 1000);
					return null;
				default:
					return "! unknown command " + parts[0];
			}
		}

		static long ItemId(AbsListView list, int position)
		{
			return list is ListView lv && lv.Adapter != null ? lv.Adapter.GetItemId(position) : position;
		}

		// ---------------- gestures on the map ----------------

		/// <summary>Touches the map on screen: a two-finger pinch by a factor around a point, a one-finger
		/// drag from the middle, or a tap at a point (points in the map view's pixels).</summary>
		string Gesture(string[] args, string kind)
		{
			var numbers = args.Select(a => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
			if (numbers.Length != (kind == "pinch" ? 3 : 2) || numbers.Any(double.IsNaN))
				return "! " + kind + " needs " + (kind == "pinch" ? "FACTOR X Y" : kind == "drag" ? "DX DY" : "X Y");
			var map = Views(app.TopActivity?.Window).FirstOrDefault(v => v.IsShown && (v is SurfaceView || v is MapView));
			if (map == null)
				return "! no map on screen";
			int[] at = new int[2];
			map.GetLocationOnScreen(at);
			long t = SystemClock();
			var events = new List<MotionEvent>();
			if (kind == "maptap")
			{
				float x = at[0] + (float)numbers[0], y = at[1] + (float)numbers[1];
				events.Add(MotionEvent.Obtain(t, t, MotionEventActions.Down, x, y, 0));
				events.Add(MotionEvent.Obtain(t, t + 50, MotionEventActions.Up, x, y, 0));
			}
			else if (kind == "drag")
			{
				float x = at[0] + map.Width / 2f, y = at[1] + map.Height / 2f;
				events.Add(MotionEvent.Obtain(t, t, MotionEventActions.Down, x, y, 0));
				for (int i = 1; i <= 10; i++)
					events.Add(MotionEvent.Obtain(t, t + 100 * i, MotionEventActions.Move, x + (float)numbers[0] * i / 10, y + (float)numbers[1] * i / 10, 0));
				events.Add(MotionEvent.Obtain(t, t + 2000, MotionEventActions.Up, x + (float)numbers[0], y + (float)numbers[1], 0));
			}
			else
			{
				float x = at[0] + (float)numbers[1], y = at[1] + (float)numbers[2], start = 100, end = (float)(100 * numbers[0]);
				float[] Xs(float span) => new[] { x - span / 2, x + span / 2 };
				float[] Ys() => new[] { y, y };
				events.Add(MotionEvent.Obtain(t, t, MotionEventActions.Down, x - start / 2, y, 0));
				events.Add(MotionEvent.Obtain(t, t + 10, MotionEventActions.PointerDown, 1, Xs(start), Ys()));
				for (int i = 1; i <= 10; i++)
					events.Add(MotionEvent.Obtain(t, t + 10 + 50 * i, MotionEventActions.Move, 0, Xs(start + (end - start) * i / 10), Ys()));
				events.Add(MotionEvent.Obtain(t, t + 600, MotionEventActions.PointerUp, 1, Xs(end), Ys()));
				events.Add(MotionEvent.Obtain(t, t + 610, MotionEventActions.Up, x - end / 2, y, 0));
			}
			foreach (var e in events)
				map.DispatchTouchEvent(e);
			return null;
		}

		/// <summary>
		/// Event times come from the host's milliseconds since startup (Environment.TickCount64).
		/// Android stamps MotionEvent down and event times with SystemClock.uptimeMillis, which
		/// stops while the device is in deep sleep, so these values do not match what a real device
		/// would report.
		/// </summary>
		static long SystemClock() { return Environment.TickCount64; }

		// ---------------- finding views and menu items ----------------

		static IEnumerable<View> Views(View root)
		{
			if (root == null)
				yield break;
			yield return root;
			if (root is ViewGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					foreach (var v in Views(group.GetChildAt(i)))
						yield return v;
		}

		/// <summary>The shown view of the top activity with this id name, else one showing this text.</summary>
		View Find(string name)
		{
			var shown = Views(app.TopActivity?.Window).Where(v => v.IsShown).ToList();
			return shown.FirstOrDefault(v => IdName(v.Id) == name) ?? shown.FirstOrDefault(v => v is TextView tv && tv.Text == name);
		}

		static IEnumerable<IMenuItem> Items(IMenu menu)
		{
			for (int i = 0; i < menu.Size(); i++)
			{
				var item = menu.GetItem(i);
				yield return item;
				if (item.SubMenu != null)
					foreach (var sub in Items(item.SubMenu))
						yield return sub;
			}
		}

		string IdName(int id)
		{
			if (id == 0 || id == -1)
				return null;
			try { return app.Resources.GetResourceEntryName(id); }
			catch (Android.Content.Res.Resources.NotFoundException) { return "#" + id.ToString("x"); }
		}

		// ---------------- the screen as text ----------------

		/// <summary>The top activity as text: title, tabs, views, menus, dialogs, and the toasts and
		/// outside-app intents since the last call (when <paramref name="consume"/>).</summary>
		public string Screen(bool consume = true)
		{
			var sb = new StringBuilder();
			var top = app.TopActivity;
			if (top == null)
				return "(no activity: the app is closed)\n";
			sb.Append("== ").Append(top.GetType().Name).Append(": \"").Append(top.ActionBar?.Title).Append('"');
			if (app.Activities.Count > 1)
				sb.Append("   (over ").Append(string.Join(" > ", app.Activities.Take(app.Activities.Count - 1).Select(a => a.GetType().Name))).Append(')');
			sb.AppendLine();
			var bar = top.ActionBar;
			if (bar != null && bar.TabCount > 0)
				sb.Append("tabs: ").AppendLine(string.Join(" | ", Enumerable.Range(0, bar.TabCount).Select(i => bar.GetTabAt(i))
					.Select(t => t == bar.SelectedTab ? "[" + t.Text + "]" : t.Text)));
			if (top.OptionsMenu != null && top.OptionsMenu.Size() > 0)
				sb.Append("options menu: ").AppendLine(MenuText(top.OptionsMenu));
			if (top.CurrentActionMode != null)
				sb.Append("action mode \"").Append(top.CurrentActionMode.Title).Append("\": ").AppendLine(MenuText(top.CurrentActionMode.Menu));
			if (top.SearchRequested)
				sb.AppendLine("search box open");
			var fragments = top.FragmentManager.Fragments;
			RenderView(top.Window, 0, sb, fragments);
			if (app.PopupMenu != null)
				sb.Append("popup menu: ").AppendLine(MenuText(app.PopupMenu.Menu));
			foreach (var dialog in app.Dialogs)
			{
				sb.Append("dialog");
				if (dialog is AlertDialog alert)
				{
					sb.Append(" \"").Append(alert.Title).Append("\": ").Append(alert.Message);
					foreach (var (which, word) in new[] { (DialogButtonType.Positive, "yes"), (DialogButtonType.Negative, "no") })
						if (alert.GetButton((int)which) is Button b)
							sb.Append(" [").Append(word).Append(": ").Append(b.Text).Append(']');
				}
				sb.AppendLine();
			}
			var toasts = app.Toasts;
			for (int i = toastsSeen; i < toasts.Count; i++)
				sb.Append("toast: ").AppendLine(toasts[i].Text);
			var intents = app.OutsideIntents;
			for (int i = intentsSeen; i < intents.Count; i++)
				sb.Append("intent for another app: ").Append(intents[i].Action).Append(' ').Append(intents[i].Data)
					.Append(intents[i].Type == null ? "" : " (" + intents[i].Type + ")").AppendLine();
			if (consume)
			{
				toastsSeen = toasts.Count;
				intentsSeen = intents.Count;
			}
			return sb.ToString();
		}

		string MenuText(IMenu menu)
		{
			return string.Join(", ", Items(menu).Where(i => i.IsVisible).Select(i => IdName(i.ItemId) + " \"" + i.Title + "\"" +
				(i.ActionView is SearchView ? " (search box)" : "")));
		}

		void RenderView(View v, int depth, StringBuilder sb, IReadOnlyList<Fragment> fragments)
		{
			if (v == null)
				return;
			sb.Append(' ', depth * 2).Append(v.GetType().Name);
			var id = IdName(v.Id);
			if (id != null)
				sb.Append(" #").Append(id);
			var fragment = fragments.FirstOrDefault(f => f.View == v);
			if (fragment != null)
				sb.Append(" (fragment ").Append(fragment.GetType().Name).Append(')');
			if (v is TextView tv)
			{
				if (tv.Text.Length > 0)
					sb.Append(" \"").Append(tv.IsPassword ? new string('*', tv.Text.Length) : Escape(tv.Text)).Append('"');
				else if (tv.Hint != null)
					sb.Append(" hint \"").Append(tv.Hint).Append('"');
			}
			if (v is ImageView image && image.ImageResource != 0)
				sb.Append(" <").Append(IdName(image.ImageResource)).Append('>');
			if (v is ICheckable checkable && checkable.Checked)
				sb.Append(" [checked]");
			if (!v.Enabled)
				sb.Append(" (disabled)");
			if (v.Visibility != ViewStates.Visible)
			{
				sb.Append(" (").Append(v.Visibility.ToString().ToLowerInvariant()).AppendLine(")");
				return;
			}
			if (v is AbsListView list)
			{
				sb.Append(" rows ").Append(list.Count);
				if (list.Count > 0)
					sb.Append(", showing ").Append(list.FirstVisiblePosition).Append('-').Append(list.LastVisiblePosition);
				sb.AppendLine();
				for (int i = 0; i < list.ChildCount; i++)
				{
					int position = list.FirstVisiblePosition + i;
					sb.Append(' ', depth * 2 + 2).Append('[').Append(position).Append("] ");
					if (list.IsItemChecked(position))
						sb.Append("[checked] ");
					sb.AppendLine(RowText(list.GetChildAt(i)));
				}
				return;
			}
			if (v is SurfaceView surface)
			{
				var frame = surface.LastFrame;
				sb.AppendLine(frame == null ? " (no frame drawn)" : " frame " + frame.Width + "x" + frame.Height + ", " + frame.Operations.Count + " drawing calls:");
				if (frame != null)
					foreach (var op in frame.Operations.Where(o => o.StartsWith("text") || o.StartsWith("bitmap")).Take(60))
						sb.Append(' ', depth * 2 + 2).AppendLine(op);
				return;
			}
			if (v is MapView mapView)
			{
				var map = mapView.Map;
				var camera = map.CameraPosition;
				sb.Append(" map type ").Append(map.MapType).Append(", camera ")
					.Append(camera.Target.Latitude.ToString("0.######", CultureInfo.InvariantCulture)).Append(',')
					.Append(camera.Target.Longitude.ToString("0.######", CultureInfo.InvariantCulture)).Append(" zoom ")
					.Append(camera.Zoom.ToString("0.#", CultureInfo.InvariantCulture)).Append(", markers ").Append(map.Markers.Count).AppendLine();
				foreach (var marker in map.Markers.Where(m => m.IsVisible).Take(60))
					sb.Append(' ', depth * 2 + 2).Append("marker \"").Append(marker.Title).Append("\" ").Append(marker.Snippet)
						.AppendLine(marker.IsInfoWindowShown ? " (info window)" : "");
				return;
			}
			sb.AppendLine();
			if (v is ViewGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					RenderView(group.GetChildAt(i), depth + 1, sb, fragments);
		}

		/// <summary>A list row as one line: the texts and images it shows, in order.</summary>
		string RowText(View row)
		{
			var shown = new List<string>();
			foreach (var v in Views(row))
			{
				if (!Ancestry(v, row).All(a => a.Visibility == ViewStates.Visible))
					continue;
				if (v is TextView tv && tv.Text.Length > 0)
					shown.Add(Escape(tv.Text));
				else if (v is ImageView image && image.ImageResource != 0)
					shown.Add("<" + IdName(image.ImageResource) + ">");
			}
			return string.Join(" | ", shown);
		}

		static IEnumerable<View> Ancestry(View v, View root)
		{
			for (; v != null; v = v == root ? null : v.Parent)
				yield return v;
		}

		static string Escape(string text)
		{
			return text.Replace("\r", "").Replace("\n", "\\n");
		}
	}
}
