using System.IO;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Java.Net;

namespace Evmeria.Android
{
	/// <summary>
	/// Serves the files kept under FilesDir/Central to other apps, read-only. A file's uri is
	/// CONTENT followed by its absolute path on the device, which is how AppService hands a
	/// downloaded file to an outside viewer.
	/// </summary>
	[ContentProvider(new string[] { CentralContentProvider.Authority }, Exported = true)]
	public class CentralContentProvider : ContentProvider
	{
		public const string Authority = "com.garviro.SurveyProCentral.CentralContentProvider";
		public const string CONTENT = "content://" + Authority;

		public override bool OnCreate()
		{
			return true;
		}

		public override ParcelFileDescriptor OpenFile(global::Android.Net.Uri uri, string mode)
		{
			// Only files in the app's Central folder are served.
			string root = Path.GetFullPath(Path.Combine(Context.FilesDir.ToString(), "Central")) + Path.DirectorySeparatorChar;
			string path = Path.GetFullPath(uri.Path);
			if (!path.StartsWith(root))
				throw new Java.IO.FileNotFoundException(uri.ToString());

			return ParcelFileDescriptor.Open(new Java.IO.File(path), ParcelFileDescriptorMode.ReadOnly);
		}

		public override string GetType(global::Android.Net.Uri uri)
		{
			return URLConnection.GuessContentTypeFromName(uri.Path);
		}

		public override ICursor Query(global::Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			return null;
		}

		// The provider is read-only: nothing is inserted, changed or deleted.
		public override global::Android.Net.Uri Insert(global::Android.Net.Uri uri, ContentValues values)
		{
			return null;
		}

		public override int Update(global::Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
		{
			return 0;
		}

		public override int Delete(global::Android.Net.Uri uri, string selection, string[] selectionArgs)
		{
			return 0;
		}
	}
}
