namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public enum LocationRequestStatus
	{
		USER_CANCELLED,
		UNABLE_TO_ACTIVATE_SETTINGS,
		/// <summary>
		/// Also covers the case where neither GPS nor network provider is on.
		/// </summary>
		LOCATION_TIMED_OUT, //unable to requeste last known location, or neither GPS or Network providers are enabled.
		OK
	}
}
