/*
 * Base for the supported boards: it holds the MccBoard and a map from channel id to MccChannel,
 * which derived constructors fill. OpenRelay hands each request to its channel. The channel later
 * reports back on its timer thread through FireMccEvent, which raises OnMccEvent with the board
 * number and a severity.
 */
using System;
using System.Collections.Generic;
using MccDaq;
using SelvoVan.AlarmWatchHealthMonitorCommon;
using EventHelper = SelvoVan.CommonClasses.EventsHelper;

// This library is NOT thread safe. Use of it on multiple threads will cause problems.
// MCC warns that only one call can be made at a time, so do not try to make threaded
// calls to it.

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	public class MccBoardInterfaceBase : IMccBoardInterface
	{
		private MccBoard mccBoard;
		public MccBoard MccBoard
		{
			get { return mccBoard; }
			protected set { mccBoard = value; }
		}

		/// <summary>
		/// Lowest channel id; board constructors register channels from here up to MaxCameraId.
		/// </summary>
		protected int MinCameraId = 1;

		/// <summary>
		/// Used in the out-of-range message and in the board constructors' loops; the shown boards
		/// set it to 8 or 24.
		/// </summary>
		private int maxCameraId = 16;
		protected int MaxCameraId
		{
			get { return maxCameraId; }
			set { maxCameraId = value; }
		}

		internal MccChannel this[int index]
		{
			get { return relayChannels[index]; }
		}

		private Dictionary<int, MccChannel> relayChannels = new Dictionary<int, MccChannel>();
		/// <summary>
		/// Dictionary.Add throws on a duplicate channel id, and the indexer throws
		/// KeyNotFoundException for an unregistered one.
		/// </summary>
		internal void AddChannel(int channelId, MccChannel mccChannel)
		{
			relayChannels.Add(channelId, mccChannel);
		}

		public MccBoardInterfaceBase(MccBoard mccBoard)
		{
			this.MccBoard = mccBoard;
		}

		private event MccEvent onMccEvent;
		public event MccEvent OnMccEvent
		{
			add { onMccEvent += value; }
			remove { onMccEvent -= value; }
		}

		#region IMccBoardInterface Members

		public void OpenRelay(EventInformation eventInfo, int relayOpenTime)
		{
			if (relayChannels.ContainsKey(eventInfo.Channel))
			{
				this[eventInfo.Channel].OpenRelay(eventInfo, relayOpenTime);
			}
			else
			{
				// An id outside the map fails the call at once, before any timer starts.
				throw (new Exception(string.Format(Properties.ResourcesAWPICMccInterface.ErrorChannelOutsideRange, eventInfo.Channel, MinCameraId, MaxCameraId)));
			}
		}

		public void FireMccEvent(EventInformation eventInfo)
		{
			MccEvent localEvent = onMccEvent;
			EventHelper.Fire(localEvent, this, new MccEventArgs(eventInfo, MccBoard.BoardNum, Properties.ResourcesAWPICMccInterface.EventSentOKMessage, Severity.Informational));
		}

		public void FireMccEvent(EventInformation eventInfo, Exception ex)
		{
			MccEvent localEvent = onMccEvent;
			EventHelper.Fire(localEvent, this, new MccEventArgs(eventInfo, MccBoard.BoardNum, ex.Message, Severity.Error));
		}

		#endregion
	}
}
