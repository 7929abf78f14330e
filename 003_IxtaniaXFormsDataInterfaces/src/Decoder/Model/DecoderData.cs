/*
 * Response model carrying a list of literals, each with a numeric code, an id and its text.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Decoder.Model
{
    public class DecoderData
    {
        public int codigo { get; set; }
        public string id { get; set; }
        public string literal { get; set; }
    }

    public class DecoderResult : BaseServiceModel
    {
        public List<DecoderData> Literales { get; set; }
    }
}
