using System;

namespace Curtain.Framework.Log
{
    /// <summary>日志级别，可组合。
    /// The levels of logger, which can be combined.
    /// </summary>
    [Flags]
    public enum LoggerLevels
    {
        /// <summary>不输出。
        /// </summary>
        None = 0,
        /// <summary>错误。
        /// </summary>
        Error = 1,
        /// <summary>警告。
        /// </summary>
        Warn = 2,
        /// <summary>调试。
        /// </summary>
        Debug = 4,
        /// <summary>详细。
        /// </summary>
        Trace = 8,
        /// <summary>全信息。
        /// </summary>
        Info = 16,
        /// <summary>所有级别。
        /// </summary>
        ALL = Error | Warn | Debug | Trace | Info
    }
}
