// Stand-in for the host's logging library psy (WLogger, Severity): writes timestamped lines to a
// log file and to the debug output.
using System;
using System.Diagnostics;
using System.IO;

namespace psy
{
    /// <summary>
    /// Log levels. The code names one level under several spellings; each spelling is that level.
    /// </summary>
    public enum Severity
    {
        Trace, rqt = Trace,
        DEBUG, Debug = DEBUG,
        INFO, Info = INFO, INFORMATION = INFO, Information = INFO, INFORMATIONAL = INFO, Informational = INFO, LOG_SUMMARY = INFO,
        NOTICE,
        WARNING, Warning = WARNING, Warn = WARNING,
        ERROR, Error = ERROR, ERRORS = ERROR, err = ERROR, kError = ERROR, LOG_EXCEPTIONS = ERROR, ERROR_LEVEL_0 = ERROR,
        CRITICAL, FAILURE_EXIT = CRITICAL
    }

    /// <summary>
    /// Appends one line per call: time, level and message.
    /// </summary>
    public class WLogger
    {
        private static readonly string[] s_levelNames = { "TRACE", "DEBUG", "INFO", "NOTICE", "WARNING", "ERROR", "CRITICAL" };
        private readonly string m_path;
        private readonly object m_lock = new object();

        public WLogger(string path)
        {
            m_path = path;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
        }

        public void Log(Severity severity, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, s_levelNames[(int)severity], message);
            Debug.WriteLine(line);
            lock (m_lock)
            {
                File.AppendAllText(m_path, line + Environment.NewLine);
            }
        }
    }
}
