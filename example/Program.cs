using System;
using System.Diagnostics;
using System.Threading;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface;

// Opens the relay of each channel given on the command line for a second, as a host does for
// alarms, and prints the port writes and the events until the relays have closed.
class Program
{
	/// <summary>
	/// Prints the library's trace and counts the relays it has closed.
	/// </summary>
	class RelayTraceListener : ConsoleTraceListener
	{
		public int Closed;

		public override void WriteLine(string message)
		{
			base.WriteLine(message);
			if (message == "Relay click because of CloseRelayImpl()")
			{
				Interlocked.Increment(ref Closed);
			}
		}
	}

	static void Main(string[] args)
	{
		RelayTraceListener listener = new RelayTraceListener();
		Trace.Listeners.Add(listener);

		Console.WriteLine("First board type: {0}", MccInterface.GetFirstMccBoardType());
		IMccBoardInterface board;
		try
		{
			board = MccInterface.GetFirstMccBoard();
		}
		catch (AWPICMccException ex)
		{
			Console.WriteLine(ex.Message);
			return;
		}
		if (board == null)
		{
			Console.WriteLine("The first board's type is not supported.");
			return;
		}

		int failed = 0;
		board.OnMccEvent += delegate (object sender, MccEventArgs e)
		{
			Console.WriteLine("Event: board {0}, channel {1}, {2}: {3}", e.Board, e.EventInfo.Channel, e.Severity, e.Message);
			if (e.Severity == Severity.Error)
			{
				Interlocked.Increment(ref failed);
			}
		};

		int accepted = 0;
		foreach (string arg in args)
		{
			EventInformation eventInfo = new EventInformation();
			eventInfo.Channel = int.Parse(arg);
			try
			{
				board.OpenRelay(eventInfo, 1000);
				accepted++;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		// Each accepted relay either closes after its hold time or fails with an Error event.
		SpinWait.SpinUntil(() => listener.Closed + failed >= accepted, 30000);
	}
}
