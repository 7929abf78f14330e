/*
 * Holds the profile's InfoGroup pages and an index that picks the current one; CurrentPage reads
 * Pages at that index.
 */
using System.Collections.Generic;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.InfoBlocks;

namespace Ixtania.XForms.ViewModels.UserProfile
{
	public class UserProfileViewModel : BaseViewModel
	{
        public IList<InfoGroup> Pages { get; set; } = new List<InfoGroup>();
        public UserProfileViewModel () : base()
		{
        }

        public InfoGroup CurrentPage
        {
            get
            {
                // Pages starts as an empty list, so reading this before any page is added, or with
                // an index out of range, throws.
                return Pages[CurrentPageIndex];
            }
        }

        public int CurrentPageIndex { get; set; } = 0;
    }
}
