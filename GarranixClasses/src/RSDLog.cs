using System;
using System.IO;
using System.Reflection;

namespace Garranix.Classes
{
    /// <summary>
    /// A log file, optionally echoed to the console. The one opened last is the log that TheLog writes to.
    /// </summary>
    public class RSDLog : IDisposable
    {
        #region Public Methods
        /// <summary>
        /// Opens the log and makes it the current log of TheLog.
        /// </summary>
        /// <param name="bConsole">Also write each message to the console</param>
        /// <param name="sLogName">Name in the first line and of the default file; the entry assembly's name when null</param>
        /// <param name="sDescription">Description in the first line</param>
        /// <param name="bAppend">Append to an existing file instead of starting it anew</param>
        /// <param name="sLogFileName">Full path of the file; "&lt;sLogName&gt;.log" in the temp folder when null</param>
        public static RSDLog InitLog(bool bConsole, string sLogName = null, string sDescription = "", bool bAppend = false, string sLogFileName = null)
        {
            sLogName = sLogName ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "Garranix";
            sLogFileName = sLogFileName ?? Path.Combine(Path.GetTempPath(), sLogName + ".log");
            var stream = new FileStream(sLogFileName, bAppend ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            var log = new RSDLog(new StreamWriter(stream) { AutoFlush = true }, bConsole);
            TheLog.Current = log;
            log.Write(LogType.Info, $"{sLogName}: {sDescription}", false);
            return log;
        }

        /// <summary>
        /// Closes the file and detaches it from TheLog; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (TheLog.Current == this)
            {
                TheLog.Current = null;
            }
            _writer?.Dispose();
            _writer = null;
        }
        #endregion

        #region Internal Methods
        internal void Write(LogType logType, string sMessage, bool bEcho = true)
        {
            _writer?.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {logType}: {sMessage}");
            if (_bConsole && bEcho)
            {
                Console.WriteLine(sMessage);
            }
        }
        #endregion

        #region Members
        private RSDLog(StreamWriter writer, bool bConsole)
        {
            _writer = writer;
            _bConsole = bConsole;
        }

        private StreamWriter _writer;
        private readonly bool _bConsole;
        #endregion
    }
}
