// Stands in for the Java runtime classes of Mono.Android that the app calls: Java.Lang (Object, String,
// Integer, Thread), Java.IO.File, Java.Net.URLConnection, Java.Security.MessageDigest and
// Javax.Crypto.Cipher / SecretKeySpec. Digests and ciphers are done for real with .NET cryptography.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Java.Lang
{
	/// <summary>Root of every Java-side object; here a plain .NET object.</summary>
	public class Object : IDisposable
	{
		public Object() { }

		/// <summary>
		/// Dispose releases nothing in this stub, unlike Mono.Android, where it frees the object's
		/// Java-side reference.
		/// </summary>
		public virtual void Dispose() { }
	}

	/// <summary>java.lang.String wrapping a .NET string.</summary>
	public sealed class String : Object
	{
		readonly string value;

		public String(string s) { value = s ?? ""; }

		public override string ToString() { return value; }
		public override bool Equals(object obj) { return obj is String s && s.value == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
	}

	/// <summary>java.lang.Integer wrapping an int.</summary>
	public sealed class Integer : Object
	{
		readonly int value;

		public Integer(int value) { this.value = value; }

		public int IntValue() { return value; }
		public override string ToString() { return value.ToString(); }
		public override bool Equals(object obj) { return obj is Integer i && i.value == value; }
		public override int GetHashCode() { return value; }
	}

	/// <summary>java.lang.Thread: Start runs Run on a new .NET thread.</summary>
	public class Thread : Object
	{
		System.Threading.Thread thread;

		public virtual void Run() { }

		public void Start()
		{
			// A second Start throws InvalidOperationException here, where Java throws
			// IllegalThreadStateException.
			if (thread != null)
				throw new InvalidOperationException("Thread already started");
			// The thread is a background thread, so it does not keep the process alive, unlike a
			// Java thread started from a non-daemon thread.
			thread = new System.Threading.Thread(Run) { IsBackground = true, Name = GetType().Name };
			thread.Start();
		}

		public void Join()
		{
			thread?.Join();
		}

		public bool IsAlive => thread != null && thread.IsAlive;
	}
}

namespace Java.IO
{
	/// <summary>java.io.File: a path on this machine's disk.</summary>
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);

		public override string ToString() { return Path; }
	}

	public class FileNotFoundException : System.IO.FileNotFoundException
	{
		public FileNotFoundException(string message) : base(message) { }
	}
}

namespace Java.Net
{
	public abstract class URLConnection : Java.Lang.Object
	{
		// The platform's table of file-name extensions to MIME types, reduced to common document,
		// image and archive kinds; an unknown extension gives null, as on the platform.
		static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "txt", "text/plain" }, { "csv", "text/comma-separated-values" }, { "htm", "text/html" },
			{ "html", "text/html" }, { "xml", "text/xml" }, { "pdf", "application/pdf" },
			{ "rtf", "text/rtf" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" },
			{ "gif", "image/gif" }, { "bmp", "image/bmp" }, { "tif", "image/tiff" }, { "tiff", "image/tiff" },
			{ "zip", "application/zip" }, { "doc", "application/msword" },
			{ "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
			{ "xls", "application/vnd.ms-excel" },
			{ "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
			{ "kml", "application/vnd.google-earth.kml+xml" }, { "kmz", "application/vnd.google-earth.kmz" },
			{ "mp4", "video/mp4" }, { "mp3", "audio/mpeg" },
		};

		public static string GuessContentTypeFromName(string fname)
		{
			if (fname == null)
				return null;
			int dot = fname.LastIndexOf('.');
			if (dot < 0 || dot == fname.Length - 1)
				return null;
			return MimeTypes.TryGetValue(fname.Substring(dot + 1), out var mime) ? mime : null;
		}
	}
}

namespace Java.Security
{
	public interface IKey
	{
		string Algorithm { get; }
		byte[] GetEncoded();
	}

	public class NoSuchAlgorithmException : Exception
	{
		public NoSuchAlgorithmException(string message) : base(message) { }
	}

	/// <summary>java.security.MessageDigest computed with .NET hash algorithms.</summary>
	public abstract class MessageDigest : Java.Lang.Object
	{
		sealed class NetDigest : MessageDigest
		{
			readonly Func<byte[], byte[]> hash;
			public NetDigest(Func<byte[], byte[]> hash) { this.hash = hash; }
			protected override byte[] Compute(byte[] input) { return hash(input); }
		}

		protected abstract byte[] Compute(byte[] input);

		public static MessageDigest GetInstance(string algorithm)
		{
			switch ((algorithm ?? "").ToUpperInvariant())
			{
				case "SHA-1":
				case "SHA1":
				case "SHA":
					return new NetDigest(SHA1.HashData);
				case "SHA-256":
				case "SHA256":
					return new NetDigest(SHA256.HashData);
				case "MD5":
					return new NetDigest(MD5.HashData);
			}
			throw new NoSuchAlgorithmException(algorithm + " MessageDigest not available");
		}

		public byte[] Digest(byte[] input)
		{
			// A null input is hashed here as empty, where Java throws NullPointerException.
			return Compute(input ?? new byte[0]);
		}
	}
}

namespace Javax.Crypto
{
	public enum CipherMode
	{
		EncryptMode = 1,
		DecryptMode = 2,
	}

	/// <summary>
	/// javax.crypto.Cipher for AES in ECB mode with PKCS5 padding (what "AES" means on the platform),
	/// done with .NET's AES.
	/// </summary>
	public class Cipher : Java.Lang.Object
	{
		CipherMode mode;
		byte[] key;

		Cipher() { }

		public static Cipher GetInstance(string transformation)
		{
			switch ((transformation ?? "").ToUpperInvariant())
			{
				case "AES":
				case "AES/ECB/PKCS5PADDING":
				case "AES/ECB/PKCS7PADDING":
					return new Cipher();
			}
			throw new Java.Security.NoSuchAlgorithmException("Cannot find any provider supporting " + transformation);
		}

		public void Init(CipherMode opmode, Java.Security.IKey key)
		{
			byte[] raw = key.GetEncoded();
			if (raw.Length != 16 && raw.Length != 24 && raw.Length != 32)
				throw new CryptographicException("Key length not 128/192/256 bits.");
			mode = opmode;
			this.key = raw;
		}

		public byte[] DoFinal(byte[] input)
		{
			// DoFinal before Init throws InvalidOperationException here, where Java throws
			// IllegalStateException.
			if (key == null)
				throw new InvalidOperationException("Cipher not initialized");
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				return mode == CipherMode.EncryptMode
					? aes.EncryptEcb(input, PaddingMode.PKCS7)
					: aes.DecryptEcb(input, PaddingMode.PKCS7);
			}
		}
	}
}

namespace Javax.Crypto.Spec
{
	public class SecretKeySpec : Java.Lang.Object, Java.Security.IKey
	{
		readonly byte[] key;

		/// <summary>
		/// A null key fails here with NullReferenceException and an empty key is accepted, where
		/// Java throws IllegalArgumentException for both.
		/// </summary>
		public SecretKeySpec(byte[] key, string algorithm)
		{
			this.key = (byte[])key.Clone();
			Algorithm = algorithm;
		}

		public string Algorithm { get; }
		public byte[] GetEncoded() { return (byte[])key.Clone(); }
	}
}
