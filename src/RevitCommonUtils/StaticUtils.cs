using System.Diagnostics;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// This class holds the add-in's shared helpers.
    /// </summary>
    internal class StaticUtils
    {
        /// <summary>
        /// Writes the error to the trace listeners. The source is the caller's application or
        /// element, and may be null.
        /// </summary>
        public static void traceError(object source, string message)
        {
            Trace.TraceError(message);
        }
    }
}
