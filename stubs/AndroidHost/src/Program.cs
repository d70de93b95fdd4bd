// The program's start: plays the device's part for the app (001_EvmeriaAndroid) on the Android stand-in.
// It launches the MainLauncher activity as Android does, runs the UI loop and reads one command a line
// from standard input, printing the screen after each (see Device.Run for the commands).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace AndroidHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string server = null, data = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--server")
					server = args[i + 1];
				else if (args[i] == "--data")
					data = args[i + 1];
				else
					break;
			}
			if (server == null || data == null || args.Length != 4)
			{
				Console.Error.WriteLine("usage: AndroidHost --server URL --data DIR");
				return 2;
			}
			var device = Device.Start(server, data);
			Console.WriteLine(device.Run("screen"));
			// Standard input is read on its own thread, so the UI loop (and the app's timers and
			// downloads posting to it) keeps running while the host waits for the next command.
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string read;
				while ((read = Console.ReadLine()) != null)
					lines.Add(read);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			while (!lines.IsCompleted)
			{
				if (!lines.TryTake(out string line, 0))
				{
					device.Pump(50);
					continue;
				}
				if (line.Trim() == "quit")
					break;
				Console.WriteLine(device.Run(line));
			}
			device.Stop();
			return 0;
		}
	}
}
