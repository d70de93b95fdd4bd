// Stands in for Android.OS of Mono.Android: the UI thread's message queue (Looper), Handler and Message,
// Bundle and Binder. One Looper exists, the main one; the thread that runs it is the UI thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	/// <summary>
	/// The UI thread's message queue. The host runs it with <see cref="Loop"/> (until <see cref="Quit"/>)
	/// or pumps it with <see cref="RunPending"/>; the thread doing so becomes the UI thread.
	/// </summary>
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Entry
		{
			public long When;
			public long Seq;
			public Action Action;
			public Handler Owner;
		}

		static readonly Looper main = new Looper();
		readonly List<Entry> queue = new List<Entry>();
		readonly object sync = new object();
		long seq;
		bool quit;

		Looper() { }

		public static Looper MainLooper => main;

		/// <summary>The looper of the calling thread: the main one on the UI thread, else null.</summary>
		public static Looper MyLooper() { return main.IsCurrentThread ? main : null; }

		public System.Threading.Thread Thread { get; private set; }

		public bool IsCurrentThread => Thread == System.Threading.Thread.CurrentThread;

		/// <summary>
		/// The UI thread's synchronization context, as the platform's runtime installs it: an await begun on
		/// the UI thread continues there, queued on the looper.
		/// </summary>
		sealed class LooperSynchronizationContext : SynchronizationContext
		{
			readonly Looper looper;

			public LooperSynchronizationContext(Looper looper) { this.looper = looper; }

			public override void Post(SendOrPostCallback d, object state)
			{
				looper.Enqueue(() => d(state), 0, null);
			}

			public override void Send(SendOrPostCallback d, object state)
			{
				if (looper.IsCurrentThread)
				{
					d(state);
					return;
				}
				using (var done = new ManualResetEventSlim())
				{
					looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0, null);
					done.Wait();
				}
			}

			public override SynchronizationContext CreateCopy() { return this; }
		}

		/// <summary>Makes the calling thread the UI thread.</summary>
		public static void PrepareMainLooper()
		{
			main.BindToCurrentThread();
		}

		void BindToCurrentThread()
		{
			Thread = System.Threading.Thread.CurrentThread;
			if (!(SynchronizationContext.Current is LooperSynchronizationContext))
				SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
		}

		internal static long Now => Environment.TickCount64;

		internal void Enqueue(Action action, long delayMillis, Handler owner)
		{
			lock (sync)
			{
				var e = new Entry { When = Now + Math.Max(0, delayMillis), Seq = seq++, Action = action, Owner = owner };
				int i = queue.Count;
				while (i > 0 && queue[i - 1].When > e.When)
					i--;
				queue.Insert(i, e);
				Monitor.PulseAll(sync);
			}
		}

		internal void RemoveAll(Handler owner, Func<Action, bool> match)
		{
			lock (sync)
				queue.RemoveAll(e => e.Owner == owner && (match == null || match(e.Action)));
		}

		Entry Next(int waitMillis)
		{
			long deadline = waitMillis < 0 ? long.MaxValue : Now + waitMillis;
			lock (sync)
			{
				while (true)
				{
					if (quit)
						return null;
					long now = Now;
					if (queue.Count > 0 && queue[0].When <= now)
					{
						var e = queue[0];
						queue.RemoveAt(0);
						return e;
					}
					long until = queue.Count > 0 ? Math.Min(queue[0].When, deadline) : deadline;
					if (until <= now)
						return null;
					long wait = Math.Min(until - now, int.MaxValue);
					Monitor.Wait(sync, (int)wait);
				}
			}
		}

		/// <summary>Runs messages on the calling thread until <see cref="Quit"/> is called.</summary>
		public void Loop()
		{
			BindToCurrentThread();
			Entry e;
			while ((e = Next(-1)) != null)
				e.Action();
		}

		/// <summary>
		/// Runs every message that is due, waiting up to <paramref name="waitMillis"/> for the first one;
		/// returns how many ran.
		/// </summary>
		public int RunPending(int waitMillis = 0)
		{
			BindToCurrentThread();
			int count = 0;
			Entry e = Next(waitMillis);
			while (e != null)
			{
				e.Action();
				count++;
				e = Next(0);
			}
			return count;
		}

		/// <summary>True when no message is due now.</summary>
		public bool IsIdle
		{
			get { lock (sync) return queue.Count == 0 || queue[0].When > Now; }
		}

		public void Quit()
		{
			lock (sync)
			{
				quit = true;
				Monitor.PulseAll(sync);
			}
		}
	}

	public sealed class Message : Java.Lang.Object
	{
		Bundle data;

		public int What { get; set; }
		public int Arg1 { get; set; }
		public int Arg2 { get; set; }
		public Java.Lang.Object Obj { get; set; }
		public Handler Target { get; set; }

		public Bundle Data
		{
			get { return data ?? (data = new Bundle()); }
			set { data = value; }
		}

		/// <summary>Queues this message to its handler; HandleMessage runs on the UI thread.</summary>
		public void SendToTarget()
		{
			Target.SendMessage(this);
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		public Handler() : this(Looper.MainLooper) { }

		public Handler(Looper looper)
		{
			this.looper = looper ?? throw new ArgumentNullException(nameof(looper));
		}

		public Looper Looper => looper;

		public virtual void HandleMessage(Message msg) { }

		public virtual void DispatchMessage(Message msg)
		{
			HandleMessage(msg);
		}

		public Message ObtainMessage(int what)
		{
			return new Message { What = what, Target = this };
		}

		public Message ObtainMessage(int what, Java.Lang.Object obj)
		{
			return new Message { What = what, Obj = obj, Target = this };
		}

		public bool SendMessage(Message msg)
		{
			msg.Target = this;
			looper.Enqueue(() => DispatchMessage(msg), 0, this);
			return true;
		}

		public bool Post(Action action)
		{
			looper.Enqueue(action, 0, this);
			return true;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			looper.Enqueue(action, delayMillis, this);
			return true;
		}

		public void RemoveCallbacks(Action action)
		{
			looper.RemoveAll(this, a => a == action);
		}
	}

	public enum ParcelFileDescriptorMode
	{
		ReadOnly = 268435456,
	}

	/// <summary>An open file handed between processes; here an open file stream.</summary>
	public class ParcelFileDescriptor : Java.Lang.Object
	{
		ParcelFileDescriptor(System.IO.Stream stream) { Stream = stream; }

		internal System.IO.Stream Stream { get; }

		public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileDescriptorMode mode)
		{
			if (!System.IO.File.Exists(file.Path))
				throw new Java.IO.FileNotFoundException(file.Path);
			return new ParcelFileDescriptor(System.IO.File.OpenRead(file.Path));
		}

		public override void Dispose() { Stream.Dispose(); }
	}

	public interface IBinder { }

	public class Binder : Java.Lang.Object, IBinder { }

	/// <summary>Key/value store shared by Bundle (and the platform's PersistableBundle).</summary>
	public abstract class BaseBundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

		T Get<T>(string key, T defaultValue)
		{
			return Map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
		}

		public bool ContainsKey(string key) { return Map.ContainsKey(key); }
		public ICollection<string> KeySet() { return Map.Keys; }
		public object Get(string key) { return Map.TryGetValue(key, out var v) ? v : null; }

		public string GetString(string key) { return Get<string>(key, null); }
		public string GetString(string key, string defaultValue) { return Get<string>(key, null) ?? defaultValue; }
		public int GetInt(string key) { return Get(key, 0); }
		public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public bool GetBoolean(string key) { return Get(key, false); }
		public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
		public double GetDouble(string key) { return Get(key, 0d); }

		public void PutString(string key, string value) { Map[key] = value; }
		public void PutInt(string key, int value) { Map[key] = value; }
		public void PutBoolean(string key, bool value) { Map[key] = value; }
		public void PutDouble(string key, double value) { Map[key] = value; }
	}

	public sealed class Bundle : BaseBundle
	{
		public Bundle() { }

		public Bundle(Bundle source)
		{
			if (source != null)
				PutAll(source);
		}

		public void PutAll(Bundle bundle)
		{
			foreach (var kv in bundle.Map)
				Map[kv.Key] = kv.Value;
		}

		public Bundle GetBundle(string key) { return Get(key) as Bundle; }
		public void PutBundle(string key, Bundle value) { Map[key] = value; }
	}
}

namespace Android.Runtime
{
	// Stands in for Android.Runtime of Mono.Android: the binding attributes and helpers the app names.
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class ResourceIdManager
	{
		/// <summary>Resource ids are final when the app is built here; nothing to update.</summary>
		public static void UpdateIdValues() { }
	}

	/// <summary>A Java-side ArrayList seen from .NET: a plain list.</summary>
	public class JavaList<T> : Java.Lang.Object
	{
		readonly List<T> items = new List<T>();

		public T this[int index] => items[index];
		public int Count => items.Count;
		public void Add(T item) { items.Add(item); }
		public void Clear() { items.Clear(); }
	}
}
