/*
 * Carries out navigation for a Link value. FollowLink switches on the link, with RedirectData
 * passed through to the page builders or the password popup. Register pushes the welcome page. The
 * administration and company cases build a detail or report page through their builders and push
 * it. Change-password opens the password popup. ListEmptyException shows a no-results toast and
 * any other exception a generic error toast, so nothing propagates to the caller. A link value
 * with no case does nothing.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using System;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Exceptions;
using Xamarin.Forms;

namespace Ixtania.XForms.Utils.Enum
{
    public class Linker
    {
        public static async Task FollowLink(Link link, RedirectData redir)
        {
            switch (link)
            {
                case Link.TO_REGISTER:
                    // The OnPlatform arguments give true on iOS and false on Android and Windows
                    // Phone.
                    await App.Current.Navigation.PushAsync(new Pages.Welcome.WelcomePage(Device.OnPlatform(true, false, false))
                    {
                        BindingContext = new ViewModels.Welcome.WelcomeViewModel()
                    });
                    break;
                case Link.TO_FICHA_ADM:
                    try
                    {
                        var page = await ViewModels.Admin.AdminPageBuilder.Build(DependencyService.Get<Data.Interfaces.Admin.IAdminService>(), redir);
                        await App.Current.Navigation.PushAsync(page);
                    }
                    catch (ListEmptyException)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("No se han encontrado resultados para el NIF solicitado");
                    }
                    catch (Exception)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("Error inesperado");
                    }
                    break;
                case Link.TO_FICHA_EMP:
                    try
                    {
                        Pages.Company.CompanyMasterPage page = await ViewModels.Company.CompanyDetailPageBuilder.Build(DependencyService.Get<Data.Interfaces.Company.ICompanyDetailService>(), redir);
                        // Company builders may return null; the page is then not pushed and no
                        // toast appears, while the administration cases push whatever their
                        // builder returns.
                        if (page != null)
                        {
                            await App.Current.Navigation.PushAsync(page);
                        }
                    }
                    catch (ListEmptyException)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("No se han encontrado resultados para el CIF solicitado");
                    }
                    catch (Exception)
                    {
                        // The company cases use the short toast for unexpected errors, whereas the
                        // administration cases use the long one.
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextShortDuration("Error inesperado");
                    }
                    break;
                case Link.TO_INF_ADM:
                    try
                    {
                        var page = await ViewModels.Admin.AdminPageBuilder.BuildToReport(DependencyService.Get<Data.Interfaces.Admin.IAdminService>(), redir);
                        await App.Current.Navigation.PushAsync(page);
                    }
                    catch (ListEmptyException)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("No se han encontrado resultados para el NIF solicitado");
                    }
                    catch (Exception)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("Error inesperado");
                    }
                    break;
                case Link.TO_INF_EMP:
                    try
                    {
                        Pages.Company.CompanyMasterPage page = await ViewModels.Company.CompanyDetailPageBuilder.BuildToReport(DependencyService.Get<Data.Interfaces.Company.ICompanyDetailService>(), redir);
                        if (page != null)
                        {
                            await App.Current.Navigation.PushAsync(page);
                        }
                    }
                    catch (ListEmptyException)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextLongDuration("No se han encontrado resultados para el CIF solicitado");
                    }
                    catch (Exception)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextShortDuration("Error inesperado");
                    }
                    break;
                case Link.TO_CHANGE_PASS:
                    try
                    {
                        // Only an exception thrown while opening the popup reaches this catch;
                        // outcomes inside the popup are handled by PasswordDialog itself.
                        App.Current.ShowChangePasswordPopUp(redir);
                    }
                    catch (Exception)
                    {
                        DependencyService.Get<Data.Interfaces.Platform.IToast>().ToastForTextShortDuration("Error inesperado");
                    }
                    break;
            }
        }
    }
}
