using System;
using System.Diagnostics;
using MccDaq;
using System.Timers;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using System.Threading;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	/// <summary>
	/// One relay on a board. OpenRelay arms a repeating timer. Each tick closes the relay once the
	/// hold time has passed, or opens it if it is not already open.
	/// </summary>
	internal abstract class MccChannel
	{
		private short channel = -1;
		protected short Channel
		{
			get { return channel; }
		}

		private IMccBoardInterface iMccBoardInterface;
		public MccBoard MccBoard
		{
			get { return iMccBoardInterface.MccBoard; }
		}

		/// <summary>
		/// channelMutex serializes OpenRelay against timer ticks. relayMutex guards the physical
		/// switch.
		/// </summary>
		private Mutex channelMutex = new Mutex();
		private Mutex relayMutex = new Mutex();
		private System.Timers.Timer timer = new System.Timers.Timer();
		private DateTime timerExpiration = DateTime.Now;

		private bool relayOpen;

		/// <summary>
		/// Milliseconds to sleep after each switch, while still holding relayMutex.
		/// </summary>
		private int relayTimeout = 200;
		public int RelayTimeout
		{
			get { return relayTimeout; }
			set { relayTimeout = value; }
		}

		protected abstract void CloseRelayImpl();
		protected abstract void OpenRelayImpl();
		protected abstract void SetRelayImpl();
		protected abstract void CloseAllRelaysImpl();

		private static short currentMaskLow;
		protected short CurrentMaskLow
		{
			get { return currentMaskLow; }
			set { currentMaskLow = value; }
		}

		private static short currentMaskHigh;
		protected short CurrentMaskHigh
		{
			get { return currentMaskHigh; }
			set { currentMaskHigh = value; }
		}

		private static short currentMask;
		protected short CurrentMask
		{
			get { return currentMask; }
			set { currentMask = value; }
		}

		private short mask;
		protected short Mask
		{
			get { return mask; }
			set { mask = value; }
		}

		protected short GetMask(short channel)
		{
			// Example: channel 3 gives 1 << 2 = 4. A zero result makes ValidateMask throw.
			short mask = (short)(1 << (channel - 1));
			ValidateMask(mask);
			return mask;
		}

		private EventInformation currentEventInformation;
		/// <summary>
		/// captures the eventInfo during an OpenRelay call before it's expired
		/// </summary>
		public EventInformation CurrentEventInformation
		{
			get { return currentEventInformation; }
			set { currentEventInformation = value; }
		}

		/// <summary>
		/// Set by each OpenRelay so that exactly one success or failure event goes out per request.
		/// </summary>
		private bool needToSendStatusMessage;

		public MccChannel(IMccBoardInterface iMccBoardInterface, short idx)
		{
			this.iMccBoardInterface = iMccBoardInterface;
			timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
			this.channel = idx;
		}

		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// A zero wait means a tick that overlaps one still running is skipped, not queued.
			if (channelMutex.WaitOne(0, false))
			{
				try
				{
					DateTime now = DateTime.Now;
					// Each OpenRelay call pushes timerExpiration forward, so repeated alarms keep
					// the relay held. A request that no tick has served yet is switched first,
					// even when its hold time has already passed.
					if (now > timerExpiration && !needToSendStatusMessage)
					{
						Trace.WriteLine(string.Format("Timer expired on channel {0} {1}:{2}", channel, now.Minute, now.Second));
						timer.Enabled = false;
						CloseRelayInternal();
					}
					else
					{
						OpenRelayInternal();
					}
				}
				catch (Exception ex)
				{
					// After a failure the relay is treated as closed, so the next tick tries to
					// open it again. A failed close (the timer is off by then) is reported too,
					// although its request's event has already gone out.
					relayOpen = false;
					if (needToSendStatusMessage || !timer.Enabled)
					{
						needToSendStatusMessage = false;
						iMccBoardInterface.FireMccEvent(CurrentEventInformation, ex);
					}
				}
				finally
				{
					channelMutex.ReleaseMutex();
				}
			}
		}

		protected void ValidateMask(short mask)
		{
			if (mask == 0)
			{
				Trace.WriteLine(string.Format("Validation: {0}", mask));
				throw new AWPICMccException(MccBoard.BoardNum, Properties.ResourcesAWPICMccInterface.MaskInvalidMessage);
			}
		}

		protected int GetMaskInt(short channel)
		{
			int mask = 1 << (channel - 1);
			ValidateMaskInt(mask);
			return mask;
		}

		protected void ValidateMaskInt(int mask)
		{
			if (mask == 0)
			{
				Trace.WriteLine(string.Format("Validation: {0}", mask));
				throw new AWPICMccException(MccBoard.BoardNum, Properties.ResourcesAWPICMccInterface.MaskInvalidMessage);
			}
		}

		internal void CloseAll()
		{
			CloseAllRelaysImpl();
		}

		internal void OpenRelay(EventInformation currentEventInformation, int relayOpenTime)
		{
			// EventInformation needs to be passed and held for the timer callback so the event that
			// triggered recording of additional cameras is kept, and the proper channel is sent for
			// camera failover.
			Trace.WriteLine(string.Format("OpenRelay received on channel {0}", channel));
			// Blocks until any running tick finishes, so the expiry and event info are never
			// changed mid-tick.
			if (channelMutex.WaitOne())
			{
				needToSendStatusMessage = true;
				try
				{
					// Example: relayOpenTime 5000 keeps the relay held about 5 s from now.
					timerExpiration = DateTime.Now + TimeSpan.FromMilliseconds(relayOpenTime);
					CurrentEventInformation = currentEventInformation;
					Trace.WriteLine(string.Format("OpenRelay enabling timer on channel {0} @ {1}:{2}", channel, timerExpiration.Minute, timerExpiration.Second));
					// Enabling the timer only when it is stopped avoids restarting it on every
					// call.
					if (!timer.Enabled)
					{
						timer.Enabled = true;
					}
				}
				finally
				{
					channelMutex.ReleaseMutex();
				}
			}
			else
			{
				Trace.WriteLine(string.Format("Skipping OpenRelay received on channel {0}", channel));
			}
		}

		private void OpenRelayInternal()
		{
			if (relayMutex.WaitOne(0, false))
			{
				try
				{
					// Repeat ticks find the relay already open and only send any pending status
					// event.
					if (!relayOpen)
					{
						OpenRelayImpl();
						Trace.WriteLine("Relay click because of OpenRelayImpl()");
						relayOpen = true;
						if (needToSendStatusMessage)
						{
							needToSendStatusMessage = false;
							iMccBoardInterface.FireMccEvent(CurrentEventInformation);
						}
						Thread.Sleep(relayTimeout);
					}
					else if (needToSendStatusMessage)
					{
						needToSendStatusMessage = false;
						iMccBoardInterface.FireMccEvent(CurrentEventInformation);
					}
				}
				finally
				{
					relayMutex.ReleaseMutex();
				}
			}
		}

		private void CloseRelayInternal()
		{
			// Skips the hardware call when the relay is already closed or another switch holds
			// relayMutex.
			if (relayOpen && relayMutex.WaitOne(0, false))
			{
				try
				{
					CloseRelayImpl();
					Trace.WriteLine("Relay click because of CloseRelayImpl()");
					relayOpen = false;
					Thread.Sleep(relayTimeout);
				}
				finally
				{
					relayMutex.ReleaseMutex();
				}
			}
		}

	}
}
