/*
 * Node in the nested display tree: a title, a header, values that may hold child groups, and
 * layout flags derived from the strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class ValueGroup
	{
		public string Literal { get; set; }
		public Cabecera cabecera { get; set; }
		public Values Valores { get; set; }
		public IList<ScaleValue> Escala { get; set; }
		public string Distribucion { get; set; }
		public string Tipo { get; set; }
		public bool HasLayout {
			get{
				return !string.IsNullOrWhiteSpace (Distribucion);
			}
		}
		public bool ChildrenHaveLayout{
			get{
				// Evaluated only after HasGroups, so Agrupacion is known non-null; true when every
				// child has a non-blank Distribucion.
				return HasGroups && Valores.Agrupacion.TrueForAll (x => x.HasLayout);
			}
		}
		public bool HasTitle {
			get{
				return !string.IsNullOrWhiteSpace (Literal);
			}
		}
		public bool HasGroups {
			get{
				// Null-safe: a missing Valores or group list counts as zero groups.
				return (Valores?.Agrupacion?.Count ?? 0) > 0;
			}
		}
		public string Introduccion { get; set; }
		public string Ayuda { get; set; }
		public WSAction Accion { get; set; }
		public bool IsIconControl { get; set; }
		public bool IsScrollIcon { get; set; }

	}
}
