namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	#region FinancialEnum

	/// <summary>
	/// Information about a financial tab group
	/// </summary>
	public enum FinancialEnum
	{
		/// <summary>
		/// NONE marks no financial tab group selected.
		/// </summary>
		NONE,
		ACTIVO_PASIVO,
		VENTAS_RESULTADOS,
		RATIOS,
		VALORES_BURSATILES_RIESGO,
		VALORES_BURSATILES,
		BASICOS
	}

	#endregion
}
