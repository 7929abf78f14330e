/*
 * Holds a private list of contact models and has no other members.
 */
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Platform.Model;
using Ixtania.XForms.ViewModels.Base;
using System.Collections.Generic;

namespace Ixtania.XForms.ViewModels.Platform
{
    class PersonViewModel
    {
        private List<ContactModel> Contactos { get; set; }



    }
}
