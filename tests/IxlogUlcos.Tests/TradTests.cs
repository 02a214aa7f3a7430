using System.Globalization;
using System.Threading;
using TRANSLATIONS;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class TradTests
    {
        // No fr/es texts are in the tree: those cultures fall back to the neutral English resources.
        [Theory]
        [InlineData("en-US")]
        [InlineData("fr-FR")]
        [InlineData("es-ES")]
        public void LookupsFollowTheCultureAndFallBackToNeutral(string culture)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Trad trad = new Trad(new CultureInfo(culture));
                Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("Online", trad.diverse(Trad.miscellaneous.ONLINE));
                Assert.Equal("X is running. Close it first", Trad.GetString("APP_NOT_SAFE_TO_CLOSE_DETAILS", "X"));
                Assert.Equal("PLEASE WAIT\r\nCONNECTING...", Trad.GetString("IXL_PLEASE_WAIT_CONNECTING"));
                Trad.Unload();
                Assert.Equal("FEATURE SUPPORTED SINCE FIRMWARE: {0}", Trad.GetString("APP_FEATURE_SUPPORTED_SINCE_FIRMWARE_XYZ"));
                Assert.Null(trad.functionResources("NO_SUCH_KEY"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
