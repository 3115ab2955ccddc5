using System;
using System.Globalization;

namespace Utils
{
    public static class GlobalizationHelpers
    {
        /// <summary>
        /// Names the current culture and UI culture and the number and date formats they use, for
        /// an error report.
        /// </summary>
        public static string CultureInfoSummaryString()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            return "Culture: " + culture.Name + " (" + culture.EnglishName + ")" +
                "\r\nUI Culture: " + uiCulture.Name + " (" + uiCulture.EnglishName + ")" +
                "\r\nNumber Format: " + (1234567.89).ToString("N", culture) +
                "\r\nDate Format: " + culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern;
        }
    }
}
