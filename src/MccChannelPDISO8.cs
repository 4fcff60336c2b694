/*
 * Drives one of eight relays, all on the auxiliary port: opening or closing sets or clears the
 * channel's bit in the static CurrentMask and writes the whole byte.
 */
using MccDaq;
using System.Timers;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccChannelPDISO8 : MccChannel
	{
		internal MccChannelPDISO8(IMccBoardInterface iMccBoardInterface, short channelId)
			: base(iMccBoardInterface, channelId)
		{
		}

		protected override void CloseRelayImpl()
		{
			short mask = GetMask(this.Channel);
			this.CurrentMask &= (short)(0xFF ^ (mask));
			SetRelayImpl();
		}

		protected override void OpenRelayImpl()
		{
			// Channel 5 gives mask 0x10, bit 4 of the byte written to the aux port.
			short mask = GetMask(this.Channel);
			this.CurrentMask |= (short)(0xFF & (mask));
			SetRelayImpl();
		}

		protected override void SetRelayImpl()
		{
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.AuxPort, this.CurrentMask));
		}

		protected override void CloseAllRelaysImpl()
		{
			CurrentMask = 0;
			SetRelayImpl();
		}
	}
}
