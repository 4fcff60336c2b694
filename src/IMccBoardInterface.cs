/*
 * Contract for a board: its MccBoard, relay requests routed by channel, and success or error
 * events raised back to subscribers.
 */
using System;
using MccDaq;
using SelvoVan.AlarmWatchHealthMonitorCommon;

namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	public interface IMccBoardInterface
	{
		MccBoard MccBoard { get; }
		void OpenRelay(EventInformation eventInfo, int relayOpenTime);
		event MccEvent OnMccEvent;
		void FireMccEvent(EventInformation eventInfo, Exception ex);
		void FireMccEvent(EventInformation eventInfo);
	}
}
