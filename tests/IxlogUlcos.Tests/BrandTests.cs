using System.Drawing;
using System.Globalization;
using System.Resources;
using DrareNo;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class BrandTests
    {
        [Fact]
        public void BrandStringsAndBitmapsComeFromTheResources()
        {
            BrandManager.Override(null);
            Assert.False(string.IsNullOrEmpty(BrandManager.GetString("COMPANY_NAME")));
            Assert.Equal(Color.White, BrandManager.GetColor("AD_ROTATION_NEUTRAL_COLOR"));
            Assert.NotNull(BrandManager.GetBitmap("companyIcon"));
        }
    }
}
