using Ixtania.XForms.Data.Interfaces.UserProfile.Model;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Medias.RemoteVideo;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Utils.Extensions;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Resources;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.UserProfile
{
	public class UserViewModelBuilder
	{
        /// <summary>
        /// The response is not read; the view model always starts with no pages.
        /// </summary>
        public static UserProfileViewModel Build(UserDataResult serviceResponse)
        {
            UserProfileViewModel viewModel = new UserProfileViewModel();
            return viewModel;
        }

    }
}
