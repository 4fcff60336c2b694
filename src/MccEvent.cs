namespace SelvoVan.Interfaces.AlarmWatchPlugIns.AWPICMcc.AWPICMccInterface
{
	/// <summary>
	///  event used to pass the custom argument class back to the event sink
	/// </summary>
	public delegate void MccEvent(object sender, MccEventArgs e);
}
