/*
 * Names the app screens that IGoogleAnalyticsService.TrackScreen accepts when recording a screen
 * view.
 */
namespace Ixtania.XForms.Data.Interfaces.Analytics
{
	public enum EAnalyticsScreenTrack
	{
		Login,
		CompanySearch,
		CompanyCard,
		CompanyReport,
		AdministratorSearch,
		AdministratorCard,
		AdministratorReport,
		UserData,
		ChangePassword,
		Research,
		Wallet,
		Web,
        Welcome
    }
}
