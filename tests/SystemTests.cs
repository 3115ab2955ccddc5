/*
 * Unit tests for the Utils extension methods: string, date, number, enum, dictionary, reflection
 * and exception helpers, plus SendWithRetry against a local HttpListener. Most tests pin exact
 * output strings, so any change in wording, rounding or separators in those helpers shows up here.
 * The HTTP test picks free loopback ports and runs a small server task that answers a fixed number
 * of requests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Utils;
using Xunit;

namespace Tests
{
    public class SystemTests
    {
        private enum Color { Red = 1, Green = 2 }

        public class Source
        {
            public int Number { get; set; }
            public string Name;
        }

        private class CancelRequest : ICancelRequest
        {
            public bool Cancelled { get; set; }
            public event Action Cancel;
        }

        [Fact]
        public void StringHelpers()
        {
            Assert.Equal("abc", "abc".Ellipsis(3));
            // Ellipsis leaves a string that fits alone, and otherwise cuts it to the length and
            // appends three dots.
            Assert.Equal("ab...", "abc".Ellipsis(2));
            // Each character becomes two upper-case hex digits: newline is 0x0A and A is 0x41.
            Assert.Equal("0A41", "\nA".StringToHex());
            Assert.Equal("\nA", "\nA".StringToHex().HexToString());
            // A value with a comma, quote or newline is wrapped in quotes with each inner quote
            // doubled, while a plain value stays as it is.
            Assert.Equal("\"a,\"\"b\"\"\"", "a,\"b\"".GetCSVSafeValue());
            Assert.Equal("plain", "plain".GetCSVSafeValue());
            Assert.Equal("\"say \"\"hi\"\"\"", "say \"hi\"".GetCSVSafeValue());
            Assert.Equal("\"a\nb\"", "a\nb".GetCSVSafeValue());
            Assert.Equal("Camel Case Word", "CamelCaseWord".Wordify());
            // Words break at lower-to-upper changes and before the last capital of an upper-case
            // run, so acronyms such as ID stay whole.
            Assert.Equal("some ID", "someID".Wordify());
            Assert.Equal("ID Number", "IDNumber".Wordify());
            Assert.Equal("ab", "abc".Left(2));
            Assert.Equal("a_b", "a/b".ReplaceInvalidFileNameChars());
        }

        [Fact]
        public void DateHelpers()
        {
            Assert.Equal("5 minutes ago", DateTime.Now.AddMinutes(-5).ToRelativeDateString());
            Assert.Equal("3 days ago", DateTime.UtcNow.AddDays(-3).ToUTCRelativeDateString());
            Assert.Equal("2 years ago", TimeSpan.FromDays(800).ToRelativeDateString(false));
            // With true, 70 minutes reads as An hour ago; with false, 800 days reads as 2 years.
            Assert.Equal("An hour ago", TimeSpan.FromMinutes(70).ToRelativeDateString(true));

            var summer = new DateTime(2026, 7, 1, 17, 0, 0, DateTimeKind.Utc);
            var winter = new DateTime(2026, 1, 15, 18, 0, 0, DateTimeKind.Utc);
            // 17:00 UTC in July and 18:00 UTC in January both give noon, an offset of five hours
            // in summer and six in winter; CSTtoUTC reverses it.
            Assert.Equal(12, summer.UTCtoCST().Hour);
            Assert.Equal(12, winter.UTCtoCST().Hour);
            Assert.Equal(17, new DateTime(2026, 7, 1, 12, 0, 0).CSTtoUTC().Hour);
            Assert.Equal(18, new DateTime(2026, 1, 15, 12, 0, 0).CSTtoUTC().Hour);

            // The four digits give hours then minutes, applied to the receiver's date.
            Assert.Equal(new DateTime(2026, 3, 4, 13, 45, 0), new DateTime(2026, 3, 4).ParseMilitaryTime("1345"));
            // A wrong length, hour 25 or minute 60 give ArgumentException, while non-digits give
            // FormatException.
            Assert.Throws<ArgumentException>(() => DateTime.Now.ParseMilitaryTime("12"));
            Assert.Throws<ArgumentException>(() => DateTime.Now.ParseMilitaryTime("2500"));
            Assert.Throws<ArgumentException>(() => DateTime.Now.ParseMilitaryTime("1260"));
            Assert.Throws<FormatException>(() => DateTime.Now.ParseMilitaryTime("ab00"));

            // One-character format pieces around the day are custom formats, not standard ones.
            Assert.Equal("4th March 2024", new DateTime(2024, 3, 4).ToDaySuffixString("d MMMM yyyy"));
            Assert.Equal("Mar 4th.", new DateTime(2024, 3, 4).ToDaySuffixString("MMM d."));
        }

        [Theory]
        [InlineData(1, "1st")]
        [InlineData(2, "2nd")]
        [InlineData(3, "3rd")]
        [InlineData(11, "11th")]
        [InlineData(21, "21st")]
        public void ToDaySuffixString_PutsTheSuffixAfterTheDay(int day, string expected)
        {
            // Teen days such as 11 take th, while 21 takes st like 1.
            Assert.Equal("May " + expected, new DateTime(2026, 5, day).ToDaySuffixString("MMMM d"));
        }

        [Fact]
        public void ExceptionReports()
        {
            Exception ex;
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception e) { ex = e; }

            // The messages of the exception and its inner exception are joined by a blank line.
            Assert.Equal("outer" + Environment.NewLine + Environment.NewLine + "inner", ex.GetErrorMessage(false));
            string concise = ex.GetConciseDescription();
            Assert.StartsWith("InvalidOperationException", concise);
            // The concise form separates the inner exception with a literal CRLF pair, whatever
            // Environment.NewLine is.
            Assert.Contains("\r\n\r\nArgumentException", concise);
            string report = ex.GenerateExceptionReportExtraInfo();
            Assert.Contains("outer", report);
            Assert.Contains("Culture: ", report);
            Assert.Contains("OS: ", report);
        }

        [Fact]
        public void NumberHelpers()
        {
            // 5 of 10 is 50 and 20 of 10 is capped at 100; with a third argument of -5 the test
            // expects 0.
            Assert.Equal(50, 5.0.Percent(10));
            Assert.Equal(100, 20.0.Percent(10));
            Assert.Equal(0, 5.0.Percent(10, -5));
            Assert.Equal("1,234,567", 1234567.ThousandsPretty());
            Assert.Equal("1,234.5", 1234.5.ThousandsPretty(1));
            // Trailing zeros are dropped unless the last argument is true: 1234.999 to two places
            // becomes 1,235, while 1234.5m keeps 1,234.50.
            Assert.Equal("1,235", 1234.999.ThousandsPretty(2));
            Assert.Equal("-1,234.25", (-1234.25m).ThousandsPretty(2));
            // Without a decimals argument the value rounds to a whole number.
            Assert.Equal("-1,234", (-1234.25).ThousandsPretty());
            Assert.Equal("12.00001", 12.00001.ThousandsPretty(5));
            Assert.Equal("1,234.50", 1234.5m.ThousandsPretty(2, true));
            // Sizes step by 1024: 1536 is 1.5 KB, 2 << 30 is 2 GB, and anything under 1024 stays
            // in bytes.
            Assert.Equal("1.5 KB", 1536L.BytesToFormattedString());
            Assert.Equal("2 GB", (2L << 30).BytesToFormattedString());
            Assert.Equal("512 Bytes", 512L.BytesToFormattedString());
            Assert.Equal("0 Bytes", 0L.BytesToFormattedString());
        }

        [Fact]
        public void ObjectAndReflectionHelpers()
        {
            // Names match regardless of case; an unknown name, or 7, which is no member, gives
            // default(Color), which is 0 and also no member.
            Assert.Equal(Color.Green, "green".ParseEnum<Color>());
            Assert.Equal(default(Color), "blue".ParseEnum<Color>());
            Assert.Equal(default(Color), "7".ParseEnum<Color>());
            // Strict parsing throws instead of returning the default, and a passed value replaces
            // the default as the fallback.
            Assert.Throws<ArgumentException>(() => "7".ParseEnum<Color>(true));
            Assert.Equal(Color.Red, "blue".ParseEnum(Color.Red));

            var target = new Dictionary<string, int> { { "a", 1 } };
            target.AddRange(new Dictionary<string, int> { { "b", 2 } });
            // A duplicate key throws unless the overwrite flag is set, in which case the new value
            // replaces the old one.
            Assert.Throws<ArgumentException>(() => target.AddRange(new Dictionary<string, int> { { "a", 5 } }));
            target.AddRange(new Dictionary<string, int> { { "a", 5 } }, true);
            Assert.Equal(5, target["a"]);
            Assert.Equal(2, target["b"]);

            var copy = new Source();
            // Both the property and the public field are copied into the target.
            new Source { Number = 4, Name = "n" }.ClonePublicPropertiesAndFields(copy);
            Assert.Equal(4, copy.Number);
            Assert.Equal("n", copy.Name);
            Assert.Equal("Number: 4, Name: n", copy.PrintPublicPropertiesAndFields(", "));
            Assert.Contains(typeof(SystemTests), typeof(SystemTests).Assembly.GetLoadableTypes());

            List<string> list = new[] { "x", "y" }.To<List<string>>();
            Assert.Equal(new[] { "x", "y" }, list);
            // Public properties of the list, such as Count, are printed too.
            Assert.Contains("Count: 2", list.PrintPublicPropertiesAndFields());
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the test to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void SendWithRetry_AnswersCancelsAndRetries()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                int requests = 0;
                var server = System.Threading.Tasks.Task.Run(() =>
                {
                    // The server answers exactly two requests and then ends, which lets
                    // server.Wait return.
                    while (requests < 2)
                    {
                        var context = listener.GetContext();
                        // A transient failure first, then the answer.
                        context.Response.StatusCode = Interlocked.Increment(ref requests) == 1 ? 503 : 200;
                        context.Response.Close();
                    }
                });

                var cancelled = new CancelRequest { Cancelled = true };
                // A request whose cancel flag is already set returns null without sending
                // anything, so the server count stays 0.
                Assert.Null(((HttpWebRequest)WebRequest.Create(url)).SendWithRetry(cancelControl: cancelled));
                Assert.Equal(0, requests);

                var control = new CancelRequest();
                // The first attempt gets 503 and is retried, the second gets 200, and the response
                // is disposed after the check.
                using (var response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(url)).SendWithRetry(cancelControl: control))
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                server.Wait();
                Assert.Equal(2, requests);
            }

            string refused = "http://127.0.0.1:" + FreePort() + "/";
            // Nothing listens on this port, so every attempt fails; the call returns null, or
            // throws WebException when the second argument is true.
            Assert.Null(((HttpWebRequest)WebRequest.Create(refused)).SendWithRetry(2));
            Assert.Throws<WebException>(() => ((HttpWebRequest)WebRequest.Create(refused)).SendWithRetry(2, true));
        }
    }
}
