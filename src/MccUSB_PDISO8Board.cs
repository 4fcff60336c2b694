/*
 * Type 140 variant of the PCI PDISO8 board, reusing its eight-channel setup.
 */
using MccDaq;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccUSB_PDISO8Board : MccPCI_PDISO8Board
	{
		private static int BoardType = 140;
		/// <summary>
		/// Hides the base test; the factory checks this type before the PCI one.
		/// </summary>
		new internal static bool IsBoardType(int boardType)
		{
			return BoardType == boardType;
		}
		
		internal MccUSB_PDISO8Board(MccBoard mccBoard)
			: base(mccBoard)
		{
		}
	}
}
