// Start program: `dotnet run --project host [-- CatInfo]`; runs the game in real time, commands from stdin (EOF = quit).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Console.InputEncoding = System.Text.Encoding.UTF8;
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			Player.RealTime = true;
			Player.Start(args.Length > 0 ? args[0] : "Boot");
			var queue = new ConcurrentQueue<string>();
			bool eof = false;
			// A background reader queues stdin lines, then sets eof only after the last one.
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					queue.Enqueue(line);
				}
				Volatile.Write(ref eof, true);
			});
			reader.IsBackground = true;
			reader.Start();
			while (!Player.Stopped)
			{
				// Read before dequeuing, so an empty queue with eof already set means every line
				// was handled before quitting. Each pass runs one command, else quits or steps a
				// frame; exceptions print and the loop goes on.
				bool ended = Volatile.Read(ref eof);
				string command;
				try
				{
					if (queue.TryDequeue(out command))
					{
						string output = Player.Do(command);
						if (output.Length > 0)
						{
							Console.WriteLine(output);
						}
					}
					else if (ended)
					{
						Player.Do("quit");
					}
					else
					{
						Player.Frame();
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
				}
			}
		}
	}
}
