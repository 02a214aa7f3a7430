/*
 * Looks up branding strings, colors and bitmaps by name for the current UI culture. An optional
 * override resource manager is tried first, and the built-in Resources table is the fallback. The
 * override is shared static state, so it affects lookups made after Override is called. GetColor
 * reads its value through GetString.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Globalization;

namespace DrareNo
{
    public static class BrandManager
    {
        private static ResourceManager overridingResourceManager;

        public static void Override(ResourceManager rm)
        {
            overridingResourceManager = rm;
        }

        public static string GetString(string name)
        {
            if (overridingResourceManager != null)
            {
                string ret = overridingResourceManager.GetString(name, CultureInfo.CurrentUICulture);
                // A null result means the override lacks this key, so lookup falls through to the
                // built-in resources; overrides can therefore be partial.
                if (ret != null)
                {
                    return ret;
                }
            }
            return Resources.ResourceManager.GetString(name, CultureInfo.CurrentUICulture);
        }

        public static Color GetColor(string key)
        {
            string value = GetString(key);

            // A key missing from both sources leaves value null, and this call then throws.
            if (!value.StartsWith("Color."))
            {
                throw new Exception();
            }
            // Drops the six-character prefix, so "Color.Red" becomes "Red" for Color.FromName.
            value = value.Substring(6);

            return Color.FromName(value);
        }

        public static Bitmap GetBitmap(string name)
        {
            if (overridingResourceManager != null)
            {
                Bitmap ret = (Bitmap)overridingResourceManager.GetObject(name, CultureInfo.CurrentUICulture);
                if (ret != null)
                {
                    return ret;
                }
            }
            return (Bitmap)Resources.ResourceManager.GetObject(name, CultureInfo.CurrentUICulture);
        }
    }
}
