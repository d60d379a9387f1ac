using System;
using System.Globalization;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// Formats a date and time by a date field's picture, such as "dddd, MMMM d, yyyy" or
    /// "h:mm am/pm", in the conventions of a locale.
    /// </summary>
    public static class DateTimeFromTemplateInString
    {
        /// <summary>
        /// dateTime is in seconds since 1970-01-01 UTC; it is shown in timeZone, or in the local
        /// time zone when that is null. localeCode is a culture name ("en-US", "de_DE"); an unknown
        /// one formats in the current culture.
        /// </summary>
        public static string Localize(string template, long dateTime, string localeCode, TimeZoneInfo timeZone)
        {
            DateTimeOffset utc = DateTimeOffset.FromUnixTimeSeconds(dateTime);
            DateTime value = TimeZoneInfo.ConvertTime(utc, timeZone ?? TimeZoneInfo.Local).DateTime;
            CultureInfo culture = GetCulture(localeCode);

            if (string.IsNullOrEmpty(template))
            {
                return value.ToString(culture);
            }

            return value.ToString(ToDotNetFormat(template), culture);
        }

        /// <summary>
        /// Turns the field picture's AM/PM markers into the .NET designator; the other letters mean
        /// the same in both.
        /// </summary>
        private static string ToDotNetFormat(string template)
        {
            string format = template
                .Replace("AM/PM", "tt")
                .Replace("am/pm", "tt")
                .Replace("A/P", "t")
                .Replace("a/p", "t");

            // A single-letter picture would be a standard format; "%" makes it a custom one.
            return format.Length == 1 ? "%" + format : format;
        }

        private static CultureInfo GetCulture(string localeCode)
        {
            if (!string.IsNullOrEmpty(localeCode))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(localeCode.Replace('_', '-'));
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return CultureInfo.CurrentCulture;
        }
    }
}
