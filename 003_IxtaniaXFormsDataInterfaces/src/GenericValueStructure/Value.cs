/*
 * Generic display value from the service: text fields, chart points, a scale, a redirect and a
 * financial category. SetFinancialType maps a category name string onto FinancialEnum; the two
 * Is... flags are plain settable properties that nothing here assigns.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
    public class Value
    {
        public string Literal { get; set; }
        public string Tipo { get; set; }
        public string Url { get; set; }
        public string Valor { get; set; }
        public string Valor_2 { get; set; }
        public string Valor2 { get; set; }
        public string Id_Icono { get; set; }
        public string Valor_Google { get; set; }
        public string Titulo_X { get; set; }
        public string Titulo_Y { get; set; }
        public string Duracion { get; set; }
        public string Parametro { get; set; }
        /// <summary>
        /// Chart points whose X and Y strings the ChartValuePoint readers parse.
        /// </summary>
        public IList<ChartValuePoint> Valores { get; set; }
        public IList<ScaleValue> Escala { get; set; }
        public RedirectData Redireccion { get; set; }
        public string Editable { get; set; }
        public DatoGrafico dato_grafico { get; set; }
        public FinancialEnum FinancialType { get; set; }
        public bool IsIconControl { get; set; }
        public bool IsListItemControl { get; set; }

        /// <summary>
        /// Matches the string against each enum name exactly, case included, and stops at the first
        /// hit.
        /// </summary>
        public void SetFinancialType(string value)
        {
            // Reset first so any value not listed below, null included, leaves NONE rather than an
            // earlier type.
            FinancialType = FinancialEnum.NONE;
            // Example: "RATIOS" gives RATIOS, "ratios" gives NONE; comparisons are whole-string,
            // so checking VALORES_BURSATILES_RIESGO before VALORES_BURSATILES does not change the
            // result.
            if (value == FinancialEnum.ACTIVO_PASIVO.ToString())
            {
                FinancialType = FinancialEnum.ACTIVO_PASIVO;
                return;
            }
            if (value == FinancialEnum.VENTAS_RESULTADOS.ToString())
            {
                FinancialType = FinancialEnum.VENTAS_RESULTADOS;
                return;
            }
            if (value == FinancialEnum.RATIOS.ToString())
            {
                FinancialType = FinancialEnum.RATIOS;
                return;
            }
            if (value == FinancialEnum.VALORES_BURSATILES_RIESGO.ToString())
            {
                FinancialType = FinancialEnum.VALORES_BURSATILES_RIESGO;
                return;
            }
            if (value == FinancialEnum.VALORES_BURSATILES.ToString())
            {
                FinancialType = FinancialEnum.VALORES_BURSATILES;
                return;
            }
            if (value == FinancialEnum.BASICOS.ToString())
            {
                FinancialType = FinancialEnum.BASICOS;
                return;
            }
        }
    }
}
