/*
 * Drives one relay of a 24-relay board by setting or clearing its bit in three board-wide static
 * bytes and then rewriting all ports. Channels 1–8 map to port A, 9–16 to B, and 17–24 to the
 * third byte, which is split across the CL and CH nibbles.
 */
using MccDaq;
using System.Timers;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccChannelERB24 : MccChannel
	{
		internal MccChannelERB24(IMccBoardInterface iMccBoardInterface, short channelId)
			: base(iMccBoardInterface, channelId)
		{
			// compensating for a bug in the timer queue seems to have made this necessary. 
			// 200 was previously sufficient but isn't now.
			RelayTimeout = 250; 
		}

		protected override void CloseRelayImpl()
		{
			int mask = GetMaskInt(this.Channel);

			// For channel 10, mask 0x200 leaves CurrentMaskLow alone, because 0xFF ^ 0x200 keeps
			// its low byte. It clears bit 1 of CurrentMaskHigh.
			this.CurrentMaskLow &= (short)(0xFF ^ (mask));
			this.CurrentMaskHigh &= (short)(0xFF ^ (mask >> 8));
			this.CurrentMask &= (short)(0xFF ^ (mask >> 16));

			SetRelayImpl();
		}

		protected override void OpenRelayImpl()
		{
			int mask = GetMaskInt(this.Channel); 

			this.CurrentMaskLow |= (short)(0xFF & (mask));
			this.CurrentMaskHigh |= (short)(0xFF & (mask >> 8));
			this.CurrentMask |= (short)(0xFF & (mask >> 16));

			SetRelayImpl();
		}

		protected override void SetRelayImpl()
		{
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortA, this.CurrentMaskLow));
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortB, this.CurrentMaskHigh));

			short mask = (short)(0x0F & CurrentMask); // low nibble
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(DigitalPortType.FirstPortCL, mask));
			// Shift binds tighter than &, so channel 22 (byte 0x20) writes 0 to CL and 0x02 to CH.
			mask = (short)(0x0F & CurrentMask >> 4); // high nibble
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(DigitalPortType.FirstPortCH, mask));
		}

		protected override void CloseAllRelaysImpl()
		{
			// Clears all three bytes and then rewrites all ports.
			CurrentMask = CurrentMaskHigh = CurrentMaskLow = 0x0;
			SetRelayImpl();
		}
	}
}
