// Stands in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Preferences of
// Mono.Android: Context (resources, files folder, system services, starting activities, binding
// services), Intent, SharedPreferences kept in the platform's XML file format, and Resources reading the
// app's own Resources/ folder through the constants of the app's Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string InputMethodService = "input_method";
		public const string SearchService = "search";
		public const string NotificationService = "notification";

		public virtual Android.Content.Res.Resources Resources => Application.Current.Resources;
		public virtual Context ApplicationContext => Application.Current;
		public virtual string PackageName => Application.AppPackageName;
		public virtual Android.Content.PM.PackageManager PackageManager => Application.Current.PackageManagerInstance;
		public virtual ContentResolver ContentResolver => Application.Current.Resolver;

		public virtual Java.IO.File FilesDir
		{
			get
			{
				string dir = Path.Combine(Application.DataDirectory, "files");
				Directory.CreateDirectory(dir);
				return new Java.IO.File(dir);
			}
		}

		/// <summary>
		/// Only these four names give a service in this stub; every other name, such as a clipboard
		/// or connectivity service, gives null, unlike Android, which returns a manager for each
		/// system service it defines.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService:
					return new Android.Views.LayoutInflater(this);
				case InputMethodService:
					return Application.Current.InputMethods;
				case SearchService:
					return Application.Current.SearchManagerInstance;
				case NotificationService:
					return Application.Current.Notifications;
			}
			return null;
		}

		public virtual void StartActivity(Intent intent)
		{
			Application.Current.StartActivity(this, intent, -1);
		}

		public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
		{
			return Application.Current.BindService(service, conn, flags);
		}

		public virtual void UnbindService(IServiceConnection conn)
		{
			Application.Current.UnbindService(conn);
		}
	}

	/// <summary>
	/// In this stub it has no base context: Android's ContextWrapper passes each call on to the
	/// context it wraps, while here every member falls through to Context and so reaches
	/// Application.Current.
	/// </summary>
	public class ContextWrapper : Context { }

	[Flags]
	public enum Bind
	{
		AutoCreate = 1,
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public ComponentName(Context context, Type type) : this(context.PackageName, type.FullName)
		{
			Type = type;
		}

		public string PackageName { get; }
		public string ClassName { get; }
		/// <summary>The .NET class the component stands for (null for another app's component).</summary>
		public Type Type { get; }

		public override string ToString() { return PackageName + "/" + ClassName; }
	}

	public interface IServiceConnection
	{
		void OnServiceConnected(ComponentName name, IBinder service);
		void OnServiceDisconnected(ComponentName name);
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSearch = "android.intent.action.SEARCH";

		Bundle extras;

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }

		public virtual string Action { get; set; }
		public virtual Android.Net.Uri Data { get; set; }
		public virtual string Type { get; set; }
		public virtual string Package { get; set; }
		public virtual ComponentName Component { get; set; }

		/// <summary>A copy of the extras, or null when there are none (as on the platform).</summary>
		public virtual Bundle Extras => extras == null ? null : new Bundle(extras);

		Bundle Put() { return extras ?? (extras = new Bundle()); }

		public virtual Intent SetClass(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext, type);
			return this;
		}

		public virtual Intent SetPackage(string packageName) { Package = packageName; return this; }

		public virtual Intent SetDataAndType(Android.Net.Uri data, string type)
		{
			Data = data;
			Type = type;
			return this;
		}

		public virtual Intent PutExtra(string name, bool value) { Put().PutBoolean(name, value); return this; }
		public virtual Intent PutExtra(string name, int value) { Put().PutInt(name, value); return this; }
		public virtual Intent PutExtra(string name, double value) { Put().PutDouble(name, value); return this; }
		public virtual Intent PutExtra(string name, string value) { Put().PutString(name, value); return this; }

		public virtual string GetStringExtra(string name) { return extras?.GetString(name); }
		public virtual bool GetBooleanExtra(string name, bool defaultValue) { return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue); }

		public override string ToString()
		{
			var sb = new StringBuilder("Intent {");
			if (Action != null) sb.Append(" act=").Append(Action);
			if (Data != null) sb.Append(" dat=").Append(Data);
			if (Type != null) sb.Append(" typ=").Append(Type);
			if (Package != null) sb.Append(" pkg=").Append(Package);
			if (Component != null) sb.Append(" cmp=").Append(Component);
			if (extras != null) sb.Append(" (has extras)");
			return sb.Append(" }").ToString();
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		bool Commit();
	}

	/// <summary>Shared preferences kept in a file in the platform's format (&lt;map&gt; of typed entries).</summary>
	sealed class SharedPreferencesFile : ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferencesFile> open = new Dictionary<string, SharedPreferencesFile>();

		readonly string path;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Only string, boolean and int entries are read, unlike Android, which also loads long,
		/// float and string-set entries; the others are dropped, so the next Commit writes the file
		/// without them.
		/// </summary>
		SharedPreferencesFile(string path)
		{
			this.path = path;
			if (!File.Exists(path))
				return;
			foreach (var e in XDocument.Load(path).Root.Elements())
			{
				string key = (string)e.Attribute("name");
				if (key == null)
					continue;
				switch (e.Name.LocalName)
				{
					case "string": values[key] = e.Value; break;
					case "boolean": values[key] = (string)e.Attribute("value") == "true"; break;
					case "int": values[key] = int.Parse((string)e.Attribute("value"), CultureInfo.InvariantCulture); break;
				}
			}
		}

		internal static SharedPreferencesFile Get(string path)
		{
			lock (open)
			{
				if (!open.TryGetValue(path, out var prefs))
					open[path] = prefs = new SharedPreferencesFile(path);
				return prefs;
			}
		}

		public string GetString(string key, string defValue)
		{
			lock (values)
				return values.TryGetValue(key, out var v) && v is string s ? s : defValue;
		}

		public bool GetBoolean(string key, bool defValue)
		{
			lock (values)
				return values.TryGetValue(key, out var v) && v is bool b ? b : defValue;
		}

		public ISharedPreferencesEditor Edit() { return new Editor(this); }

		bool Write(Dictionary<string, object> changes, HashSet<string> removed)
		{
			lock (values)
			{
				foreach (var key in removed)
					values.Remove(key);
				foreach (var kv in changes)
					values[kv.Key] = kv.Value;
				var map = new XElement("map");
				foreach (var kv in values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
				{
					if (kv.Value is string s)
						map.Add(new XElement("string", new XAttribute("name", kv.Key), s));
					else if (kv.Value is bool b)
						map.Add(new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")));
					else
						map.Add(new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
				}
				// A failed write throws out of Commit here instead of making it return false, as
				// Android's commit does.
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, "<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n" + map + "\n");
				return true;
			}
		}

		sealed class Editor : ISharedPreferencesEditor
		{
			readonly SharedPreferencesFile prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			readonly HashSet<string> removed = new HashSet<string>();

			public Editor(SharedPreferencesFile prefs) { this.prefs = prefs; }

			public ISharedPreferencesEditor PutString(string key, string value)
			{
				if (value == null)
					return Remove(key);
				changes[key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }

			ISharedPreferencesEditor Remove(string key)
			{
				changes.Remove(key);
				removed.Add(key);
				return this;
			}

			/// <summary>
			/// The editor keeps its changes after committing, unlike Android, which clears them; a
			/// second Commit of the same editor applies the earlier puts again and can overwrite
			/// values stored since.
			/// </summary>
			public bool Commit() { return prefs.Write(changes, removed); }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }

		public string[] Authorities { get; }
		public bool Exported { get; set; }
	}

	public sealed class ContentValues : Java.Lang.Object { }

	/// <summary>A provider of content by "content://authority/..." URIs, created when the app starts.</summary>
	public abstract class ContentProvider : Java.Lang.Object
	{
		public Context Context { get; internal set; }

		public abstract bool OnCreate();
		public abstract string GetType(Android.Net.Uri uri);
		public abstract Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
		public abstract Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values);
		public abstract int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);
		public abstract int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs);

		public virtual ParcelFileDescriptor OpenFile(Android.Net.Uri uri, string mode)
		{
			throw new Java.IO.FileNotFoundException("No files supported by provider at " + uri);
		}
	}

	/// <summary>Reaches the content providers by the authority of a content URI (what another app would use
	/// to open a file the app hands out).</summary>
	public sealed class ContentResolver : Java.Lang.Object
	{
		readonly Dictionary<string, ContentProvider> providers = new Dictionary<string, ContentProvider>();

		internal ContentResolver() { }

		internal void Add(string authority, ContentProvider provider) { providers[authority] = provider; }

		ContentProvider Find(Android.Net.Uri uri)
		{
			return uri.Authority != null && providers.TryGetValue(uri.Authority, out var p) ? p
				: throw new Java.IO.FileNotFoundException("No content provider: " + uri);
		}

		/// <summary>
		/// An authority with no registered provider throws FileNotFoundException here, unlike
		/// Android's getType, which returns null.
		/// </summary>
		public string GetType(Android.Net.Uri uri) { return Find(uri).GetType(uri); }

		public Stream OpenInputStream(Android.Net.Uri uri)
		{
			return Find(uri).OpenFile(uri, "r").Stream;
		}
	}

	public interface IDialogInterface
	{
		void Dismiss();
	}

	public interface IDialogInterfaceOnClickListener
	{
		void OnClick(IDialogInterface dialog, int which);
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}

	[Flags]
	public enum PackageInfoFlags { }

	public class ResolveInfo : Java.Lang.Object
	{
		internal ResolveInfo(ComponentName component) { Component = component; }

		/// <summary>The activity that would handle the intent (another app's for an outside viewer).</summary>
		public ComponentName Component { get; }
	}

	public abstract class PackageManager : Java.Lang.Object
	{
		public abstract IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags);
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// The app's resource ids and values: ids come from the app's Resource class (nested classes of const
	/// ints), values and files from the resources folder (values/*.xml, layout/, menu/, drawable/, xml/ ...).
	/// </summary>
	sealed class ResourceTable
	{
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		static readonly Dictionary<string, string> KindOfPrefix = new Dictionary<string, string>
		{
			{ "string", "String" }, { "id", "Id" }, { "drawable", "Drawable" }, { "color", "Color" },
			{ "layout", "Layout" }, { "menu", "Menu" }, { "xml", "Xml" }, { "dimen", "Dimension" },
			{ "integer", "Integer" }, { "mipmap", "Mipmap" }, { "style", "Style" }, { "bool", "Boolean" },
			{ "array", "Array" }, { "anim", "Animation" }, { "raw", "Raw" }, { "attr", "Attribute" },
		};

		readonly Dictionary<int, (string Kind, string Name)> byId = new Dictionary<int, (string, string)>();
		readonly Dictionary<(string Kind, string Name), int> byName = new Dictionary<(string, string), int>();
		readonly Dictionary<(string Kind, string Name), string> values = new Dictionary<(string, string), string>();
		readonly Dictionary<(string, string, string), string> files = new Dictionary<(string, string, string), string>();
		int nextId = 0x7f3f0000;

		public string Directory { get; }

		public ResourceTable(Type resourceClass, string directory)
		{
			Directory = directory;
			AddConstants(typeof(Android.Resource), true);
			if (resourceClass != null)
				AddConstants(resourceClass, false);
			if (directory == null || !System.IO.Directory.Exists(directory))
				return;
			foreach (var valuesDir in System.IO.Directory.GetDirectories(directory, "values"))
				foreach (var file in System.IO.Directory.GetFiles(valuesDir, "*.xml"))
					ReadValues(XDocument.Load(file).Root);
		}

		/// <summary>The app's Resource class: the type named "Resource" with nested classes.</summary>
		public static Type FindResourceClass(Assembly app)
		{
			if (app == null)
				return null;
			Type[] types;
			try { types = app.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
			return types.FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedTypes().Length > 0);
		}

		void AddConstants(Type resourceClass, bool platform)
		{
			foreach (var nested in resourceClass.GetNestedTypes())
				foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (f.FieldType != typeof(int) || !f.IsLiteral)
						continue;
					int id = (int)f.GetRawConstantValue();
					string name = (platform ? "android:" : "") + f.Name;
					byId[id] = (nested.Name, name);
					byName[(nested.Name, name)] = id;
				}
		}

		void ReadValues(XElement root)
		{
			foreach (var e in root.Elements())
			{
				string name = (string)e.Attribute("name");
				if (name == null)
					continue;
				string tag = e.Name.LocalName;
				if (tag == "item")
					tag = (string)e.Attribute("type") ?? "";
				if (KindOfPrefix.TryGetValue(tag, out var kind))
					values[(kind, name)] = tag == "string" ? UnescapeString(e) : e.Value.Trim();
			}
		}

		static string UnescapeString(XElement e)
		{
			string raw = string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : n.ToString()));
			var sb = new StringBuilder();
			bool quoted = false, space = false;
			for (int i = 0; i < raw.Length; i++)
			{
				char c = raw[i];
				if (c == '"') { quoted = !quoted; continue; }
				if (c == '\\' && i + 1 < raw.Length)
				{
					char n = raw[++i];
					if (n == 'n') sb.Append('\n');
					else if (n == 't') sb.Append('\t');
					else if (n == 'u' && i + 4 < raw.Length) { sb.Append((char)Convert.ToInt32(raw.Substring(i + 1, 4), 16)); i += 4; }
					else sb.Append(n);
					space = false;
					continue;
				}
				if (!quoted && char.IsWhiteSpace(c))
				{
					if (!space && sb.Length > 0) sb.Append(' ');
					space = true;
					continue;
				}
				space = false;
				sb.Append(c);
			}
			return quoted ? sb.ToString() : sb.ToString().TrimEnd();
		}

		public bool TryGetName(int id, out string kind, out string name)
		{
			if (byId.TryGetValue(id, out var entry))
			{
				kind = entry.Kind;
				name = entry.Name;
				return true;
			}
			kind = name = null;
			return false;
		}

		public string GetValue(string kind, string name)
		{
			return values.TryGetValue((kind, name), out var v) ? v : null;
		}

		/// <summary>
		/// The id of a reference such as "@string/x", "@+id/y", "@android:id/text1"; new ids named by
		/// "@+id/" that the Resource class lacks get a fresh number, as the resource compiler would.
		/// </summary>
		public int ResolveReference(string reference)
		{
			if (reference == null || reference.Length < 2 || reference[0] != '@')
				return 0;
			bool create = reference.StartsWith("@+");
			string body = reference.Substring(create ? 2 : 1);
			bool platform = body.StartsWith("android:");
			if (platform)
				body = body.Substring(8);
			int slash = body.IndexOf('/');
			if (slash < 0 || !KindOfPrefix.TryGetValue(body.Substring(0, slash), out var kind))
				return 0;
			string name = (platform ? "android:" : "") + body.Substring(slash + 1);
			if (byName.TryGetValue((kind, name), out int id))
				return id;
			// Resource class fields are C# identifiers: dots in a resource name become underscores.
			if (byName.TryGetValue((kind, name.Replace('.', '_')), out id))
				return id;
			if (kind != "Id")
				return 0;
			// Ids missing from the Resource class are numbered while the app runs, counting up
			// from nextId in the order references are first resolved, while Android's resource
			// compiler assigns them when the app is built.
			id = nextId++;
			byId[id] = (kind, name);
			byName[(kind, name)] = id;
			return id;
		}

		/// <summary>Resolves "@string/x" to its text; other text is returned as written.</summary>
		public string ResolveText(string text)
		{
			if (text == null || !text.StartsWith("@string/"))
				return text;
			return GetValue("String", text.Substring(8)) ?? text;
		}

		/// <summary>
		/// Finds the file of a resource in folder "kind" or a qualified variant ("layout-land"), trying the
		/// name as written and then ignoring case; orientation "land" or "port" prefers that variant.
		/// </summary>
		public string FindFile(string folder, string name, string orientation, params string[] extensions)
		{
			if (Directory == null || !System.IO.Directory.Exists(Directory))
				return null;
			var key = (folder, name, orientation);
			lock (files)
			{
				if (files.TryGetValue(key, out var cached))
					return cached;
				// Orientation is the only qualifier weighed here, unlike Android, which matches
				// density, locale, API level and other qualifiers against the device
				// configuration. Any remaining ties between variants fall to the order of the
				// directory listing.
				var dirs = System.IO.Directory.GetDirectories(Directory)
					.Where(d => { string n = Path.GetFileName(d); return n == folder || n.StartsWith(folder + "-"); })
					.OrderBy(d => Path.GetFileName(d).Contains("-" + orientation) ? 0 : Path.GetFileName(d) == folder ? 1 : 2)
					.Where(d => !Path.GetFileName(d).Contains(orientation == "land" ? "-port" : "-land"))
					.ToList();
				string found = null;
				foreach (var ignoreCase in new[] { false, true })
				{
					foreach (var dir in dirs)
					{
						foreach (var ext in extensions)
						{
							string wanted = name + ext;
							found = System.IO.Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), wanted,
								ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
							if (found != null) break;
						}
						if (found != null) break;
					}
					if (found != null) break;
				}
				files[key] = found;
				return found;
			}
		}
	}

	public class Resources : Java.Lang.Object
	{
		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		internal ResourceTable Table { get; }

		internal Resources(ResourceTable table) { Table = table; }

		internal string NameOf(int id, string expectedKind)
		{
			if (!Table.TryGetName(id, out var kind, out var name) || (expectedKind != null && kind != expectedKind))
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return name;
		}

		string ValueOf(int id, string kind)
		{
			string name = NameOf(id, kind);
			return Table.GetValue(kind, name) ?? throw new NotFoundException(kind + " resource " + name + " (#0x" + id.ToString("x") + ") has no value in the resources");
		}

		public virtual string GetString(int id)
		{
			return ValueOf(id, "String");
		}

		public virtual string GetText(int id)
		{
			return GetString(id);
		}

		public virtual Android.Graphics.Color GetColor(int id)
		{
			string value = ValueOf(id, "Color");
			while (value.StartsWith("@color/"))
				value = Table.GetValue("Color", value.Substring(7)) ?? throw new NotFoundException(value);
			return Android.Graphics.Color.ParseColor(value);
		}

		/// <summary>
		/// The drawable of a resource: a .9.png or &lt;nine-patch&gt; file gives a NinePatchDrawable, other
		/// images a BitmapDrawable, other XML drawables a plain Drawable. Images are not rendered here, so
		/// the app's resources need not hold image files: a drawable its Resource class declares without a
		/// file stands as a stretchable image (a nine-patch), which serves wherever the app draws it.
		/// </summary>
		public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			string name = NameOf(id, null);
			return Android.Graphics.Drawables.Drawable.FromFile(name, FindDrawableFile(name));
		}

		internal string FindDrawableFile(string name)
		{
			return Table.FindFile("drawable", name, null, ".9.png", ".png", ".jpg", ".gif", ".webp", ".xml")
				?? Table.FindFile("mipmap", name, null, ".png", ".webp", ".xml");
		}

		public virtual Android.Util.DisplayMetrics DisplayMetrics => Application.Current.Metrics;

		public string GetResourceEntryName(int id)
		{
			string name = NameOf(id, null);
			return name.StartsWith("android:") ? name.Substring(8) : name;
		}

		/// <summary>The XML file of a layout, menu or xml resource, chosen for the current orientation.</summary>
		internal XElement GetXml(int id, string kind, string folder)
		{
			string name = NameOf(id, kind);
			string file = Table.FindFile(folder, name, Application.Current.Orientation, ".xml")
				?? throw new NotFoundException(kind + " resource " + name + " has no file " + folder + "/" + name + ".xml in " + Table.Directory);
			return XDocument.Load(file).Root;
		}
	}
}

namespace Android.Preferences
{
	public class PreferenceManager : Java.Lang.Object
	{
		/// <summary>The app's default preferences, kept in shared_prefs/&lt;package&gt;_preferences.xml.</summary>
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			string path = Path.Combine(Application.DataDirectory, "shared_prefs", Application.AppPackageName + "_preferences.xml");
			return Android.Content.SharedPreferencesFile.Get(path);
		}
	}
}
