/*
 * Value container whose Dato holds raw JSON, parsed by ParsedData into Value objects on each read,
 * and which exposes child groups from one of two levels.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class Values
	{
		IList<Value> testData;
		public bool IsScrollIcon { get; set; }
		/// <summary>
		/// An assigned list overrides Dato; otherwise a null Dato gives an empty list, JSON
		/// starting with '[' after leading whitespace a list, anything else a single Value.
		/// </summary>
		public IList<Value> ParsedData
		{
			get{
				if (testData != null)
					return testData;
				
				if (Dato == null)
					return new List<Value>();
				
				string datoStr = Dato.ToString ();
				if (!string.IsNullOrWhiteSpace(datoStr) && datoStr.TrimStart ().IndexOf ('[') == 0)
				{
					return JsonConvert.DeserializeObject<IList<Value>>(Dato.ToString()
						, new JsonConverter[] { new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd" } });
				}
				Value oneData = JsonConvert.DeserializeObject<Value> (datoStr);
				return new Value[] { oneData }.ToList ();
			}
			set {
				testData = value;
			}
		}
		public object Dato { get; set; }
		/// <summary>
		/// AGRUPACION_N2 wins over AGRUPACION_N3 when both are set; neither set gives null.
		/// </summary>
		public List<ValueGroup> Agrupacion {
			get {
                if (AGRUPACION_N2 != null)
                    return this.AGRUPACION_N2;
                if (AGRUPACION_N3 != null)
                    return this.AGRUPACION_N3;

                return null;
            }
		}
        public List<ValueGroup> AGRUPACION_N2 { get; set; }
        public List<ValueGroup> AGRUPACION_N3 { get; set; }
    }
}
