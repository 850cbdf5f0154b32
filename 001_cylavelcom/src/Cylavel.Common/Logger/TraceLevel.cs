/*
 * Ranks trace severities, numbered upward from Off.
 */
namespace Cylavel.Common.Logger
{
    public enum TraceLevel : int
    {
        /// <summary>
        /// Off is 0, and each later member is one higher, so Error is 1 and Debug is 5.
        /// </summary>
        Off = 0,
        Error,
        Warning,
        Info,
        Verbose,
        Debug,    
        Unknown,
        TRACE_DATA
    }
}
