// Stand-ins for the host program's shared assemblies (SelvoVan.AlarmWatchHealthMonitorCommon and
// SelvoVan.CommonClasses), which the program that loads this plug-in provides. They hold only the
// members the plug-in calls.
using System;

namespace SelvoVan.AlarmWatchHealthMonitorCommon
{
	public enum Severity
	{
		Informational,
		Error
	}

	public class EventInformation
	{
		private int channel;
		public int Channel
		{
			get { return channel; }
			set { channel = value; }
		}
	}
}

namespace SelvoVan.CommonClasses
{
	public static class EventsHelper
	{
		/// <summary>
		/// Calls every subscriber of the delegate with the arguments; a null delegate has none.
		/// </summary>
		public static void Fire(Delegate del, params object[] args)
		{
			if (del == null)
			{
				return;
			}
			foreach (Delegate subscriber in del.GetInvocationList())
			{
				subscriber.DynamicInvoke(args);
			}
		}
	}
}
