using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Configuration;

namespace Brinovia.Licensing
{
    public class Logging
    {
        public Logging()
        {
            // Logging stays off unless both settings exist. bool.Parse accepts only "true" or
            // "false" in any case and otherwise throws out of this constructor.
            if (ConfigurationManager.AppSettings["LicenseLogEnabled"] != null &&
                ConfigurationManager.AppSettings["LicenseLogFile"] != null)
            {
                _enabled = bool.Parse(ConfigurationManager.AppSettings["LicenseLogEnabled"]);
                _logFile = SettingsHelper.ReplacePathPlaceholder(ConfigurationManager.AppSettings["LicenseLogFile"]);
            }
        }

        private bool _enabled = false;
        private string _logFile = string.Empty;

        /// <summary>
        /// Appends a line to the log file, if logging is enabled.
        /// </summary>
        /// <param name="line"></param>
        public void WriteLine(string line)
        {
            if (_enabled)
            {
                try
                {
                    StackFrame callerFrame = null;
                    // Skipping one frame starts at WriteLine's direct caller. The loop then
                    // takes the first frame from this namespace that is outside Logging.
                    StackTrace stackTrace = new StackTrace(1, true);
                    Type thisType = this.GetType();

                    foreach (StackFrame stackFrame in stackTrace.GetFrames())
                    { // find the first caller from this namespace that is neither 'thisType' nor an interface
                        Type declaringType = stackFrame.GetMethod().DeclaringType;
                        if ((declaringType != thisType && declaringType.Namespace == thisType.Namespace) && !declaringType.IsInterface)
                        {
                            callerFrame = stackFrame;
                            break;
                        }
                    }

                    string methodName = string.Empty;
                    string sourceFile = string.Empty;
                    // Stays -1 when no frame matched; a matched frame without symbol data gives 0.
                    int sourceLineNumber = -1;

                    if (callerFrame != null)
                    {
                        MethodBase methodBase = callerFrame.GetMethod();
                        methodName = methodBase != null ? methodBase.Name : string.Empty;
                        sourceFile = callerFrame.GetFileName();
                        if (!string.IsNullOrEmpty(sourceFile))
                            sourceFile = Path.GetFileName(sourceFile);
                        sourceLineNumber = callerFrame.GetFileLineNumber();
                    }

                    // HH is the 24-hour clock. The file is created if missing, and any failure is
                    // ignored, so logging never throws to the caller.
                    File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", CultureInfo.CurrentCulture) + sourceFile + " [" + sourceLineNumber.ToString(CultureInfo.CurrentCulture) + "] " + methodName + "(..): \t" + line + "\r\n");
                }
                catch
                {
                }
            }
        }
    }
}
