/*
 * Lets the user send a research request for a phone number. The phone entry's button runs a
 * contact lookup that writes the picked number into the view model's Telefono. The demand button
 * asks the view model to run DemandResearch, and on success confirms and leaves the page.
 */
using System;

using Ixtania.XForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Research;
using Ixtania.XForms.Data.Interfaces.Platform.Model;
using Ixtania.XForms.Localization;
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data;

namespace Ixtania.XForms.Pages.Research
{
    public abstract class ResearchPageXaml : ModelBoundContentPage<ResearchViewModel>
    {
    }

    public partial class ResearchPage : ResearchPageXaml
    {
        public ResearchPage ()
        {
            InitializeComponent ();

            telephoneEntry.buttonAction = () => {
                AddressEventHandler ();
            };

            BtnDemandResearch.Clicked += (s, e) => {
                SaveEventHandler ();
            };
       

        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
        }

        async void SaveEventHandler ()
        {
            telephoneEntry.SetEntryUnfocus ();
            nombreEntry.SetEntryUnfocus ();

            // On false the page stays open. On true the OK dialog is awaited before the pop, so
            // the page closes only after the dialog is dismissed.
            if (await ViewModel.DemandResearch ()) {
                await xf.popups.PageExtension.DisplayOkDialog (this, "",TextResources.Research_Ok);
                await this.Navigation.PopAsync ();
            }
        }

        async void AddressEventHandler ()
        {
            telephoneEntry.SetEntryUnfocus ();
            nombreEntry.SetEntryUnfocus ();

            List<ContactModel> contacts = new List<ContactModel> ();

            string selectedTelephoneNumber = "";

            // Only the iOS action is given, so contacts stays empty on other platforms and the
            // picker below always runs there. When the iOS list has entries, no number is picked
            // and Telefono is left as it was.
            Device.OnPlatform (() => {
                contacts = GetContacts_iOS ();
            });

            if (contacts.Count == 0) {
                try {
                    //Abrir Directio de Contactos	
                    selectedTelephoneNumber = await DependencyService.Get<IContactService> ().OpenAddress ();
                } catch (Exception ex) {
                    // A failed picker is handled like a cancelled one: null skips the assignment
                    // below.
                    selectedTelephoneNumber = null;
                }
            }

            if (!String.IsNullOrEmpty(selectedTelephoneNumber)) {

                // Trim strips surrounding whitespace, so " 555 " is stored as "555".
                ViewModel.Telefono = selectedTelephoneNumber.Trim ();

            }
        }

        public List<ContactModel> GetContacts_iOS ()
        {
            return DependencyService.Get<IContactService> ().OpenAddress_iOS ();
        }
    }
}
