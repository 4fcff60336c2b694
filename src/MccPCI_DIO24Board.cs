/*
 * Board wrapper for type 40: it sets the four digital ports to output, registers a DIO24 channel
 * for each id from 1 to 24, and clears all relays.
 */
using MccDaq;
using System.Timers;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccPCI_DIO24Board : MccBoardInterfaceBase
	{
		/// <summary>
		/// Matched by the factory against the type the board reports.
		/// </summary>
		private static int BoardType = 40;
		internal static bool IsBoardType(int boardType)
		{
			return BoardType == boardType;
		}

		internal MccPCI_DIO24Board(MccBoard mccBoard)
			: base(mccBoard)
		{
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortA, DigitalPortDirection.DigitalOut)); // LSB, byte 0
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortB, DigitalPortDirection.DigitalOut)); // byte 1
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortCL, DigitalPortDirection.DigitalOut)); // byte 2
			MccInterface.HandleError(mccBoard.BoardNum, mccBoard.DConfigPort(DigitalPortType.FirstPortCH, DigitalPortDirection.DigitalOut)); // MSB, byte 3

			MaxCameraId = 24;
			for (int chanNum = MinCameraId; chanNum <= MaxCameraId; chanNum++) // the board with 24 relays
			{
				AddChannel(chanNum, new MccChannelDIO24(this, (short)chanNum));
			}

			// The masks are static, so CloseAll through channel 1 zeroes them for every channel
			// and rewrites all ports, turning off all 24 relays.
			this[MinCameraId].CloseAll(); // probably not necessary
		}
	}
}
