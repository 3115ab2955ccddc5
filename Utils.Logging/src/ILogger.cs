using System;

namespace Utils.Logging
{
    public interface ILogger
    {
        void Info(string message);
        void Debug(string message);
        void Error(string message);
        void Error(string message, Exception x);
        void Error(Exception x);
        /// <summary>
        /// Returns whether the output was actually enabled; the console-only logger always returns
        /// false.
        /// </summary>
        bool EnableConsoleOutput(LogLevel level);
        bool EnableFileOutput(LogLevel level);
    }

    /// <summary>
    /// Custom log level.
    /// </summary>
    /// <remarks>We define our own log level enumerator, because both NLog and Log4Net libraries define their own, and having to 
    /// refer to Utils.Logging.LogLevel is better than doing conversion inside the ILogger implementations.</remarks>
    public enum LogLevel
    {
        /// <summary>
        /// Order runs from most to least verbose, and each implementation maps these to its own
        /// library levels.
        /// </summary>
        Debug = 0,
        Info,
        Error,
    }
    
}
