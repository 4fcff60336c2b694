// Stand-in for MCC's Universal Library (MccDaq), which drives the data-acquisition hardware and
// is served by no package registry. It holds only the members this plug-in calls. The installed
// boards come from the MCCDAQ_BOARDS environment variable (board type ids separated by commas,
// board 0 first), read at each call; each port write is traced instead of reaching a device.
using System;
using System.Diagnostics;

namespace MccDaq
{
	public enum DigitalPortType
	{
		AuxPort,
		FirstPortA,
		FirstPortB,
		FirstPortCL,
		FirstPortCH
	}

	public enum DigitalPortDirection
	{
		DigitalOut
	}

	public class ErrorInfo
	{
		public enum ErrorCode
		{
			NoErrors = 0,
			BadBoard = 1
		}

		private ErrorCode value;
		public ErrorCode Value
		{
			get { return value; }
		}

		private string message;
		public string Message
		{
			get { return message; }
		}

		internal ErrorInfo(ErrorCode value, string message)
		{
			this.value = value;
			this.message = message;
		}

		internal static readonly ErrorInfo NoErrors = new ErrorInfo(ErrorCode.NoErrors, "No error has occurred.");
	}

	public static class GlobalConfig
	{
		public static int NumBoards
		{
			get { return InstalledBoardTypes().Length; }
		}

		internal static string[] InstalledBoardTypes()
		{
			string setting = Environment.GetEnvironmentVariable("MCCDAQ_BOARDS");
			if (string.IsNullOrWhiteSpace(setting))
			{
				return new string[0];
			}
			return setting.Split(',');
		}
	}

	public class BoardConfig
	{
		private MccBoard board;

		internal BoardConfig(MccBoard board)
		{
			this.board = board;
		}

		public ErrorInfo GetBoardType(out int boardType)
		{
			boardType = 0;
			ErrorInfo error = board.CheckInstalled();
			if (error.Value == ErrorInfo.ErrorCode.NoErrors)
			{
				boardType = int.Parse(GlobalConfig.InstalledBoardTypes()[board.BoardNum].Trim());
			}
			return error;
		}
	}

	public class MccBoard
	{
		private int boardNum;
		public int BoardNum
		{
			get { return boardNum; }
		}

		private BoardConfig boardConfig;
		public BoardConfig BoardConfig
		{
			get { return boardConfig; }
		}

		public MccBoard(int boardNum)
		{
			this.boardNum = boardNum;
			this.boardConfig = new BoardConfig(this);
		}

		internal ErrorInfo CheckInstalled()
		{
			if (boardNum < 0 || boardNum >= GlobalConfig.NumBoards)
			{
				return new ErrorInfo(ErrorInfo.ErrorCode.BadBoard, string.Format("Board {0} is not installed.", boardNum));
			}
			return ErrorInfo.NoErrors;
		}

		public ErrorInfo DConfigPort(DigitalPortType portType, DigitalPortDirection direction)
		{
			return CheckInstalled();
		}

		public ErrorInfo DOut(DigitalPortType portType, short dataValue)
		{
			ErrorInfo error = CheckInstalled();
			if (error.Value == ErrorInfo.ErrorCode.NoErrors)
			{
				Trace.WriteLine(string.Format("Board {0} {1} = 0x{2:X2}", boardNum, portType, dataValue));
			}
			return error;
		}
	}
}
