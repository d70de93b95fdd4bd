// Stands in for Android.Graphics, Android.Graphics.Drawables, Android.Util, Android.Net and the
// platform's R class (Android.Resource) of Mono.Android. There is no renderer: a Canvas records what is
// drawn on it, bitmaps know their size from the image file's header, and text is measured with a fixed
// advance per character.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Graphics
{
	public enum Format
	{
		Unknown = 0,
		Rgba8888 = 1,
		Rgb565 = 4,
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
	}

	public struct Color : IEquatable<Color>
	{
		public Color(int r, int g, int b) : this(r, g, b, 255) { }

		public Color(int r, int g, int b, int a)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = (byte)a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public static Color Black => new Color(0, 0, 0);
		public static Color White => new Color(255, 255, 255);
		public static Color Orange => new Color(255, 165, 0);
		public static Color LightGray => new Color(211, 211, 211);

		public int ToArgb() { return (A << 24) | (R << 16) | (G << 8) | B; }

		/// <summary>Parses #RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
		public static Color ParseColor(string colorString)
		{
			// Beyond what Android's parseColor accepts (#RRGGBB, #AARRGGBB and color names), this
			// stub also takes three- or four-digit forms and a missing '#'. It doubles each digit,
			// so "#F80" reads as "#FF8800". A color name is rejected with an ArgumentException.
			string hex = (colorString ?? "").Trim().TrimStart('#');
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			if (hex.Length == 6)
				hex = "FF" + hex;
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
				throw new ArgumentException("Unknown color " + colorString);
			return new Color((int)(argb >> 16) & 255, (int)(argb >> 8) & 255, (int)argb & 255, (int)(argb >> 24));
		}

		public bool Equals(Color other) { return ToArgb() == other.ToArgb(); }
		public override bool Equals(object obj) { return obj is Color c && Equals(c); }
		public override int GetHashCode() { return ToArgb(); }
		public override string ToString() { return "#" + ((uint)ToArgb()).ToString("X8"); }
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12;

		/// <summary>Text bounds with a fixed advance of 0.55 em per character, ascent 0.75 em and descent 0.25 em
		/// (no font renderer here).</summary>
		public void GetTextBounds(string text, int start, int end, Rect bounds)
		{
			int length = Math.Max(0, end - start);
			bounds.Left = 0;
			bounds.Right = length == 0 ? 0 : (int)Math.Ceiling(length * TextSize * 0.55f);
			bounds.Top = length == 0 ? 0 : -(int)Math.Ceiling(TextSize * 0.75f);
			bounds.Bottom = length == 0 ? 0 : (int)Math.Ceiling(TextSize * 0.25f);
		}
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface(string name) { Name = name; }

		public string Name { get; }
		public static Typeface Default { get; } = new Typeface("sans-serif");
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		internal Bitmap(string name, int width, int height)
		{
			Name = name;
			Width = width;
			Height = height;
		}

		public string Name { get; }
		public int Width { get; }
		public int Height { get; }
	}

	public class BitmapFactory : Java.Lang.Object
	{
		/// <summary>The bitmap of a drawable image resource, its size read from the PNG, GIF or JPEG file; null
		/// for an XML drawable that is not a bitmap, as on the platform. A drawable declared by the app's
		/// Resource class without an image file (images are not rendered here) is taken as a 32 dp icon.</summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
		{
			string name = res.NameOf(id, null);
			string file = res.FindDrawableFile(name);
			if (file == null)
			{
				int side = (int)(32 * res.DisplayMetrics.Density + 0.5f);
				return new Bitmap(name, side, side);
			}
			if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				var root = XDocument.Load(file).Root;
				int src = root.Name.LocalName == "bitmap" ? res.Table.ResolveReference(root.Attribute(Android.Content.Res.ResourceTable.AndroidNs + "src")?.Value) : 0;
				return src == 0 ? null : DecodeResource(res, src);
			}
			var size = ImageSize(file);
			if (size == null)
				return null;
			bool ninePatch = file.EndsWith(".9.png", StringComparison.OrdinalIgnoreCase);
			// The size is the image file's own pixel size. By default Android scales a decoded
			// resource from its drawable folder's density to the screen's density, which this stub
			// never does.
			return new Bitmap(name, size.Value.Width - (ninePatch ? 2 : 0), size.Value.Height - (ninePatch ? 2 : 0));
		}

		internal static (int Width, int Height)? ImageSize(string file)
		{
			byte[] head = new byte[64 * 1024];
			int n;
			using (var s = File.OpenRead(file))
				n = s.Read(head, 0, head.Length);
			int Be16(int i) => (head[i] << 8) | head[i + 1];
			int Be32(int i) => (head[i] << 24) | (head[i + 1] << 16) | (head[i + 2] << 8) | head[i + 3];
			if (n >= 24 && head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
				return (Be32(16), Be32(20));
			if (n >= 10 && head[0] == 'G' && head[1] == 'I' && head[2] == 'F')
				return (head[6] | (head[7] << 8), head[8] | (head[9] << 8));
			if (n >= 4 && head[0] == 0xFF && head[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < n && head[i] == 0xFF)
				{
					int marker = head[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
						return (Be16(i + 7), Be16(i + 5));
					i += 2 + Be16(i + 2);
				}
			}
			return null;
		}
	}

	public sealed class Rect : Java.Lang.Object
	{
		public Rect() { }

		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() { return Right - Left; }
		public int Height() { return Bottom - Top; }
		public override string ToString() { return "Rect(" + Left + ", " + Top + " - " + Right + ", " + Bottom + ")"; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF(Rect r)
		{
			Left = r.Left;
			Top = r.Top;
			Right = r.Right;
			Bottom = r.Bottom;
		}

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		public void OffsetTo(float newLeft, float newTop)
		{
			Right += newLeft - Left;
			Bottom += newTop - Top;
			Left = newLeft;
			Top = newTop;
		}

		public void Inset(float dx, float dy)
		{
			Left += dx;
			Top += dy;
			Right -= dx;
			Bottom -= dy;
		}

		public override string ToString() { return FormattableString.Invariant($"RectF({Left}, {Top}, {Right}, {Bottom})"); }
	}

	/// <summary>A drawing surface that records every drawing call, in order, as a line of text.</summary>
	public class Canvas : Java.Lang.Object
	{
		readonly List<string> operations = new List<string>();

		public Canvas(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public virtual int Width { get; }
		public virtual int Height { get; }
		public Rect ClipBounds => new Rect(0, 0, Width, Height);

		/// <summary>What was drawn, one call per line.</summary>
		public IReadOnlyList<string> Operations
		{
			get { lock (operations) return operations.ToList(); }
		}

		internal void Record(FormattableString operation)
		{
			lock (operations)
				operations.Add(FormattableString.Invariant(operation));
		}

		public void DrawRGB(int r, int g, int b) { Record($"fill {new Color(r, g, b)}"); }

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
			Record($"line {startX:0.#},{startY:0.#} {stopX:0.#},{stopY:0.#} {paint.Color} w{paint.StrokeWidth:0.#}");
		}

		public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			Record($"bitmap {bitmap.Name} {left:0.#},{top:0.#} {bitmap.Width}x{bitmap.Height}");
		}

		public void DrawText(string text, float x, float y, Paint paint)
		{
			Record($"text \"{text}\" {x:0.#},{y:0.#} {paint.Color} s{paint.TextSize:0.#}");
		}

		public virtual void DrawRect(RectF rect, Paint paint)
		{
			Record($"rect {rect.Left:0.#},{rect.Top:0.#} {rect.Right:0.#},{rect.Bottom:0.#} {paint.Color}");
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public string Name { get; internal set; }
		public Rect Bounds { get; } = new Rect();

		public virtual void SetBounds(int left, int top, int right, int bottom)
		{
			Bounds.Left = left;
			Bounds.Top = top;
			Bounds.Right = right;
			Bounds.Bottom = bottom;
		}

		internal static Drawable FromFile(string name, string file)
		{
			Drawable d;
			if (file == null || file.EndsWith(".9.png", StringComparison.OrdinalIgnoreCase))
				d = new NinePatchDrawable();
			else if (!file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
				d = new BitmapDrawable();
			else
			{
				string root = XDocument.Load(file).Root.Name.LocalName;
				d = root == "nine-patch" ? new NinePatchDrawable() : root == "bitmap" ? new BitmapDrawable() : new Drawable();
			}
			d.Name = name;
			return d;
		}
	}

	public class BitmapDrawable : Drawable { }

	public class NinePatchDrawable : Drawable
	{
		public void Draw(Canvas canvas)
		{
			canvas.Record($"ninepatch {Name} {Bounds.Left},{Bounds.Top} {Bounds.Right},{Bounds.Bottom}");
		}
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
	}

	/// <summary>Booleans by int key, kept sorted by key.</summary>
	public class SparseBooleanArray : Java.Lang.Object
	{
		readonly SortedList<int, bool> values = new SortedList<int, bool>();

		public virtual int Size() { return values.Count; }
		public virtual int KeyAt(int index) { return values.Keys[index]; }
		public virtual bool ValueAt(int index) { return values.Values[index]; }
		public virtual bool Get(int key) { return values.TryGetValue(key, out bool v) && v; }
		public virtual void Put(int key, bool value) { values[key] = value; }
		public virtual void Clear() { values.Clear(); }
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 1f;
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text) { this.text = text; }

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
		}

		/// <summary>The authority of a hierarchical URI ("scheme://authority/path").</summary>
		public string Authority
		{
			get
			{
				int start = text.IndexOf("://");
				if (start < 0)
					return null;
				start += 3;
				int end = text.IndexOfAny(new[] { '/', '?', '#' }, start);
				// The authority comes back as written, with any percent-escapes still in it,
				// whereas Android's getAuthority decodes them.
				return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
			}
		}

		/// <summary>The decoded path: after the authority, or after the scheme of an opaque URI.</summary>
		public string Path
		{
			get
			{
				// For an opaque URI, where the scheme's colon is not followed by "//", Android
				// returns a null path. This stub instead returns the decoded text after the
				// scheme's colon.
				string rest = text;
				int start = text.IndexOf("://");
				if (start >= 0)
				{
					int slash = text.IndexOf('/', start + 3);
					rest = slash < 0 ? "" : text.Substring(slash);
				}
				else if (Scheme != null)
					rest = text.Substring(Scheme.Length + 1);
				int cut = rest.IndexOfAny(new[] { '?', '#' });
				if (cut >= 0)
					rest = rest.Substring(0, cut);
				return System.Uri.UnescapeDataString(rest);
			}
		}

		public string Scheme
		{
			get
			{
				int colon = text.IndexOf(':');
				return colon > 0 && text.Substring(0, colon).All(c => char.IsLetterOrDigit(c) || c == '+' || c == '-' || c == '.') ? text.Substring(0, colon) : null;
			}
		}

		public override string ToString() { return text; }
	}
}

namespace Android
{
	/// <summary>The platform's own resource ids (android.R).</summary>
	public sealed class Resource
	{
		public sealed class Attribute
		{
			public const int StateChecked = 16842912;
			public const int StateEnabled = 16842910;
		}

		public sealed class Id
		{
			public const int Content = 16908290;
			public const int List = 16908298;
			public const int Text1 = 16908308;
		}

		public sealed class Layout
		{
			public const int SimpleListItemMultipleChoice = 17367059;
		}
	}
}

// Namespaces the app imports without taking a type from them; a namespace is visible from another
// assembly only when it holds a type.
namespace Android.Text
{
	sealed class NamespacePlaceholder { }
}

namespace Android.Text.Method
{
	sealed class NamespacePlaceholder { }
}

namespace Android.Webkit
{
	sealed class NamespacePlaceholder { }
}

namespace Android.Support.V4.App
{
	sealed class NamespacePlaceholder { }
}
