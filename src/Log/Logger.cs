using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Curtain.Framework.Log
{
    //专注于单线程安全的日志输出
    /// <summary>提供简易的文件形式日志记录服务。指定单例和路径日志。建议单例用于临时日志，路径日志用于永久留存信息日志。
    /// The log error and log full filenames format like: [logger_operate_...] or [logger_operate].
    /// Information,Warn,Debug,Trace logs as the relative logger file.
    /// You can split the logger files in different days.
    /// </summary>
    public class Logger
    {
        /// <summary>默认日志文件目录。
        /// The directory of default log file.
        /// </summary>
        public static readonly string DefaultLogDirectory = AppDomain.CurrentDomain.BaseDirectory + @"Log\";
        private static string DefaultLogExtension = ".log";

        /// <summary>
        /// Codes and CodeNames are indexed by the level number used in Output: 0 error, 1 warn, 2
        /// debug, 3 trace, 4 info. Both arrays must keep this order.
        /// </summary>
        private static readonly string[] Codes = new string[] { "[ERROR] ", "[WARN ] ", "[DEBUG] ", "[TRACE] ", "[INFO ] " };
        private static readonly string[] CodeNames = new string[] { "error", "warn", "debug", "trace", "info" };
        /// <summary>
        /// A line of 25 dashes that opens every log entry.
        /// </summary>
        private static string Spacer = "".PadLeft(25, '-');

        private static Dictionary<string, Logger> Loggers = null;
        private static readonly object LoggersLock = new object();

        private static Logger _defaultLogger = new Logger();

        #region 实例成员
        private string _name = null;
        private string _prefix = null;
        private int _fileExistDays = 30;
        private int _fileMaxSize = 10;
        /// <summary>
        /// Kept in step with _fileMaxSize by the FileMaxSize setter, so the size check needs no
        /// multiplication. 10 MB is 10 * 1024 * 1024 = 10485760 bytes.
        /// </summary>
        private long _fileMaxSizeB = 10 * 1024 * 1024;
        private string _directory = DefaultLogDirectory;
        private string _extension = DefaultLogExtension;

        private Logger()
        {
        }
        #endregion

        #region 静态方法
        public static Logger DefaultLogger { get { return _defaultLogger; } }

        /// <summary>创建日志记录器。
        /// If logger and path are blank, it means create simple logger.
        /// If logger is blank but path is not blank, it means create simple logger with custom path.
        /// If logger is not blank and path is blank, it means create path logger. if the logger has exist, the logger will be returned.
        /// If logger and path are not blank, it means create path logger with custom path. if the logger has exist, the path will be changes.
        /// </summary>
        /// <param name="logger">日志记录器名称</param>
        /// <param name="path">日志文件路径</param>
        /// <returns>日志记录器</returns>
        public static Logger CreateLogger(string logger, string path = null)
        {
            // A blank name means the shared default logger. A non-blank path then changes its
            // directory for every caller that uses it.
            if (string.IsNullOrWhiteSpace(logger))
            {
                if (!string.IsNullOrWhiteSpace(path))
                    DefaultLogger.Directory = path;
                return DefaultLogger;
            }
            Logger result = null;

            // The dictionary is created on first use. An existing name returns the same instance,
            // so prefix, levels and limits set on it carry over. One lock makes look-up and add
            // one step for all threads.
            lock (LoggersLock)
            {
                if (Loggers == null)
                {
                    Loggers = new Dictionary<string, Logger>();
                    result = new Logger();
                    result._name = logger;
                    result._prefix = logger;
                    Loggers.Add(logger, result);
                }
                else
                {
                    if (Loggers.ContainsKey(logger))
                    {
                        result = Loggers[logger];
                    }
                    else
                    {
                        result = new Logger();
                        result._name = logger;
                        result._prefix = logger;
                        Loggers.Add(logger, result);
                    }
                }
            }

            // A path with a colon after its first character is taken as absolute, such as a drive
            // path. Any other path is combined with the default log directory.
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (path.IndexOf(':') > 0)
                    result._directory = path;
                else
                    result._directory = Path.Combine(DefaultLogDirectory, path);
            }
            return result;
        }
        #endregion

        #region 实例方法
        /// <summary>输出全信息日志。
        /// Output Info information.
        /// </summary>
        public static void Info(string message, string logger = null)
        {
            // The last argument is the stack frame to report as the caller. The static helpers
            // pass 3 to skip their own frames plus the two Output overloads. Error adds the
            // caller's extra depth on top.
            Output(logger, 4, message, null, 3);
        }
        /// <summary>输出详细日志。
        /// Output Trace information.
        /// </summary>
        public static void Trace(string message, string logger = null)
        {
            Output(logger, 3, message, null, 3);
        }
        /// <summary>输出调试信息。
        /// Output Debug information.
        /// </summary>
        public static void Debug(string message, string logger = null)
        {
            Output(logger, 2, message, null, 3);
        }
        /// <summary>输出警告信息。
        /// Output Warn information.
        /// </summary>
        public static void Warn(string message, string logger = null)
        {
            Output(logger, 1, message, null, 3);
        }
        /// <summary>输出错误信息。
        /// Output Error information.
        /// </summary>
        public static void Error(Exception ex, string message = null, string logger = null, int index = 0)
        {
            Output(logger, 0, message, ex, 3 + index);
        }
        /// <summary>输出全信息日志。
        /// Output Info information.
        /// </summary>
        public void OutputInfo(string message)
        {
            // Instance helpers sit one frame closer to the caller than the static ones, so they
            // start at 2.
            Output(4, message, null, 2);
        }
        /// <summary>输出详细日志。
        /// Output Trace information.
        /// </summary>
        public void OutputTrace(string message)
        {
            Output(3, message, null, 2);
        }
        /// <summary>输出调试信息。
        /// Output Debug information.
        /// </summary>
        public void OutputDebug(string message)
        {
            Output(2, message, null, 2);
        }
        /// <summary>输出警告信息。
        /// Output Warn information.
        /// </summary>
        public void OutputWarn(string message)
        {
            Output(1, message, null, 2);
        }
        /// <summary>输出错误信息。
        /// Output Error information.
        /// </summary>
        public void OutputError(Exception ex, string message = null, int index = 0)
        {
            Output(0, message, ex, 2 + index);
        }
        /// <summary>输出任务。
        /// Output.
        /// </summary>
        private static void Output(string logger, int level, string message, Exception ex, int index)
        {
            Logger log = null;
            // A named logger is looked up, or created on first use, through CreateLogger. A name
            // never seen before therefore makes a new logger with default settings.
            if (string.IsNullOrWhiteSpace(logger))
                log = DefaultLogger;
            else
                log = CreateLogger(logger, null);
            log.Output(level, message, ex, index);
        }
        /// <summary>输出任务。
        /// Output.
        /// </summary>
        private void Output(int level, string message, Exception ex, int index)
        {
            LoggerLevels lv = LoggerLevels.None;
            // A level outside 0..4 is dropped silently.
            switch (level)
            {
                case 0:
                    lv = LoggerLevels.Error;
                    break;
                case 1:
                    lv = LoggerLevels.Warn;
                    break;
                case 2:
                    lv = LoggerLevels.Debug;
                    break;
                case 3:
                    lv = LoggerLevels.Trace;
                    break;
                case 4:
                    lv = LoggerLevels.Info;
                    break;
                default:
                    return;
            }
            // Levels is a flags value, so each level can be turned on or off on its own.
            if (!this.Levels.HasFlag(lv))
                return;

            // The lock is on the logger instance. It serializes writes through this one object
            // only.
            lock (this)
            {
                var time = DateTime.Now;

                if (!System.IO.Directory.Exists(_directory))
                    System.IO.Directory.CreateDirectory(_directory);

                string path = null;
                // The file name carries the date, so each day starts a new file. Example: prefix
                // "app" with per-level files gives app_warn_2000-01-31.log.
                if (LevelOneFile)
                    path = Path.Combine(_directory, _prefix + "_" + time.ToString("yyyy-MM-dd") + _extension);
                else
                    path = Path.Combine(_directory, _prefix + "_" + CodeNames[level] + "_" + time.ToString("yyyy-MM-dd") + _extension);

                StringBuilder sb = new StringBuilder(Spacer);
                sb.AppendLine(); sb.AppendLine(Codes[level] + time.ToString("yyyy-MM-dd HH:mm:ss.ffffff"));

                try
                {
                    if (File.Exists(path))
                    {
                        // Rotation happens before the write. A file over the limit is renamed with
                        // the current time, for example app_2000-01-31.log to
                        // app_2000-01-31_134501.log, and the entry below then starts a fresh file
                        // under the original name. A rename within the same second collides with
                        // the earlier one and is caught below.
                        if (_fileMaxSizeB > 0)
                        {
                            FileInfo fi = new FileInfo(path);
                            if (fi.Length > _fileMaxSizeB)
                            {
                                string oldPath = path.Remove(path.Length - _extension.Length) + "_" + time.ToString("HHmmss") + _extension;
                                fi.MoveTo(oldPath);
                            }
                        }
                    }
                    else if (_fileExistDays > 0)
                    {
                        string[] files = System.IO.Directory.GetFiles(Path.GetDirectoryName(path), "*" + _extension);
                        if (files != null && files.Length > 0)
                        {
                            // Every log file in the directory counts, not only this logger's
                            // files, and age is taken from the creation time. With 30 days, a file
                            // created before midnight 30 days ago is deleted.
                            DateTime oldDay = time.Date.AddDays(0 - _fileExistDays);
                            foreach (string file in files)
                            {
                                if (File.GetCreationTime(file) < oldDay)
                                    File.Delete(file);
                            }
                        }
                    }
                }
                catch
                {
                    sb.AppendLine("Logger-Error:删除过期日志文件出现异常。");
                }

                try
                {
                    var st = new StackTrace(Thread.CurrentThread, true);
                    if (st != null)
                    {
                        // StackFrameIndex moves the reported frame further out from the caller.
                        index += this.StackFrameIndex;
                        // The index is clamped to the frames that exist, so an index that is too
                        // large reports the outermost frame rather than throwing.
                        if (index < 0)
                            index = 0;
                        else if (index >= st.FrameCount)
                            index = st.FrameCount - 1;

                        var stackFrame = st.GetFrame(index);
                        if (stackFrame != null)
                        {
                            var method = stackFrame.GetMethod();
                            if (method != null)
                                sb.AppendLine(method.ReflectedType + "[" + method + "]");
                        }
                    }
                }
                catch
                {
                    sb.AppendLine("Logger-Error:日志输出方法名获取异常，原信息(异常)请参见下方信息。");
                }

                if (message != null)
                {
                    sb.Append("Message : ");
                    sb.AppendLine(message);
                }
                if (ex != null)
                {
                    sb.AppendLine("Exception : ");
                    sb.AppendLine(ex.ToString());
                }
                // Write failures, such as a file locked by another process, are swallowed, so
                // logging never throws to the caller.
                try
                {
                    File.AppendAllText(path, sb.ToString());
                }
                catch
                { }
            }
        }
        #endregion

        #region 实例属性
        /// <summary>日志路径(非文件名)。
        /// the directory of logger.
        /// </summary>
        public string Directory { get { return _directory; } set { if (!string.IsNullOrWhiteSpace(value)) _directory = value; } }
        /// <summary>文件名后缀。默认为“.log”。
        /// the extesion of logger file.
        /// </summary>
        public string Extension { get { return _extension; } set { if (!string.IsNullOrWhiteSpace(value)) if (value[0] != '.') _extension = "." + value; else _extension = value; } }
        /// <summary>日志名称。
        /// name of logger.
        /// </summary>
        public string Name { get { return _name; } }
        /// <summary>文件名前缀。默认值为 Format: prefix_yyyy-MM-dd.log.
        /// File Prefix.
        /// </summary>
        public string Prefix { get { return _prefix; } set { _prefix = value; } }
        /// <summary>获取或设置日志级别。
        /// The level of logger.
        /// </summary>
        public LoggerLevels Levels { get; set; } = LoggerLevels.ALL;
        /// <summary>所有级别输出到同一文件。文件名为 Format: prefix_yyyy-MM-dd.log，否则为 prefix_level_yyyy-MM-dd.log.
        /// Output all levels to one file.
        /// </summary>
        public bool LevelOneFile { get; set; }
        /// <summary>堆栈索引深度。若日志输出记录输出记录方法失败，可调整此索引。
        /// The stack index for get calling method. If the false message is occured, try to change it.
        /// </summary>
        public int StackFrameIndex { get; set; }
        /// <summary>日志文件天数过期制。大于0有效，否则无效。
        /// 超时时间的文件将会被删除。
        /// File Existence Days.
        /// </summary>
        public int FileExistDays
        {
            get
            {
                return _fileExistDays;
            }
            set
            {
                // Zero or less turns off deletion of old files.
                if (value > 0)
                    _fileExistDays = value;
                else
                    _fileExistDays = 0;
            }
        }
        /// <summary>日志文件大小 MB 制。大于0有效，否则无效。
        /// 超过的文件将会自动被修改文件名。
        /// The max size of a log file in MB.
        /// </summary>
        public int FileMaxSize
        {
            get
            {
                return _fileMaxSize;
            }
            set
            {
                // A size of zero or less turns rotation off, because the rotation check needs
                // _fileMaxSizeB > 0.
                if (value > 0)
                {
                    _fileMaxSize = value;
                    _fileMaxSizeB = value * 1024L * 1024;
                }
                else
                {
                    _fileMaxSize = 0;
                    _fileMaxSizeB = 0;
                }
            }
        }
        #endregion
    }
}
