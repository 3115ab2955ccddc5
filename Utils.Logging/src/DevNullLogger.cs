/*
 * Writes every message straight to the console with a level prefix; output configuration is
 * ignored.
 */
using System;

namespace Utils.Logging
{
    /// <summary>
    /// Logging capabilities that only print log messages to the console; output configuration is not supported.
    /// </summary>
    public class DevNullLogger : ILogger
    {
        public void Info(string message)
        {
            Console.WriteLine("INFO: " + message);
        }
        public void Debug(string message)
        {
            Console.WriteLine("DEBUG: " + message);
        }
        public void Error(string message)
        {
            Console.WriteLine("ERROR: " + message);
        }
        public void Error(string message, Exception x)
        {
            // The exception's ToString text, with its type, message and stack trace, follows the
            // message after a space.
            Console.WriteLine("ERROR: " + message + " " + x.ToString());
        }
        public void Error(Exception x)
        {
            Console.WriteLine("ERROR: " + x.ToString());
        }
        public bool EnableConsoleOutput(LogLevel level)
        {
            // Returns false because no setting changes, though messages still reach the console.
            return false;
        }
        public bool EnableFileOutput(LogLevel level)
        {
            return false;
        }
    }
}
