/*
 * Exercises the file logger against fresh temporary directories. Named loggers are cached and
 * reused, and each level writes to its own file named after the logger, the level and the current
 * date. Settings on the instance change filtering, file grouping, rotation by size, removal of old
 * files and which stack frame is reported. CreateLogger hands back one shared instance per name,
 * so each test uses its own name to keep its settings apart.
 */
using System;
using System.IO;
using Curtain.Framework.Log;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class LoggerTests
    {
        /// <summary>
        /// Expected file names use the local date as yyyy-MM-dd, captured once when the class is
        /// first used.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        static string NewDirectory()
        {
            // A Guid suffix gives each test an empty directory of its own, so file listings and
            // old-file checks see only what that test wrote.
            string directory = Path.Combine(Path.GetTempPath(), "curtain-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        [Fact]
        public void LoggersWriteDatedFilesByLevel()
        {
            string directory = NewDirectory();
            Logger logger = Logger.CreateLogger("orders", directory);
            // Asking again by name alone returns the cached instance, along with the directory set
            // on the first call.
            Assert.Same(logger, Logger.CreateLogger("orders"));
            logger.OutputInfo("hello");
            Logger.Warn("careful", "orders");

            string info = File.ReadAllText(Path.Combine(directory, "orders_info_" + Today + ".log"));
            Assert.Contains("[INFO ] " + Today, info);
            Assert.Contains("Message : hello", info);
            // Each entry records the calling type's full name and the method signature in
            // brackets, and this holds even for the static Warn call.
            Assert.Contains(typeof(LoggerTests).FullName + "[Void LoggersWriteDatedFilesByLevel()]", info);
            string warn = File.ReadAllText(Path.Combine(directory, "orders_warn_" + Today + ".log"));
            Assert.Contains("Message : careful", warn);
            Assert.Contains(typeof(LoggerTests).FullName + "[Void LoggersWriteDatedFilesByLevel()]", warn);
            // StackFrameIndex 1 reports the frame one step further up, so the last entry, after
            // the final ----- separator, no longer names this test.
            logger.StackFrameIndex = 1;
            logger.OutputInfo("outer");
            info = File.ReadAllText(Path.Combine(directory, "orders_info_" + Today + ".log"));
            Assert.DoesNotContain("LoggersWriteDatedFilesByLevel", info.Substring(info.LastIndexOf("-----")));

            // A blank name falls back to the shared default logger; its file names have an empty
            // name prefix, and it then writes into the directory passed here.
            Assert.Same(Logger.DefaultLogger, Logger.CreateLogger(" ", directory));
            Logger.Debug("by default");
            Assert.Contains("Message : by default", File.ReadAllText(Path.Combine(directory, "_debug_" + Today + ".log")));
        }

        [Fact]
        public void LevelsFilterAndOneFileTakesThemAll()
        {
            string directory = NewDirectory();
            Logger logger = Logger.CreateLogger("levels", directory);
            // Levels is a flag set; Info is not in it, so OutputInfo writes nothing.
            logger.Levels = LoggerLevels.Error | LoggerLevels.Trace;
            logger.LevelOneFile = true;
            logger.OutputInfo("dropped");
            logger.OutputTrace("kept");
            logger.OutputError(new InvalidOperationException("broken"), "failed");

            // With LevelOneFile every level shares the one file name_date.log, and no per-level
            // file is created.
            Assert.Equal(new[] { Path.Combine(directory, "levels_" + Today + ".log") }, Directory.GetFiles(directory));
            string text = File.ReadAllText(Path.Combine(directory, "levels_" + Today + ".log"));
            Assert.DoesNotContain("dropped", text);
            Assert.Contains("[TRACE] ", text);
            Assert.Contains("[ERROR] ", text);
            // The exception's type and message are written with the entry.
            Assert.Contains("System.InvalidOperationException: broken", text);
        }

        [Fact]
        public void FullFilesRotateAndOldFilesGo()
        {
            string directory = NewDirectory();
            Logger logger = Logger.CreateLogger("rotate", directory);
            logger.FileMaxSize = 1;
            string path = Path.Combine(directory, "rotate_info_" + Today + ".log");
            File.WriteAllText(path, new string('x', 1024 * 1024 + 1));
            // The pre-written file is one byte over 1024 * 1024, which is over a FileMaxSize of 1,
            // so this write first moves it aside whole under a suffixed name and starts a new file
            // with the ----- separator.
            logger.OutputInfo("fresh");
            Assert.StartsWith("-----", File.ReadAllText(path));
            string[] rotated = Directory.GetFiles(directory, "rotate_info_" + Today + "_*.log");
            Assert.Single(rotated);
            Assert.Equal(1024 * 1024 + 1, new FileInfo(rotated[0]).Length);

            string old = Path.Combine(directory, "old.log");
            string recent = Path.Combine(directory, "recent.log");
            string other = Path.Combine(directory, "old.txt");
            File.WriteAllText(old, "old");
            File.WriteAllText(recent, "recent");
            File.WriteAllText(other, "not a log");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-31));
            File.SetLastWriteTime(recent, DateTime.Now.AddDays(-29));
            File.SetLastWriteTime(other, DateTime.Now.AddDays(-31));
            // A FileExistDays of 0 turns cleanup off, so the 31-day-old log survives this write.
            logger.FileExistDays = 0;
            logger.OutputWarn("kept all");
            Assert.True(File.Exists(old));
            // With 30 days, the next write, even at another level, deletes .log files last written
            // 31 days ago but keeps the 29-day-old one and the .txt file.
            logger.FileExistDays = 30;
            logger.OutputDebug("removes old");
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
            Assert.True(File.Exists(other));
        }

        [Fact]
        public void RelativePathIsUnderTheDefaultDirectory()
        {
            Logger logger = Logger.CreateLogger("relative", "sub");
            Assert.Same(logger, Logger.CreateLogger("relative", "sub"));
            // A relative directory is resolved under DefaultLogDirectory, and repeating the same
            // relative name finds the cached logger.
            Assert.Equal(Path.Combine(Logger.DefaultLogDirectory, "sub"), logger.Directory);
        }
    }
}
