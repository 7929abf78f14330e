/*
 * The result types derive from BaseServiceModel to get a control block with the outcome code and
 * messages and a redirect block with a target and its key.
 */
namespace Ixtania.XForms.Data.Interfaces.Common.Model
{
    public class BaseServiceModel
    {
        public ControlData Control { get; set; }
        public RedirectData Redireccion { get; set; }
    }

    /// <summary>
    /// Same two blocks as BaseServiceModel without deriving from it, so it can't be passed where a
    /// BaseServiceModel is expected.
    /// </summary>
    public class CaptureControlData{
        public RedirectData Redireccion { get; set; }
		public ControlData Control  { get; set; }
	}

	public class PermissionData{
		// advanced options
        public string Administradores { get; set; }
        public string AddCartera { get; set; }
		// demand research
		public string Investigado{ get; set; }
	}

    public class ControlData{
        public string CIF { get; set; }
        public int Resultado { get; set; }
        public int Cod_Resultado { get; set; }
        public string Des_Resultado { get; set; }
        public string Toast { get; set; }
        public string LINT { get;set; }

        /// <summary>
        /// Only a Resultado of exactly 1 counts as success; the default 0 and any other code give
        /// false.
        /// </summary>
        public bool IsOk { get { return Resultado == 1; } }
	}
    public class ListData
    {
        public PaginationData Paginacion { get; set; }
    }
    public class PaginationData
    {
        public int Totales { get; set; }
        public int Anteriores { get; set; }
        public int Tam_Pagina { get; set; }
        public int Actual { get; set; }
        public int Posteriores { get; set; }
    }
    public class RedirectData{
		public RedirectData(){}
		/// <summary>
		/// Omitting name sets LINT_NAME to the default literal, not null.
		/// </summary>
		public RedirectData(string lint, string key, string name="TESTNAME"){
			LINT = lint;
			LINT_KEY = key;
			LINT_NAME = name;
		}
        public string LINT_NAME { get; set; }
        public string LINT { get; set; }
        public string LINT_KEY { get; set; }
    }
}
