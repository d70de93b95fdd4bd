/*
 * Checks that the language test joins the culture names with the French string-table labels.
 */
using GallaZo;
using Xunit;

namespace Evmeria.Tests.GallaZo
{
    public class StringsTests
    {
        [Fact]
        public void LanguageTestReadsLabelsFromTheStringTable()
        {
            Assert.Equal("fr-FR fr North East Elevation Antenna", TestLanguages.LanguageTest("fr-FR", "fr"));
        }
    }
}
