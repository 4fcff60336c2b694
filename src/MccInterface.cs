using System.Diagnostics;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

// This library is NOT thread safe. Use of it on multiple threads will cause problems.
// MCC warns that only one call can be made at a time, so do not try to make threaded
// calls to it.

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	/// <summary>
	/// Detects the board model and builds the matching interface. HandleError turns library error
	/// codes into exceptions.
	/// </summary>
	public class MccInterface
	{
		private static IMccBoardInterface GetMccBoardInterfaceFromType(MccDaq.MccBoard mccBoard)
		{
			int boardType;
			// A failed type query throws before any model is matched.
			HandleError(mccBoard.BoardNum, mccBoard.BoardConfig.GetBoardType(out boardType));

			if (MccUSB_PDISO8bBoard.IsBoardType(boardType))
			{
				return new MccUSB_PDISO8bBoard(mccBoard);
			}
			else if (MccUSB_PDISO8Board.IsBoardType(boardType))
			{
				return new MccUSB_PDISO8Board(mccBoard);
			}
			else if (MccPCI_PDISO8Board.IsBoardType(boardType))
			{
				return new MccPCI_PDISO8Board(mccBoard);
			}
			else if (MccPCI_DIO24Board.IsBoardType(boardType))
			{
				return new MccPCI_DIO24Board(mccBoard);
			}
			else if (MccUSB_ERB24Board.IsBoardType(boardType))
			{
				return new MccUSB_ERB24Board(mccBoard);
			}
			Trace.WriteLine(string.Format("MCC Board found with type {0} - this board is not currently supported by Alarm Watch", boardType));
			// Callers must handle null for an unsupported board type.
			return null;
		}

		public static void HandleError(int board, MccDaq.ErrorInfo errorInfo)
		{
			if (errorInfo.Value != MccDaq.ErrorInfo.ErrorCode.NoErrors)
			{
				throw new AWPICMccException(board, errorInfo.Message);
			}
		}

		/// <summary>
		/// Only board number 0 is probed. Returns null when its type is not supported.
		/// </summary>
		public static IMccBoardInterface GetFirstMccBoard()
		{
			//create an instance of the MccBoard with a BoardNum = 0. If 
			// multiple boards are used, this BoardNum will need to be a unique value.
			// See InstaCal or Device Manager for BoardNums.
			int firstBoardNum = 0;
			MccDaq.MccBoard mccBoard = new MccDaq.MccBoard(firstBoardNum);

			IMccBoardInterface board = GetMccBoardInterfaceFromType(mccBoard);

			if (board != null)
				return board;

			Trace.WriteLine("No MCC boards found on the system");
			return null;
		}

		public static int GetFirstMccBoardType()
		{
			// Returns the first board's type without error checking. The result is 0 when no
			// boards are configured.
			for (int boardNum = 0; boardNum < MccDaq.GlobalConfig.NumBoards; boardNum++)
			{
				MccDaq.MccBoard mccBoard = new MccDaq.MccBoard(boardNum);

				if (mccBoard != null)
				{
					int boardType;
					mccBoard.BoardConfig.GetBoardType(out boardType);
					return boardType;
				}
			}
			return 0;
		}
	}
}
