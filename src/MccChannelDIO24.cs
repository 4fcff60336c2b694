/*
 * Drives one relay of a 24-relay board on four digital ports. Opening or closing sets or clears
 * the channel's bit in board-wide static masks and then rewrites every port, so the other relays
 * keep their states. Channels 1–4 go to port CL, 5–8 to CH, 9–16 to B and 17–24 to A.
 */
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	internal class MccChannelDIO24 : MccChannel
	{
		/// <summary>
		/// Static, so all DIO24 channels share the byte for port A.
		/// </summary>
		private static short currentMask2;
		protected short CurrentMask2
		{
			get { return currentMask2; }
			set { currentMask2 = value; }
		}

		internal MccChannelDIO24(IMccBoardInterface iMccBoardInterface, short channelId)
			: base(iMccBoardInterface, channelId)
		{
			// compensating for a bug in the timer queue seems to have made this necessary. 
			// 200 was previously sufficient but isn't now.
			RelayTimeout = 250; 
		}

		protected override void CloseRelayImpl()
		{
			int mask = GetMaskInt(this.Channel);

			// For channel 12, mask 0x800 leaves both nibbles unchanged and clears bit 3 of
			// CurrentMask, since 0x800 >> 8 = 0x08.
			this.CurrentMaskLow &= (short)(0x0F ^ (mask));
			this.CurrentMaskHigh &= (short)(0x0F ^ (mask >> 4));
			this.CurrentMask &= (short)(0xFF ^ (mask >> 8));
			this.CurrentMask2 &= (short)(0xFF ^ (mask >> 16));

			SetRelayImpl();
		}

		protected override void OpenRelayImpl()
		{
			int mask = GetMaskInt(this.Channel);

			// Channel 3 gives mask 0x04, so only CurrentMaskLow gains a bit; the shifted terms are
			// zero.
			this.CurrentMaskLow |= (short)(0x0F & (mask));
			this.CurrentMaskHigh |= (short)(0x0F & (mask >> 4));
			this.CurrentMask |= (short)(0xFF & (mask >> 8));
			this.CurrentMask2 |= (short)(0xFF & (mask >> 16));

			SetRelayImpl();
		}

		protected override void SetRelayImpl()
		{
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortA, this.CurrentMask2));
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortB, this.CurrentMask));
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortB, this.CurrentMask));
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortCL, this.CurrentMaskLow));
			MccInterface.HandleError(MccBoard.BoardNum, MccBoard.DOut(MccDaq.DigitalPortType.FirstPortCH, this.CurrentMaskHigh));
		}

		protected override void CloseAllRelaysImpl()
		{
			CurrentMask2 = CurrentMask = CurrentMaskLow = CurrentMaskHigh = 0x0;
			SetRelayImpl();
		}
	}
}
