using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Xml.Serialization;
using System.Threading;
using System.Text.RegularExpressions;
using Utils;

namespace System
{
    #region List Extensions

    public static class ListExtensions
    {
        public static T To<T>(this IEnumerable<string> strings) where T : IList<String>, new()
        {
            T new_list = new T();
            foreach (string s in strings)
            {
                new_list.Add(s);
            }
            return new_list;
        }
    }

    #endregion

    #region General Object Extensions

    public static class ObjectExtensions
    {
        /// <summary>
        /// Null source throws NullReferenceException; a duplicate without overwrite throws
        /// mid-loop, leaving earlier keys already added.
        /// </summary>
        public static void AddRange<T, S>(this Dictionary<T, S> source, Dictionary<T, S> collection, bool overwrite = false)
        {

            if (collection == null)
            {
                throw new ArgumentException("Collection is null");
            }

            foreach (var item in collection)
            {
                if (!source.ContainsKey(item.Key))
                {
                    source.Add(item.Key, item.Value);
                }
                else if(overwrite){
                    source[item.Key] = item.Value;
                }
                else
                {
                    throw new ArgumentException("Attempted to add a duplicate key to source. Key: " + item.Key);
                }
            }
        }

        /// <summary>
        /// Returns an Enum of type T for the given string.
        /// Returns the default value if the string is not a member of the Enum,
        /// unless throwExceptions is set.
        /// </summary>
        /// <param name="input">
        /// String to convert to an Enum.
        /// </param>
        /// <returns>
        /// Enum of type T.
        /// </returns>
        public static EnumType ParseEnum<EnumType>(this string input, bool throwExceptions = false) where EnumType : struct
        {
            if (!typeof(EnumType).IsEnum)
            {
                throw new ArgumentException("Generic Type 'T' must be an Enum");
            }

            // Can't parse null
            if (input == null)
            {
                throw new ArgumentNullException("input",
                    "String cannot be null!  Unable to find enum type!");
            }

            // Parse the string into Enum value 
            try
            {
                // Enum.Parse also accepts numeric strings, so IsDefined rejects numbers that are
                // not named members.
                object enumRef = (EnumType)Enum.Parse(typeof(EnumType), input, true);
                if (Enum.IsDefined(typeof(EnumType), enumRef))
                {
                    return (EnumType)enumRef;
                }
                else
                {
                    // Value is not defined in the enum
                    throw new ArgumentException("Enum is not defined with input string", "input");

                }
            }
            catch (ArgumentException)
            {
                // Both the parse failure and the undefined-value case land here as
                // ArgumentException.
                if (throwExceptions)
                {
                    throw;
                }
            }

            // Couldn't match return the default value of the enum type
            return default(EnumType);



        }

        public static EnumType ParseEnum<EnumType>(this string input, EnumType defaultValue) where EnumType : struct
        {
            try
            {
                // Calls the throwing overload so any failure, not just an unknown name, yields the
                // caller's default.
                return ParseEnum<EnumType>(input, true);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static string GetDescription(this Enum value)
        {
            var type = value.GetType();
            // GetName returns null for combined flag values or numbers with no member, giving a
            // null description.
            string name = Enum.GetName(type, value);

            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field,
                        typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }

     

    }
    #endregion

    #region Reflection Helpers

    public static class ReflectionHelpers
    {
        /// <summary>
        /// Clones all public properties from one type into another type
        /// Allows excluding virtual properties
        /// </summary>
        public static void ClonePublicPropertiesAndFields(this object o, object destination, bool excludeVirtualProperties = false)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination", "Destination cannot be null!");
            }

            Type type = o.GetType();
            Type dest = destination.GetType();

            // Only public instance properties and fields are visited; a missing or read-only
            // destination member is skipped.
            foreach (PropertyInfo prop in type.GetProperties())
            {
                // Indexers need index arguments and are left out.
                if (prop.CanRead && prop.GetIndexParameters().Length == 0)
                {
                    if (excludeVirtualProperties)
                    {
                        // Virtual getters are skipped so that overridable properties, such as lazy
                        // navigation properties, are not read.
                        if (prop.GetGetMethod() != null && prop.GetGetMethod().IsVirtual)
                        {
                            continue;
                        }
                    }


                    PropertyInfo info = dest.GetProperty(prop.Name);
                    if (info != null && info.CanWrite)
                    {
                        // Values are copied by reference; no deep copy is made, and a type
                        // mismatch throws from SetValue.
                        info.SetValue(destination, prop.GetValue(o, null), null);
                    }
                }
            }

            // Two runs: Didn't want to put this inside the other 
            //           loop in the event there are overridden properties that weren't hit
            //           didn't want to cover that edge case
            foreach (FieldInfo field in type.GetFields())
            {
                FieldInfo tofield = dest.GetField(field.Name);
                if (tofield != null)
                {
                    // Readonly destination fields are written too, because reflection SetValue
                    // bypasses readonly for instance fields.
                    tofield.SetValue(destination, field.GetValue(o));
                }
            }
        }

        public static string StackTraceFromCurrent(this object o, string locationInfo, int stackOffset = 2)
        {
            System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace();
            // Frame stackOffset is the method that called this one's caller when the default 2 is
            // used; a too-large offset yields a null frame and throws.
            MethodBase CurrentMethod = t.GetFrame(stackOffset).GetMethod();
            MethodBase CallingMethod = t.GetFrame(stackOffset + 1).GetMethod();

            return locationInfo + " (" + Thread.CurrentThread.ManagedThreadId + ")  Invoked By Method: " +
                    string.Format("{0}::{1}",
                        CurrentMethod.ReflectedType != null ? CurrentMethod.ReflectedType.Name : string.Empty,
                        CurrentMethod.Name) + " " +
                    string.Format("{0}::{1}",
                    CallingMethod.ReflectedType != null ? CallingMethod.ReflectedType.Name : string.Empty,
                    CallingMethod.Name);

        }

        public static string PrintPublicPropertiesAndFields(this object o, string seperator = "\r\n")
        {


            var sb = new StringBuilder();

            Type type = o.GetType();

            foreach (PropertyInfo prop in type.GetProperties())
            {
                // Indexers need index arguments and are left out.
                if (prop.CanRead && prop.GetIndexParameters().Length == 0)
                {
                    object result = prop.GetValue(o, null);

                    // Only parameterless delegates are invoked, and their result is printed in
                    // place of the delegate.
                    if (typeof(Delegate).IsAssignableFrom(prop.PropertyType))
                    {
                        if (
                            !prop.PropertyType.GetMethod("Invoke").GetParameters().Any()
                            )
                        {
                            object del = prop.GetValue(o, null);
                            if (del != null)
                            {
                                result = ((Delegate)del).DynamicInvoke();
                            }
                        }
                    }

                    // The separator goes between entries only, never before the first or after the
                    // last.
                    sb.Append((sb.Length > 0 ? seperator : "") + String.Format("{0}: {1}", prop.Name, result));
                }

            }

            // Two runs: Didn't want to put this inside the other 
            //           loop in the event there are overridden properties that weren't hit
            //           didn't want to cover that edge case
            foreach (FieldInfo field in type.GetFields())
            {
                object val = field.GetValue(o);
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    if (
                        !field.FieldType.GetMethod("Invoke").GetParameters().Any()
                        )
                    {
                        object del = field.GetValue(o);
                        if (del != null)
                        {
                            val = ((Delegate)del).DynamicInvoke();
                        }
                    }
                }
                sb.Append((sb.Length > 0 ? seperator : "") + String.Format("{0}: {1}", field.Name, val));

            }

            return sb.ToString();
        }

        public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
        {
            if (assembly == null) throw new ArgumentNullException("assembly");
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // A partially failed load still yields the types that did load; failed entries
                // arrive as null.
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// Returns true if a MethodInfo has an attribute for TAttribute type.
        /// </summary>
        /// <typeparam name="TAttribute">Attribute type to search for.</typeparam>
        /// <param name="property">MethodInfo to search.</param>
        /// <returns>True if the MethodInfo has a given TAttribute.</returns>
        public static bool HasAttribute<TAttribute>(this MethodInfo property) where TAttribute : Attribute
        {
            return property.GetCustomAttributes(typeof(TAttribute), false).Any();
        }


    }

    #endregion

    #region String Extensions
    public static class StringExtensions
    {
        /// <summary>
        /// Convert a character to a printable string.  Useful for printing "\r" and other
        /// control characters.
        /// </summary>
        /// <param name="c">Character to convert to a printable string</param>
        /// <returns>String representation safe to print.</returns>
        public static string ToSafeString(this char c)
        {
            if (char.IsControl(c) || char.IsWhiteSpace(c))
            {
                switch (c)
                {
                    case '\r':
                        return "\\r";
                    case '\n':
                        return "\\n";
                    case '\t':
                        return "\\t";
                    case '\a':
                        return "\\a";
                    case '\v':
                        return "\\v";
                    case '\f':
                        return "\\f";
                    default:
                        return String.Format("\\u{0:X};", (int)c);
                }
            }
            return c.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces all instances of control chars and whitespace with
        /// a replacement string
        /// </summary>
        public static string ReplaceControlWhitespace(this string s, string newString)
        {

            // CRLF is replaced first so a Windows line break yields one replacement, not two.
            s = s.Replace("\r\n", newString);
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (char.IsControl(c) || char.IsWhiteSpace(c))
                {
                    sb.Append(newString);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static string Ellipsis(this string input, int length)
        {
            if (string.IsNullOrEmpty(input) || input.Length <= length)
            {
                return input;
            }

            return input.Substring(0, length) + "...";
        }

        public static string Left(this string input, int length)
        {
            if (length <= 0 || string.IsNullOrEmpty(input))
            {
                return "";
            }

            if (input.Length < length)
            {
                return input;
            }

            return input.Substring(0, length);
        }

        /// <summary>
        /// Adds spaces between the words of a camel cased word:
        /// 'MyWord' becomes 'My Word'
        /// Also makes 'someID' into 'some ID'
        /// </summary>
        public static string Wordify(this string camelCaseWord)
        {
            // strings with no lowercase characters return identical word
            if (!Regex.IsMatch(camelCaseWord, @"[a-z]"))
            {
                return camelCaseWord;
            }

            return string.Join(" ",
                    Regex.Split(camelCaseWord, @"(?<!^)(?=[A-Z][a-z])|(?<=[a-z])(?=[A-Z])"));
        }

        /// <summary>
        /// Capitalizes the first character of a string
        /// </summary>
        public static string Capitalize(this string word)
        {
            // An empty string throws IndexOutOfRangeException on word[0].
            return word[0].ToString(CultureInfo.InvariantCulture).ToUpper() +
                word.Skip(1).Aggregate("", (s, c) => s + c);
        }

        /// <summary>
        /// Converts a string to Proper Casing which means first letters of each word in the string are capitalized
        /// </summary>
        /// <returns>returns the entered string as Proper Cased</returns>
        public static string ToProper(this string text)
        {

            var currentCulture = Thread.CurrentThread.CurrentCulture;
            // Lowercasing first lets ToTitleCase recase words that were all caps, which it
            // otherwise leaves alone.
            return currentCulture.TextInfo.ToTitleCase(text.ToLower());
        }

        public static string PriceDollarAmount(this string word)
        {
            int index = word.LastIndexOf('.');
            // With no dot, both this and PriceCentAmount return the whole string.
            if (index == -1)
            {
                return word;
            }
            return word.Substring(0, index);
        }

        public static string PriceCentAmount(this string word)
        {
            int index = word.LastIndexOf('.');
            if (index == -1)
            {
                return word;
            }
            return word.Substring(index + 1);
        }

        public static string InjectHTMLPTags(this string input)
        {
            return "<p>" + input
                .Replace(Environment.NewLine + Environment.NewLine, "</p><p>")
                .Replace(Environment.NewLine, "<br />")
                .Replace("</p><p>", "</p>" + Environment.NewLine + "<p>")
                + "</p>";
        }

        public static string StripHTML(this string input)
        {
            // Lazy match removes each tag up to its first closing bracket, including tags spanning
            // lines.
            return Regex.Replace(input, @"<(.|\n)*?>", string.Empty);
        }

        public static string ToMySQLEscapedStrings(this string input)
        {
            return input.Replace(@"\", @"\\").Replace(@"'", @"''");
        }

        /// <summary>
        /// Replaces invalid filenname chars with a valid replacement
        /// </summary>
        /// <param name="name">The filename</param>
        /// <param name="replacement">string to replace each invalid char with</param>
        public static string ReplaceInvalidFileNameChars(this string name, string replacement = "_")
        {
            // Each invalid character yields one replacement, since Split makes one gap per
            // separator.
            return string.Join(replacement, name.Split(Path.GetInvalidFileNameChars()));
        }

        public static string HexToString(this string input)
        {
            string output = "";
            // Expects an even length; an odd trailing digit makes Substring throw.
            for (int i = 0; i < input.Length; i += 2)
            {
                var str = char.ConvertFromUtf32(Convert.ToInt32(input.Substring(i, 2), 16));
                output += str;
            }
            return output;
        }

        public static string StringToHex(this string input)
        {
            int[] values = input.ToCharArray().Select(Convert.ToInt32).ToArray();
            string result = values.Select(value => string.Format("{0:X2}", value)).
                    Aggregate("", (current, hexOutput) => current + hexOutput);
            return result;
        }

        /// <summary>
        /// Returns a CSV escaped string based on the passed in value
        /// </summary>
        public static string GetCSVSafeValue(this object value)
        {
            // Values with a comma, quote or line break are quoted, their own quotes doubled.
            if (value.ToString().IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" +
                                value.ToString().Replace("\"", "\"\"") + "\"";
                
            }

            return value.ToString();
        }

        /// <summary>
        /// Converts a string to float, but also replaces decimal text separator if it doesn't match the current CurrentCulture in case the data came from a source using the wrong separator
        /// </summary>
        public static float ToFloatReplaceDecimalChar(
                this string valToParse)
        {
            // Any dot becomes a comma here, so a thousands separator in "1.234,5" would break
            // parsing.
            if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && valToParse.Contains(@"."))
            {
                valToParse = valToParse.Replace('.', ',');
            }
            else if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." && valToParse.Contains(@","))
            {
                valToParse = valToParse.Replace(',', '.');
            }
            return float.Parse(valToParse);
        }

        public static double ToDoubleReplaceDecimalChar(
                this string valToParse)
        {
            if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," && valToParse.Contains(@"."))
            {
                valToParse = valToParse.Replace('.', ',');
            }
            else if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." && valToParse.Contains(@","))
            {
                valToParse = valToParse.Replace(',', '.');
            }
            return double.Parse(valToParse);
        }

        /// <summary>
        /// Returns a connection string based on a file name
        /// </summary>
        public static string GetSQLiteConnectionString(string filename, bool failIfMissing = true)
        {
            // An empty string when false, so the option is left out rather than set to False.
            var failString = failIfMissing ? "FailIfMissing=True;" : "";
            // try to test for UNC path
            try
            {
                Uri test = new Uri(filename);
                if (test.IsUnc)
                {
                    // A UNC Uri keeps the host in the string, so the leading backslashes are added
                    // back here.
                    return "Data Source=\"\\\\" + filename + "\"; Synchronous=Off; Cache Size=1048576; " + failString +
                        " Legacy Format=False; auto_vacuum=1";
                }

            }
            catch
            {
            }
            return "Data Source=\"" + filename + "\"; Synchronous=Off; Cache Size=1048576; " + failString +
                        " Legacy Format=False; auto_vacuum=1";


        }
    }
    #endregion

    #region WebRequest Extensions

    /// <summary>
    /// Sends web requests with retries; an ICancelRequest can be
    /// passed to SendWithRetry to cancel the retries early
    /// </summary>
    public static class WebRequestExtensions
    {
        public static WebResponse SendWithRetry(this HttpWebRequest r, int retryCount = 3, bool throwAfterRetries = false, ICancelRequest cancelControl = null)
        {
            // if a cancel control is provided, use it to cancel the loop early
            bool cancel = false;
            if (cancelControl != null)
            {
                // An already-cancelled control skips the loop, and the method returns null without
                // sending.
                cancel = cancelControl.Cancelled;
            }

            if (cancelControl != null)
            {
                // The handler stays attached to cancelControl after this method returns.
                cancelControl.Cancel += () => cancel = true;
            }
            int retries = 0;

            WebResponse resp = null;

            // Cancellation is read before each attempt; an in-flight GetResponse is not
            // interrupted.
            while (retries < retryCount && !cancel)
            {
                try
                {
                    resp = r.GetResponse();
                    // Any non-WebException escapes without retrying.
                    break;
                }
                catch (WebException ex)
                {
                    retries++;

                    // On the last failed try the error response, which may be null, is returned
                    // unless throwAfterRetries rethrows.
                    if (retries == retryCount)
                    {
                        if (throwAfterRetries)
                        {
                            throw;
                        }

                        resp = ex.Response;
                    }
                    else
                    {
                        // A sent request answers again with its first result, so the next try
                        // goes out as a fresh copy; an error response is closed.
                        if (ex.Response != null)
                        {
                            ex.Response.Close();
                        }

                        r = Renew(r);
                    }
                }

            }
            return resp;

        }

        /// <summary>
        /// A new request with the address, method, headers and settings of r; a request whose
        /// body was written is returned as it is, since the body can't be sent again.
        /// </summary>
        private static HttpWebRequest Renew(HttpWebRequest r)
        {
            if (r.ContentLength > 0)
            {
                return r;
            }

            var copy = (HttpWebRequest)WebRequest.Create(r.RequestUri);
            copy.Method = r.Method;
            copy.Accept = r.Accept;
            copy.ContentType = r.ContentType;
            copy.UserAgent = r.UserAgent;
            copy.Referer = r.Referer;
            copy.Timeout = r.Timeout;
            copy.ReadWriteTimeout = r.ReadWriteTimeout;
            copy.Credentials = r.Credentials;
            copy.Proxy = r.Proxy;
            copy.CookieContainer = r.CookieContainer;
            foreach (string name in r.Headers)
            {
                if (!WebHeaderCollection.IsRestricted(name))
                {
                    copy.Headers[name] = r.Headers[name];
                }
            }
            return copy;
        }

    }

    #endregion

    #region DateTime Extensions

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Returns the minimum date that can be stored by MySQL for a Timestamp
        /// </summary>
        public static DateTime MinMySQLTimestampValue()
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Returns the max date that can be stored by MySQL for a Timestamp
        /// </summary>
        public static DateTime MaxMySQLTimetampValue()
        {
            return new DateTime(2038, 1, 18, 0, 0, 0, DateTimeKind.Utc);
        }

        public static string GMT(this DateTime dt)
        {
            return dt.ToString(@"ddd, dd MMM yyyy HH:mm:ss \G\M\T", CultureInfo.InvariantCulture);
        }

        public static string ToDaySuffixString(this DateTime date, string format)
        {
            string suffix = "";
            // Days 11-13 fall through to "th" because only the listed days take other suffixes.
            if (date.Day == 1 || date.Day == 21 || date.Day == 31)
            {
                suffix = "st";
            }
            else if (date.Day == 2 || date.Day == 22)
            {
                suffix = "nd";
            }
            else if (date.Day == 3 || date.Day == 23)
            {
                suffix = "rd";

            }
            else
            {
                suffix = "th";
            }

            var lastDIndex = format.LastIndexOf('d');
            // The suffix is inserted after the last 'd' in the format; a format with no 'd' has
            // lastDIndex -1, so the suffix is prefixed. A one-character piece takes a leading '%' so
            // it is read as a custom format, not a standard one.
            Func<string, string> custom = piece => piece.Length == 1 ? "%" + piece : piece;
            var asString = date.ToString(custom(format.Substring(0, lastDIndex + 1))) + suffix +
                            (format.Length > (lastDIndex + 1) ? date.ToString(custom(format.Substring(lastDIndex + 1))) : "");
            return asString;
        }

        public static string ToMySQLString(this DateTime date)
        {
            return "'" + date.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }

        public static string ToShortMySQLString(this DateTime date)
        {
            return "'" + date.ToString("yyyy-MM-dd") + "'";
        }

        public static string ToShortMySQLStringNoQuotes(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }

        public static string ToMySQLStringNoQuotes(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static DateTime StartOfDay(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day);
        }

        public static DateTime EndOfDay(this DateTime date)
        {
            // Ends at 23:59:59.999; ticks later in that last millisecond are not covered.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }

        /// <summary>
        /// Returns the date of the most recent startOfWeek day on or before the passed in date
        /// </summary>
        /// <param name="startOfWeek">The day of the week that should be returned as the start of the week</param>
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = (int)dt.DayOfWeek - (int)startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            // Example: Wednesday with Monday as start gives diff 2, returning Monday at midnight.
            return dt.AddDays(-1 * diff).Date;
        }

        public static DateTime EndOfWeek(this DateTime dt)
        {
            // Returns midnight seven days after dt's date, not a day relative to the week start.
            return new DateTime(dt.Year, dt.Month, dt.Day).AddDays(7);
        }

        public static DateTime StartOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
        }

        public static DateTime EndOfMonth(this DateTime dt)
        {
            int days = DateTime.DaysInMonth(dt.Year, dt.Month);
            // Returns midnight of the last day, so times later that day are outside this value.
            return new DateTime(dt.Year, dt.Month, days, 0, 0, 0, 0);
        }

        public static DateTime StartOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 1, 1, 0, 0, 0);
        }

        public static DateTime EndOfYear(this DateTime dt)
        {
            return EndOfMonth(new DateTime(dt.Year, 12, 1));
        }

        public static DateTime ParseMilitaryTime(this DateTime dt, string time)
        {
            if (string.IsNullOrEmpty(time) || time.Length < 4)
            {
                throw new ArgumentException("Invalid Military time specified.  Must be in format 0000");
            }

            // Only the first four characters are read; non-digits there make int.Parse throw
            // FormatException.
            int hour = int.Parse(time.Substring(0, 2));
            int min = int.Parse(time.Substring(2, 2));

            if (hour >= 24)
            {
                throw new ArgumentException("Invalid hour");
            }

            if (min >= 60)
            {
                throw new ArgumentException("Invalid minute");
            }

            return new DateTime(dt.Year, dt.Month, dt.Day, hour, min, 0);

        }

        /// <summary>
        /// Converts a date to a friendly formatted relative time string
        /// eg:
        /// 5 minutes ago
        /// 3 days ago
        /// </summary>
        public static string ToRelativeDateString(this DateTime theDate)
        {
            // The ticks are subtracted without checking Kind, so theDate is assumed to be local
            // time.
            return new TimeSpan(DateTime.Now.Ticks - theDate.Ticks).ToRelativeDateString(false);
        }

        /// <summary>
        /// Converts a date to a friendly formatted relative time string
        /// eg:
        /// 5 minutes ago
        /// 3 days ago
        /// </summary>
        public static string ToUTCRelativeDateString(this DateTime theDate)
        {
            return new TimeSpan(DateTime.UtcNow.Ticks - theDate.Ticks).ToRelativeDateString(false);
        }

        /// <summary>
        /// The friendly phrase for how long ago a span was, from seconds up to years, such as
        /// "5 minutes ago"; capitalize starts it with a capital letter.
        /// </summary>
        public static string ToRelativeDateString(this TimeSpan span, bool capitalize)
        {
            string text;
            if (span.TotalMinutes < 1)
                text = span.Seconds == 1 ? "one second ago" : span.Seconds + " seconds ago";
            else if (span.TotalMinutes < 2)
                text = "a minute ago";
            else if (span.TotalHours < 1)
                text = span.Minutes + " minutes ago";
            else if (span.TotalHours < 2)
                text = "an hour ago";
            else if (span.TotalDays < 1)
                text = span.Hours + " hours ago";
            else if (span.TotalDays < 2)
                text = "yesterday";
            else if (span.TotalDays < 30)
                text = span.Days + " days ago";
            else if (span.TotalDays < 365)
            {
                int months = span.Days / 30;
                text = months <= 1 ? "one month ago" : months + " months ago";
            }
            else
            {
                int years = span.Days / 365;
                text = years <= 1 ? "one year ago" : years + " years ago";
            }
            return capitalize ? char.ToUpper(text[0]) + text.Substring(1) : text;
        }

        // Epoch times are used on Javascript code
        public static TimeSpan ToEpochTimeSpan(this DateTime date)
        {
            // Epoch has Kind Unspecified and is subtracted as raw ticks, so date should already be
            // UTC for JavaScript use.
            DateTime epochTime = new DateTime(1970, 1, 1);
            return new TimeSpan(date.Ticks - epochTime.Ticks);
        }

        public static double ToJSMilliseconds(this DateTime date)
        {
            return date.ToEpochTimeSpan().TotalMilliseconds;
        }

        public static DateTime UTCtoCST(this DateTime dt)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(dt, TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time"));
        }

        public static DateTime CSTtoUTC(this DateTime dt)
        {
            // Only the whole-hour part of the offset is applied, and dt is treated as Central time
            // for the offset lookup.
            return dt.AddHours(TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time").GetUtcOffset(dt).Hours * -1);
        }

        /// <summary>
        /// Serializes a date as ISO 8601 format
        /// </summary>
        public static string ToISO8601(this DateTime dt)
        {
            return dt.ToString("o");
        }

        public static IEnumerable<DateTime> ToDayRangeEnumerator(this DateTime startDate, DateTime endDate)
        {
            // Inclusive of both ends by whole days; an end before the start gives a negative count
            // and Range throws.
            return Enumerable.Range(0, (endDate - startDate).Days + 1)
                .Select(d => startDate.AddDays(d));
        }

        public static string ToShortDateShortTimeString(this DateTime dt)
        {
            return dt.ToString("g");
        }

        public static string ToShortDateLongTimeString(this DateTime dt)
        {
            return dt.ToString("G");
        }

    }

    #endregion

    #region Exception Extensions

    public static class ExceptionExtensions
    {
        public static string GetErrorMessage(this Exception ex, bool includeStackTrace)
        {
            StringBuilder message = new StringBuilder();

            BuildErrorMessage(ex, includeStackTrace, ref message);

            return message.ToString();
        }

        static void BuildErrorMessage(Exception ex, bool includeStackTrace,
                                      ref StringBuilder msg)
        {
            if (ex != null)
            {
                msg.Append(ex.Message);
                if (ex.InnerException != null)
                {
                    msg.Append(Environment.NewLine);
                    msg.Append(Environment.NewLine);
                    // Inner messages are written before this exception's own stack trace, so
                    // traces read innermost first.
                    BuildErrorMessage(ex.InnerException, includeStackTrace, ref msg);

                    if (includeStackTrace)
                    {
                        msg.AppendLine("--- End of inner exception stack trace ---");
                    }
                }

                if (includeStackTrace)
                {
                    msg.Append(Environment.NewLine);
                    msg.Append(Environment.NewLine);
                    msg.Append(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Returns a concise formatted string for the Exception, exceptions class name plus the file name from the .PDB file (if available) as well as the method name 
        /// and line number of the code that caused the Exception
        /// </summary>
        public static string GetConciseDescription(this Exception ex, bool includeHResult = false)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            StringBuilder sb = new StringBuilder();

            // include exception type
            sb.Append(ex.GetType().Name);

            if (includeHResult)
            {
                // combine all exception that indicate HResult
                Regex hresultprops = new Regex("^(ErrorCode|HResult)$", RegexOptions.IgnoreCase);
                foreach (var prop in ex.GetType().GetProperties())
                {
                    // Indexed properties are skipped because GetValue with no index arguments
                    // would throw for them.
                    if (hresultprops.Match(prop.Name).Success && prop.CanRead && prop.GetIndexParameters().Length == 0)
                    {
                        var val = prop.GetValue(ex, new object[] { });
                        if (val != null)
                        {
                            string s = val.ToString();
                            // A value whose ToString returns its type's full name carries no
                            // useful text, so it is left out.
                            if (s != val.GetType().FullName)
                            {
                                sb.AppendFormat(" {0}={1}", prop.Name, s);
                            }
                        }
                    }
                }
            }


            // find file/method info and line number in the stack trace (available with a .PDB symbol file)
            Regex reMethodInfo = new Regex(@"at\s+.+\.(?<methodname>[^)]+)\(.*\)\s+in\s+.+\\(?<filename>[^:\\]+):line\s+(?<linenumber>[0-9]+)", RegexOptions.IgnoreCase);

            bool methodfound = false;

            if (ex.StackTrace != null)
            {
                foreach (string stackLine in ex.StackTrace.Split('\n', '\r'))
                {
                    Match m = reMethodInfo.Match(stackLine);
                    if (m.Success)
                    {
                        sb.AppendFormat(" ({0}:{1}:{2})", m.Groups["filename"].Value,
                            m.Groups["methodname"].Value,
                            m.Groups["linenumber"].Value);
                        methodfound = true;
                        break;
                    }
                }
            }

            // Without symbol files stack lines have no "in file:line" part, so only the method
            // name before the parenthesis is matched.
            if (!methodfound)   // no PDB, so just get the method name
            {
                Regex reMethodInfoNoLoc = new Regex(@"at\s+(?<methodname>[^(]+)\(.*\)", RegexOptions.IgnoreCase);

                if (ex.StackTrace != null)
                {
                    foreach (string stackLine in ex.StackTrace.Split('\n', '\r'))
                    {
                        Match m = reMethodInfoNoLoc.Match(stackLine);
                        // Framework frames are skipped so the first frame in application code is
                        // reported.
                        if (m.Success && !m.Groups["methodname"].Value.ToUpper().StartsWith("SYSTEM."))
                        {
                            sb.AppendFormat(" ({0})", m.Groups["methodname"].Value);
                            methodfound = true;
                            break;
                        }
                    }
                }
            }

            if (!methodfound)   // no method, just use TargetSite
            {
                Exception e = ex;
                // A TargetInvocationException only wraps the real failure, so its inner
                // exception's frames are the ones described.
                if (e.GetType() == typeof(System.Reflection.TargetInvocationException) && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                string errdesc = "";
                var sf = new System.Diagnostics.StackTrace(e, true);
                if (sf != null && sf.FrameCount > 0)
                {
                    string filename = "";
                    string signature = "";

                    for (int j = 0; j < sf.FrameCount; j++)
                    {
                        // repeat going through frame to obtain the best information
                        System.Diagnostics.StackFrame frame = sf.GetFrame(j);
                        // Only the first frame is used; once filename or signature is set the
                        // remaining frames are skipped.
                        if (String.IsNullOrEmpty(filename) && String.IsNullOrEmpty(signature))
                        {
                            filename = frame.GetFileName();

                            var method = frame.GetMethod();
                            if (method != null)
                            {
                                signature = method.ToString();
                            }
                        }

                    }

                    if (!String.IsNullOrEmpty(filename))
                    {
                        errdesc = Path.GetFileName(filename) + " - ";
                    }
                    errdesc += signature;

                }
         
                sb.AppendFormat(" ({0})", errdesc);
            }

            // append error message
            if (!(ex is IOException || ex is UnauthorizedAccessException) || !(ex.Message.Contains('\'') || ex.Message.Contains('\"')))
            {
                // Don't show detailed message for IO and UnauthorizedAccess exceptions
                // unless they do not contain a filename
                sb.AppendFormat(" {0}", ex.Message);
            }

            var inner = "";

            // add inner exception to message
            if (ex.InnerException != null)
            {
                // Recursion passes no includeHResult, so inner exceptions are described without
                // HResult or ErrorCode, each after a blank line.
                inner = "\r\n\r\n" + GetConciseDescription(ex.InnerException);
            }

            return sb.ToString() + inner;
        }

        public static string GenerateExceptionReportExtraInfo(this Exception exception)
        {
            // The version is taken from the assembly containing this code, not the calling
            // application.
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // Output the current culture info, OS version, user, computer name and application version
            string additionalText = "\r\n\r\n" + ExceptionExtensions.GetErrorMessage(exception,true) ;

            additionalText += "\r\n\r\n" + GlobalizationHelpers.CultureInfoSummaryString() +
                                "\r\nOS: " + Environment.OSVersion.VersionString +
                                "\r\nUser: " + Environment.UserName + "@" + Environment.MachineName +
                                "\r\nApplication Version: " + version.ToString(4);

            return additionalText;
        }
    }
    #endregion

    #region Number Extensions

    public static class NumberExtensions
    {

        /// <summary>
        /// Returns the percentage of a number given a max value.
        /// eg: 10.Percent(10) would give you 100%
        /// 
        /// Same as Number.Remap(min, max, 0, 100)
        /// </summary>
        public static double Percent(this double current, double max, double scale = 100.0)
        {
            // A zero max would divide by zero below, so both zero cases return 0.
            if (current == 0 || max == 0)
            {
                return 0;
            }

            if (scale <= 0)
            {
                return 0;
            }

            // Values above max are capped at scale rather than exceeding 100%.
            if (max < current)
            {
                return scale;
            }

            // Scaling both by scale/max leaves their ratio unchanged; the result is clamped to [0,
            // scale].
            double stretch = scale / max;
            current *= stretch;
            max *= stretch;
            return Math.Min(scale, Math.Max(0, (current / max) * scale));
        }
        /// <summary>
        /// Returns a string with value split into thousands delimited by
        /// commas.  For double values precision allows rounding.
        /// </summary>
        /// <param name="precision">
        /// Decimal places to display - note this won't show trailing 0s
        /// Use ForceRounding to display trailing 0s
        /// </param>
        /// <param name="forceRounding">Forces decimals display to be rounded - shows trailing 0s</param>
        public static string ThousandsPretty(this decimal d, int precision = 0, bool forceRounding = false)
        {
            // The sign is written once, before the digits of the whole part.
            var sign = d < 0 ? "-" : "";
            d = Math.Abs(d);
            var intVal = sign + string.Format("{0:#,0}", Math.Floor(d));
            // The non-short-circuit | evaluates both sides; either a positive precision or
            // forceRounding takes the decimal path.
            if (precision > 0 | forceRounding)
            {
                // Fraction rounded alone, so 12.996m at precision 2 gives 1.00, and the integer
                // part is bumped to 13 below.
                var decimalVal = Math.Round(d % decimal.One, precision);
                if (decimalVal == 1.0m)
                {
                    intVal = sign + string.Format("{0:#,0}", Math.Floor(d) + 1);
                }
                // Substring(1) drops the leading "0" of e.g. "0.25", leaving ".25"; trailing 0s
                // are kept only with forceRounding, so otherwise a zero fraction appends nothing.
                return intVal + decimalVal.ToString("0." + new string(forceRounding ? '0' : '#', precision)).Substring(1);
            }
            return intVal;
        }

        /// <summary>
        /// Returns a string with value split into thousands delimited by
        /// commas.  For double values precision allows rounding.
        /// </summary>
        /// <param name="precision">
        /// Decimal places to display - note this won't show trailing 0s
        /// Use ForceRounding to display trailing 0s
        /// </param>
        /// <param name="forceRounding">Forces decimals display to be rounded - shows trailing 0s</param>
        public static string ThousandsPretty(this double d, int precision = 0, bool forceRounding = false)
        {
            var sign = d < 0 ? "-" : "";
            d = Math.Abs(d);
            var intVal = sign + string.Format("{0:#,0}", Math.Floor(d));
            if (precision > 0 | forceRounding)
            {
                var decimalVal = Math.Round(d % 1, precision, MidpointRounding.AwayFromZero);
                // A fraction that rounded up to a whole one, as 5.999 at precision 2.
                if (decimalVal == 1.0)
                {
                    intVal = sign + string.Format("{0:#,0}", Math.Floor(d) + 1);
                }
                return intVal + decimalVal.ToString("0." + new string(forceRounding ? '0' : '#', precision)).Substring(1);
            }
            return intVal;
        }

        public static string ThousandsPretty(this short d)
        {
            return string.Format("{0:#,0}", d);
        }
        public static string ThousandsPretty(this int d)
        {
            return String.Format("{0:#,0}", d);
        }
        public static string ThousandsPretty(this long d)
        {
            return String.Format("{0:#,0}", d);
        }

        public static double BytesToMBytes(this double d)
        {
            return d / 1024d / 1024d;
        }

        public static double BytesToKBytes(this double d)
        {
            return d / 1024d;
        }

        public static string BytesToFormattedString(this long d)
        {
            string[] sizes = new[] { "GB", "MB", "KB", "Bytes" };


            // Starts at 1024^3 and divides by 1024 per unit, so 1536 bytes prints "1.5 KB"; values
            // below 1, including negatives, give "0 Bytes".
            long max = (long)Math.Pow(1024, sizes.Length - 1);

            foreach (string size in sizes)
            {
                if (d >= max)
                {
                    // "##.##" prints no digit for a zero integer part, and sizes of at least 1
                    // unit never produce one.
                    return string.Format("{0:##.##} {1}", decimal.Divide(d, max), size);
                }
                max /= 1024;
            }
            return "0 Bytes";
        }


        public static double KnotsToMiles(this double d)
        {
            return d * 1.15077945;
        }

        public static double KnotsToKilometers(this double d)
        {
            return d * 1.852;
        }

        public static double KilometersToMiles(this double d)
        {
            return d * 0.621371192;
        }
        public static double KilometersToKnots(this double d)
        {
            return d * 0.539956803;
        }
        public static double MilesToKnots(this double d)
        {
            return d * 0.868976242;
        }

        public static double MilesToKilometers(this double d)
        {
            return d * 1.609344;
        }


    }

    #endregion
}
