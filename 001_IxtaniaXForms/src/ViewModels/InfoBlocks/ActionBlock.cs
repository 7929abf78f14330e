/*
 * An info block with a Type string, drawn as a button block.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class ActionBlock : InfoBlock
	{
		public string Type { get; set; }
	}
}
