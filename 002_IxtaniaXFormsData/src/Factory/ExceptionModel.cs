/*
 * Plain data holder that pairs a cif string with a ControlData block and has no behavior of its
 * own.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Factory
{
		/// <summary>
		/// Exception model.
		/// </summary>
		public class ExceptionModel
		{
				public string cif { get; set; }

				public ControlData Control { get; set; }
        	}
}
