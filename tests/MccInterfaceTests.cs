/*
 * Tests drive the relay board library through the MCCDAQ_BOARDS environment variable and observe
 * it through the trace and the OnMccEvent events. Board sets the variable, takes the first board,
 * records its events and clears the trace, so each test sees only its own port writes. Writes
 * pulls the values written to one port of board 0 out of the trace, and Count counts an exact
 * trace line, such as the one logged when a relay closes. Dispose removes the listener and clears
 * the variable, so the next test starts with no boards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface;
using Xunit;

// MCCDAQ_BOARDS, the trace listeners and the relay state are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MccInterfaceTests : IDisposable
{
	/// <summary>
	/// Keeps the trace lines: the stand-in library traces each port write there.
	/// </summary>
	class TraceRecorder : TraceListener
	{
		/// <summary>
		/// Every access takes the lock because WriteLine may run on a timer thread while a test
		/// reads the lines.
		/// </summary>
		private List<string> lines = new List<string>();

		/// <summary>
		/// Only whole lines are kept; partial writes are dropped.
		/// </summary>
		public override void Write(string message) { }

		public override void WriteLine(string message)
		{
			lock (lines) { lines.Add(message); }
		}

		public string[] Lines()
		{
			lock (lines) { return lines.ToArray(); }
		}

		public void Clear()
		{
			lock (lines) { lines.Clear(); }
		}
	}

	private TraceRecorder trace = new TraceRecorder();
	private List<MccEventArgs> events = new List<MccEventArgs>();

	public MccInterfaceTests()
	{
		Trace.Listeners.Add(trace);
	}

	public void Dispose()
	{
		Trace.Listeners.Remove(trace);
		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", null);
	}

	private IMccBoardInterface Board(string boardTypes)
	{
		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", boardTypes);
		IMccBoardInterface board = MccInterface.GetFirstMccBoard();
		board.OnMccEvent += delegate (object sender, MccEventArgs e) { lock (events) { events.Add(e); } };
		// Cleared after GetFirstMccBoard, because that call may itself write to ports, as the
		// held-relay test shows.
		trace.Clear();
		return board;
	}

	private static void OpenRelay(IMccBoardInterface board, int channel, int relayOpenTime)
	{
		EventInformation eventInfo = new EventInformation();
		eventInfo.Channel = channel;
		board.OpenRelay(eventInfo, relayOpenTime);
	}

	private int Count(string line)
	{
		return trace.Lines().Count(l => l == line);
	}

	private string[] Writes(string port)
	{
		// For port "AuxPort" the line "Board 0 AuxPort = 0x04" yields "0x04".
		string prefix = "Board 0 " + port + " = ";
		return trace.Lines().Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();
	}

	private MccEventArgs[] Events()
	{
		lock (events) { return events.ToArray(); }
	}

	// The timer ticks every 100 ms and each switch sleeps a little more; shared machines are slow.
	private static void WaitFor(Func<bool> condition)
	{
		Assert.True(SpinWait.SpinUntil(condition, 30000), "timed out");
	}

	[Theory]
	[InlineData(132, 8)]
	[InlineData(140, 8)]
	[InlineData(12, 8)]
	[InlineData(40, 24)]
	[InlineData(138, 24)]
	public void GetFirstMccBoardBuildsEachModelWithItsChannelRange(int boardType, int maxChannel)
	{
		IMccBoardInterface board = Board(boardType.ToString());

		// For type 132 the range is 1 to 8, so channel 9 must give "Channel 9 is outside the range
		// of this board: channels 1 to 8."
		Exception ex = Assert.Throws<Exception>(() => OpenRelay(board, maxChannel + 1, 100));
		Assert.Equal(string.Format("Channel {0} is outside the range of this board: channels 1 to {1}.", maxChannel + 1, maxChannel), ex.Message);
	}

	[Theory]
	[InlineData(138, 21, "FirstPortCH")]
	[InlineData(40, 17, "FirstPortA")]
	public void GetFirstMccBoardSwitchesOffTheRelaysStillHeld(int boardType, int channel, string port)
	{
		IMccBoardInterface board = Board(boardType.ToString());
		OpenRelay(board, channel, 1500);
		// Waits until the relay is on before building the board again.
		WaitFor(() => Writes(port).Length == 1);

		MccInterface.GetFirstMccBoard();

		// The rebuild writes 0x00 to the held port, yet the hold timer still logs exactly one
		// close afterwards.
		Assert.Equal(new[] { "0x01", "0x00" }, Writes(port));
		WaitFor(() => Count("Relay click because of CloseRelayImpl()") == 1);
	}

	[Fact]
	public void GetFirstMccBoardGivesNullForAnUnsupportedTypeAndThrowsWithoutBoards()
	{
		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", "7");
		Assert.Null(MccInterface.GetFirstMccBoard());

		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", null);
		// With no boards, board 0's BadBoard message comes back wrapped with the board number.
		AWPICMccException ex = Assert.Throws<AWPICMccException>(() => MccInterface.GetFirstMccBoard());
		Assert.Equal("MCC board 0 error: Board 0 is not installed.", ex.Message);
	}

	[Fact]
	public void GetFirstMccBoardTypeGivesBoardZerosTypeOrZero()
	{
		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", "138,140");
		Assert.Equal(138, MccInterface.GetFirstMccBoardType());

		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", "");
		// An empty variable means no boards, so the type is 0.
		Assert.Equal(0, MccInterface.GetFirstMccBoardType());
	}

	[Theory]
	[InlineData(140, 3, "AuxPort", "0x04", 300)]
	[InlineData(138, 21, "FirstPortCH", "0x01", 300)]
	[InlineData(40, 17, "FirstPortA", "0x01", 300)]
	[InlineData(140, 3, "AuxPort", "0x04", 50)]
	public void OpenRelaySwitchesTheChannelsBitOnThenOff(int boardType, int channel, string port, string bit, int relayOpenTime)
	{
		IMccBoardInterface board = Board(boardType.ToString());

		OpenRelay(board, channel, relayOpenTime);

		WaitFor(() => Count("Relay click because of CloseRelayImpl()") == 1);
		// Channel 3 on type 140 is bit 0x04; the 50 ms case checks that a short hold still writes
		// on, then off.
		Assert.Equal(new[] { bit, "0x00" }, Writes(port));
	}

	[Fact]
	public void OpenRelayKeepsTheOtherHeldRelaysOn()
	{
		IMccBoardInterface board = Board("140");

		OpenRelay(board, 1, 1500);
		WaitFor(() => Writes("AuxPort").Length == 1);
		OpenRelay(board, 2, 3000);

		WaitFor(() => Count("Relay click because of CloseRelayImpl()") == 2);
		// Channel 1 gives 0x01, adding channel 2 gives 0x03, channel 1 closing after 1500 ms
		// leaves 0x02, and channel 2 closing gives 0x00.
		Assert.Equal(new[] { "0x01", "0x03", "0x02", "0x00" }, Writes("AuxPort"));
	}

	[Fact]
	public void OnMccEventReportsEachRequestOnceWhileTheRelayIsHeld()
	{
		IMccBoardInterface board = Board("140");

		OpenRelay(board, 1, 1000);
		WaitFor(() => Events().Length == 1);
		// A second request for a relay that is still held writes nothing new to the port but still
		// raises its own event.
		OpenRelay(board, 1, 1000);

		WaitFor(() => Count("Relay click because of CloseRelayImpl()") == 1);
		Assert.Equal(new[] { "0x01", "0x00" }, Writes("AuxPort"));
		Assert.Equal(2, Events().Length);
		Assert.All(Events(), e =>
		{
			Assert.Equal(Severity.Informational, e.Severity);
			Assert.Equal(1, e.EventInfo.Channel);
			Assert.Equal("The relay was switched.", e.Message);
		});
	}

	[Fact]
	public void OnMccEventReportsOneErrorWhenTheBoardIsGone()
	{
		IMccBoardInterface board = Board("140");
		// The board was built while installed; emptying the variable makes each later port write
		// return BadBoard.
		Environment.SetEnvironmentVariable("MCCDAQ_BOARDS", "");

		OpenRelay(board, 2, 500);

		// No close line is logged after the failure, so the test waits for the timer's line
		// instead.
		WaitFor(() => trace.Lines().Any(l => l.StartsWith("Timer expired on channel 2 ")));
		MccEventArgs e = Assert.Single(Events());
		Assert.Equal(Severity.Error, e.Severity);
		Assert.Equal(2, e.EventInfo.Channel);
		Assert.Equal("MCC board 0 error: Board 0 is not installed.", e.Message);
	}
}
