/*
 * Declares one async call that fetches literals wrapped in a DecoderResult.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Decoder.Model;

namespace Ixtania.XForms.Data.Interfaces.Decoder
{
	public interface IDecoderService
	{
		Task<DecoderResult> GetLiterals();
	}
}
