/*
 * Maps layout strings from data to LayoutType values.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class LayoutDistributionsConstants
	{
		public const string CAROUSEL = "slide";
		public const string HORIZONTAL_SCROLL = "scroll";
		public const string POSICIONAMIENTO_ACTIVO_PASIVO = "activo_pasivo";
		public const string POSICIONAMIENTO_VENTAS_RESULTADOS = "ventas_resultados";
		public const string POSICIONAMIENTO_RATIOS = "ratios";

		/// <summary>
		/// The input is lower-cased before matching, so "SCROLL" gives HORIZONTAL_SCROLL. An
		/// unknown string throws UnrecognizedLayoutException, and null throws on ToLower.
		/// </summary>
		public static LayoutType GetLayout(string layoutConstant)
		{
		    switch (layoutConstant.ToLower()) {
			case CAROUSEL: return LayoutType.CAROUSEL;
			case HORIZONTAL_SCROLL: return LayoutType.HORIZONTAL_SCROLL;
			case POSICIONAMIENTO_ACTIVO_PASIVO: return LayoutType.POSICIONAMIENTO_ACTIVO_PASIVO;
			case POSICIONAMIENTO_RATIOS: return LayoutType.POSICIONAMIENTO_RATIOS;
			case POSICIONAMIENTO_VENTAS_RESULTADOS: return LayoutType.POSICIONAMIENTO_VENTAS_RESULTADOS;
			default: throw new UnrecognizedLayoutException("Layout must be a valid value.");
			}
		}

	}
}
