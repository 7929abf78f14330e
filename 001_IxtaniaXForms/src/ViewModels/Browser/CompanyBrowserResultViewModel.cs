/*
 * Turns one company list item into the values a search result row shows. The name and the Deno_B
 * denomination each become a FormattedString built against the search term. A localized prefix is
 * chosen from the item's two denomination codes, and the NIF and province are copied. The
 * constructor must assign Cod_Tipo_Deno and Cod_Vida_Deno before calling GetDenomination, which
 * reads them. HasDenomination and DenominationHeight are derived from the prefix and the
 * denomination text.
 */
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Localization;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.Company;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Browser
{
    public class CompanyBrowserResultViewModel : ICompanyResultViewModel
    {
        public string Name
        {
            get;
            private set;
        }

        public string Cod_Tipo_Deno
        {
            get;
            private set;
        }

        public string Cod_Vida_Deno
        {
            get;
            private set;
        }

        public FormattedString FormattedName
        {
            get;
            private set;
        }

        public string DenominationType
        {
            get;
            private set;
        }

        public string Denomination
        {
            get;
            private set;
        }

        public FormattedString FormattedDenomination
        {
            get;
            private set;
        }

        public FormattedString FullDenomination
        {
            get;
            private set;
        }

        public string CIF
        {
            get;
            private set;
        }

        public string Provincia
        {
            get;
            private set;
        }

        public CompanyListItem CompanyItem
        {
            get;
            private set;
        }

        public bool HasDenomination
        {
            get
            {
                // False when either the prefix or the denomination text is null or empty; both are
                // needed.
                return !(string.IsNullOrEmpty(this.DenominationType) || string.IsNullOrEmpty(this.Denomination));
            }
        }

        public double DenominationHeight
        {
            get
            {
                // Gives 45 when HasDenomination is true and 0 otherwise.
                return (this.HasDenomination) ? 45 : 0;
            }
        }

        public CompanyBrowserResultViewModel(CompanyListItem source, string searchTerm)
        {
            this.CompanyItem = source;
            this.Cod_Tipo_Deno = source.Cod_Tipo_Deno;
            this.Cod_Vida_Deno = source.Cod_Vida_Deno;

            Name = source.Nombre;
            FormattedName = FormattedMatchTextGenerator.GenerateFormatting(source.Nombre, searchTerm);

            // GetDenomination reads the two code properties set just above, so it has to run after
            // them.
            DenominationType = GetDenomination();
            Denomination = source.Deno_B;
            FormattedDenomination = FormattedMatchTextGenerator.GenerateFormatting(source.Deno_B, searchTerm);

            // With no prefix, FullDenomination becomes an empty FormattedString through the
            // implicit conversion from string, even when Deno_B has text. Otherwise the prefix is
            // added at the start of the formatted denomination.
            if (string.IsNullOrEmpty(this.DenominationType))
            {
                FullDenomination = "";
            }
            else
            {
                FullDenomination = FormattedMatchTextGenerator.AddAtStart(FormattedDenomination, DenominationType);
            }

            CIF = source.NIF;
            Provincia = source.Provincia;
            
        }

        /// <summary>
        /// Chooses a localization key from the code pair. Codes "10" and "40" ignore Cod_Vida_Deno.
        /// "50" needs vida "00", and "00" needs vida "90". For example, "50" with vida "00" uses
        /// the TipoDeno50VidaDeno00Prefix key, while "50" with vida "01" breaks out of the switch.
        /// </summary>
        public string GetDenomination()
        {
            switch (Cod_Tipo_Deno)
            {
                case "10":
                    {
                        return DependencyService.Get<ILocalizationService>().TryTranslate("TipoDeno10Prefix");
                    }
                case "40":
                    {
                        return DependencyService.Get<ILocalizationService>().TryTranslate("TipoDeno40Prefix");
                    }
                case "50":
                    {
                        switch (Cod_Vida_Deno)
                        {
                            case "00":
                                {
                                    return DependencyService.Get<ILocalizationService>().TryTranslate("TipoDeno50VidaDeno00Prefix");
                                }
                        }
                        break;
                    }

                case "00":
                    {
                        switch (Cod_Vida_Deno)
                        {
                            case "90":
                                {
                                    return DependencyService.Get<ILocalizationService>().TryTranslate("TipoDeno00VidaDeno90Prefix");
                                }
                        }
                        break;
                    }

            }

            // Reached for every code pair not listed, including null codes, which match no case;
            // an empty prefix makes HasDenomination false.
            return "";
        }
    }
    }
