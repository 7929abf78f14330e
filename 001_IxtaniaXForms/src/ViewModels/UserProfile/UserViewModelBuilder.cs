using Ixtania.XForms.Utils;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Localization;
using Ixtania.XForms.UserProfile;

namespace Ixtania.XForms.ViewModels.UserProfile
{
	public class UserViewModelBuilder
	{
        /// <summary>
        /// The profile's view model, built from the response; it starts with no pages.
        /// </summary>
        public static UserProfileViewModel Build(UserDataResult serviceResponse)
        {
            return new UserViewModel(serviceResponse);
        }

    }
}
