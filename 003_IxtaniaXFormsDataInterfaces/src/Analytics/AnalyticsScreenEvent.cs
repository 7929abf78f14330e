/*
 * Fixed catalogue of analytics events for screen actions, each a category, action and label triple
 * in the same order as the analytics service's TrackEvent parameters. Instances come only from the
 * static properties, since the constructor is private.
 */
namespace Ixtania.XForms.Data.Interfaces.Analytics
{
    public class AnalyticsScreenEvent
    {
        public string Category { get; private set; }
        public string Action { get; private set; }
        public string Label { get; private set; }

        /// <summary>
        /// Private so the set of events stays the one listed below; values cannot change after
        /// construction because the setters are private too.
        /// </summary>
        private AnalyticsScreenEvent(string category, string action, string label)
        {
            Category = category;
            Action = action;
            Label = label;
        }

        /// <summary>
        /// Each getter returns a new instance on every read, so two reads are never the same
        /// reference; compare Category, Action and Label instead.
        /// </summary>
        public static AnalyticsScreenEvent BrowserDeleteHistoryEntryEvent { get { return new AnalyticsScreenEvent("buscador", "arrastrar", "eliminar búsqueda"); } }
        public static AnalyticsScreenEvent ReportRaiEvent { get { return new AnalyticsScreenEvent("informes", "consultar", "consultar rai"); } }
        public static AnalyticsScreenEvent ReportEbeEvent { get { return new AnalyticsScreenEvent("informes", "consultar", "consultar ebe"); } }
        public static AnalyticsScreenEvent ReportIciredEvent { get { return new AnalyticsScreenEvent("informes", "consultar", "consultar icired"); } }
        public static AnalyticsScreenEvent ReportRijEvent { get { return new AnalyticsScreenEvent("informes", "consultar", "consultar rij"); } }
        public static AnalyticsScreenEvent ReportViewOptionsEvent { get { return new AnalyticsScreenEvent("informes", "opciones", "abrir opciones"); } }
        public static AnalyticsScreenEvent CardViewOptionsEvent { get { return new AnalyticsScreenEvent("ficha", "opciones", "abrir opciones"); } }
        public static AnalyticsScreenEvent BrowserCompanyFilterEvent { get { return new AnalyticsScreenEvent("buscador", "filtrar", "filtro empresas"); } }
        public static AnalyticsScreenEvent BrowserSelfEmployedFilterEvent { get { return new AnalyticsScreenEvent("buscador", "filtrar", "filtro autonomos"); } }
        public static AnalyticsScreenEvent BrowserProvinceFilterEvent { get { return new AnalyticsScreenEvent("buscador", "filtrar", "filtro provincias"); } }
        public static AnalyticsScreenEvent MenuViewEvent { get { return new AnalyticsScreenEvent("menu", "pulsar", "abrir menu lateral"); } }
    }
}
