/*
 * Wraps a single NLog logger, named after this class, in static methods for the debug, info and
 * error levels.
 */
using System;
using NLog;

namespace CalriNia.Logging
{
    public sealed class LoggingClass
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void LogDebug(string message)
        {
            logger.Log(LogLevel.Debug, message);
        }

        /// <summary>
        /// The arguments are passed on to NLog, which does its own message formatting.
        /// </summary>
        public static void LogDebug(string message, params object[] args)
        {
            logger.Log(LogLevel.Debug, message, args);
        }

        public static void LogInfo(string message)
        {
            logger.Log(LogLevel.Info, message);
        }

        /// <summary>
        /// Formats with string.Format before logging, so placeholders follow .NET composite format,
        /// and a placeholder without a matching argument throws here.
        /// </summary>
        public static void LogInfo(string format, params object[] args)
        {
            logger.Log(LogLevel.Info, string.Format(format, args));
        }

        public static void LogError(string message)
        {
            logger.Error(message);
        }

        public static void LogError(string message, params object[] args)
        {
            logger.Error(message, args);
        }

        public static void LogError(Exception ex, string message)
        {
            // Attaches the exception to the log event so its details are kept with the message.
            logger.Error(ex, message);
        }

    }
}
