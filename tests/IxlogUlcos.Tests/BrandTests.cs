/*
 * Checks BrandManager's lookups. With no override, strings, colours and bitmaps come from the
 * built-in resources, and reading a string key as a colour throws. An override resource file
 * replaces only the keys it has, and the others fall back to the built-in ones. Override(null)
 * restores the built-ins and is called again in finally because the brand is process-wide.
 */
using System;
using System.Drawing;
using System.IO;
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
            Assert.Equal("JM Concept", BrandManager.GetString("COMPANY_NAME"));
            Assert.Equal(Color.White, BrandManager.GetColor("AD_ROTATION_NEUTRAL_COLOR"));
            Assert.NotNull(BrandManager.GetBitmap("companyIcon"));
            Assert.ThrowsAny<Exception>(() => BrandManager.GetColor("COMPANY_NAME"));
        }

        [Fact]
        public void OverrideSwitchesBrandAndMissingKeysFallBackToTheBuiltInOnes()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                // The writer is disposed before Override reads the file, because ResourceWriter
                // writes its output when it closes.
                using (var w = new ResourceWriter(Path.Combine(dir, "brand.resources")))
                {
                    w.AddResource("COMPANY_NAME", "Other Co");
                    w.AddResource("companyIcon", new Bitmap(3, 3));
                }
                // Read before overriding, so the fallback value can be compared with it later.
                string url = BrandManager.GetString("GLOBAL_WEBSITE_URL");
                BrandManager.Override(ResourceManager.CreateFileBasedResourceManager("brand", dir, null));
                Assert.Equal("Other Co", BrandManager.GetString("COMPANY_NAME"));
                Assert.Equal(3, BrandManager.GetBitmap("companyIcon").Width);
                Assert.Equal(url, BrandManager.GetString("GLOBAL_WEBSITE_URL"));
                Assert.Equal(Color.White, BrandManager.GetColor("AD_ROTATION_NEUTRAL_COLOR"));
                Assert.NotNull(BrandManager.GetBitmap("bigLogo"));
                BrandManager.Override(null);
                Assert.Equal("JM Concept", BrandManager.GetString("COMPANY_NAME"));
            }
            finally
            {
                BrandManager.Override(null);
                Directory.Delete(dir, true);
            }
        }
    }
}
