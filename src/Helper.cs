using System;

namespace HelpDeskInstaller
{
    /// <summary>
    /// Builds the text that the unhandled exception handlers in App write to the log.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Exception.ToString() holds the type, message and stack trace, and those of every inner
        /// exception.
        /// </summary>
        public static string ProcessException(Exception ex)
        {
            return ex.ToString();
        }
    }
}
