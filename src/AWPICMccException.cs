/*
 * Exception for MCC board failures, whose message combines the board number and a text through a
 * resource format string.
 */
using System;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	public class AWPICMccException : Exception
	{
		private static string FormatError(int board, string message)
		{
			return string.Format(Properties.ResourcesAWPICMccInterface.MccErrorFormat, board, message);
		}

		public AWPICMccException():base(){}
		public AWPICMccException(int board, string message):base(FormatError(board, message)){}
		/// <summary>
		/// Builds its text from inner.Message.
		/// </summary>
		public AWPICMccException(int board, string message, Exception inner) : base(FormatError(board, inner.Message)) { }
	}
}
