/*
 * Board wrapper for type 12: it registers eight PDISO8 channels on the auxiliary port and clears
 * them, and it configures no port direction.
 */
using MccDaq;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccPCI_PDISO8Board : MccBoardInterfaceBase
	{
		private static int BoardType = 12;
		internal static bool IsBoardType(int boardType)
		{
			return BoardType == boardType;
		}

		internal MccPCI_PDISO8Board(MccBoard mccBoard)
			: base(mccBoard)
		{
			// Also inherited by the two USB PDISO8 variants.
			MaxCameraId = 8;
			for (int chanNum = MinCameraId; chanNum <= MaxCameraId; chanNum++)
			{
				AddChannel(chanNum, new MccChannelPDISO8(this, (short)chanNum));
			}

			this[MinCameraId].CloseAll(); // probably not necessary
		}
	}
}
