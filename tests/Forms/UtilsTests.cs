/*
 * Pins LinkRecognizer's mapping from server link codes to Link values, and NumericFormatter's euro
 * formatting under the Spanish culture.
 */
using System.Globalization;
using Ixtania.XForms.Utils;
using Ixtania.XForms.Utils.Enum;
using Xunit;

namespace Ixtania.Tests.Forms
{
    public class UtilsTests
    {
        /// <summary>
        /// Short and long codes map to the same Link. Matching is case-sensitive, so lowercase
        /// to_emp gives TO_NOWHERE, as null does.
        /// </summary>
        [Theory]
        [InlineData("TO_ADM", Link.TO_FICHA_ADM)]
        [InlineData("TO_FICHA_ADM", Link.TO_FICHA_ADM)]
        [InlineData("TO_INF_ADM", Link.TO_INF_ADM)]
        [InlineData("TO_EMP", Link.TO_FICHA_EMP)]
        [InlineData("TO_FICHA_EMP", Link.TO_FICHA_EMP)]
        [InlineData("TO_INF_EMP", Link.TO_INF_EMP)]
        [InlineData("TO_REG", Link.TO_REGISTER)]
        [InlineData("TO_CLI", Link.TO_CLIENT)]
        [InlineData("TO_RENOV", Link.TO_CLIENT_RENEW)]
        [InlineData("TO_CHANGE_PASS", Link.TO_CHANGE_PASS)]
        [InlineData("to_emp", Link.TO_NOWHERE)]
        [InlineData(null, Link.TO_NOWHERE)]
        public void LinkCodesAreRecognized(string code, Link expected)
        {
            Assert.Equal(expected, LinkRecognizer.Recognize(code));
        }

        [Fact]
        public void EurosAreFormattedTheSpanishWayWithoutZeroCents()
        {
            var culture = CultureInfo.CurrentCulture;
            // The culture is swapped only for this test and restored in finally, so later tests in
            // the same process keep the culture they had.
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                // The input 1234.5 is parsed with a decimal point and printed with a thousands
                // point and a decimal comma. A whole amount like 12 drops the ",00". Text that is
                // no number, n.d, only has its point turned into a comma.
                Assert.Equal("1.234,50 €", NumericFormatter.FormatEuros("1234.5"));
                Assert.Equal("12 €", NumericFormatter.FormatEuros("12"));
                Assert.Equal("n,d", NumericFormatter.FormatEuros("n.d"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
