/*
 * Type 132 variant of the PCI PDISO8 board, reusing its eight-channel setup.
 */
using MccDaq;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccUSB_PDISO8bBoard : MccPCI_PDISO8Board
	{
		private static int BoardType = 132;
		/// <summary>
		/// Hides the base test; the factory checks this type before the other PDISO8 boards.
		/// </summary>
		new internal static bool IsBoardType(int boardType)
		{
			return BoardType == boardType;
		}

		internal MccUSB_PDISO8bBoard(MccBoard mccBoard)
			: base(mccBoard)
		{
		}
	}
}
