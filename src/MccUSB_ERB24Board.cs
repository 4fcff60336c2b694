/*
 * Board wrapper for type 138: it sets the four digital ports to output, registers an ERB24 channel
 * for each id from 1 to 24, and clears them all.
 */
using MccDaq;
using System.Timers;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccUSB_ERB24Board : MccBoardInterfaceBase, IMccBoardInterface
	{
		private static int BoardType = 138;
		internal static bool IsBoardType(int boardType)
		{
			return BoardType == boardType;
		}

		internal MccUSB_ERB24Board(MccBoard mccBoard)
			: base(mccBoard)
		{
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortA, DigitalPortDirection.DigitalOut)); // LSB, byte 0
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortB, DigitalPortDirection.DigitalOut)); // byte 1
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortCL, DigitalPortDirection.DigitalOut)); // byte 2
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortCH, DigitalPortDirection.DigitalOut)); // MSB, byte 3

			// Each id from 1 to 24 selects one bit of the 24-bit mask built in MccChannelERB24.
			MaxCameraId = 24;
			for (int chanNum = MinCameraId; chanNum <= MaxCameraId; chanNum++) // the board with 24 relays
			{
				AddChannel(chanNum, new MccChannelERB24(this, (short)chanNum));
			}

			// Because the masks are static, one CloseAll zeroes the shared bytes and writes zero
			// to ports A, B, CL and CH.
			this[MinCameraId].CloseAll(); // probably not necessary
		}
	}
}
