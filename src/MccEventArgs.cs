/*
 * Payload of OnMccEvent: the triggering EventInformation, board number, message and severity.
 */
using System;
using SelvoVan.AlarmWatchHealthMonitorCommon;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	/// <summary>
	/// Class used to pass custom arguments to the event handler
	/// </summary>
	public class MccEventArgs : EventArgs
	{
		/// <summary>
		/// Kept so a subscriber can tell which alarm event the relay report belongs to.
		/// </summary>
		private EventInformation eventInfo;
		private int board;
		private string message;
		private Severity severity;

		public EventInformation EventInfo
		{
			get { return eventInfo; }
			set { eventInfo = value; }
		}

		public int Board
		{
			get { return board; }
			set { board = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		public Severity Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		/// <summary>
		/// FireMccEvent fills it either with the sent-OK resource text and Informational severity,
		/// or with an exception's message and Error severity.
		/// </summary>
		public MccEventArgs(EventInformation eventInfo, int board, string message, Severity severity)
		{
			this.EventInfo = eventInfo;
			this.Board = board;
			this.Message = message;
			this.Severity = severity;
		}
	}
}
