using Solratia.Common.Einstellungen.Gruppen;
using Solratia.Common.Enumeration;
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;

namespace Solratia.Common
{
    public abstract class StartBase : IStart
    {
        protected readonly IConfiguration configuration;
        protected readonly ICleanUp cleanUp;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="configuration">Configuration for this tool.</param>
        /// <param name="cleanUp">CleanUp for this tool.</param>
        protected StartBase(IConfiguration configuration, ICleanUp cleanUp)
        {
            this.configuration = configuration;
            this.cleanUp = cleanUp;
        }
        

        /// <summary>
        /// Initialize the program.
        /// </summary>
        /// <returns>void</returns>
        public abstract void InitializeProgram();


        public abstract void InitializeTrace();


        /// <summary>
        /// Create a command.
        /// </summary>
        /// <returns>void</returns>
        protected virtual void CreateCommand() { return; }


        /// <summary>
        /// Checks if another process is running.
        /// </summary>
        /// <param name="id">Name of the process that has to be checked.</param>
        /// <returns>Is the process running?</returns>
        public bool IsProcessRunning(string id)
        {
            // Counts processes with exactly this name, including the current one, so true means at
            // least one other copy is running. The name is compared case-sensitively and without
            // the ".exe" extension.
            return Process.GetProcesses().Count(clsProcess => clsProcess.ProcessName.Equals(id)) > 1;
        }


        public string GetUser(string id, string user)
        {
            string processOwner = GetProcessOwner(id);
            // Either branch yields processOwner when the two are equal. An empty owner, meaning no
            // other copy or an unknown owner, is returned as is unless user is also empty.
            if (processOwner != user) return processOwner;
            else return user;
        }


        protected static string GetProcessOwner(string programName)
        {
            // WQL matches Name against the executable file name, extension included. The value is
            // escaped so that a quote or backslash in it cannot end the string literal early.
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher($"Select * from Win32_Process Where Name = \"{EscapeWql(programName)}\""))
            {
                var processes = mos.Get();

                // With one match or none, only the current process exists, so there is no other
                // owner and the result is empty.
                if (processes.Count > 1)
                {
                    foreach (var process in processes.OfType<ManagementObject>())
                    {
                        var result = new string[] { string.Empty, string.Empty };
                        // GetOwner fills the array in place, with the user at index 0 and the
                        // domain at index 1, which matches Position.
                        process.InvokeMethod("GetOwner", result);

                        if (result[(int)Position.User] == Environment.UserName && result[(int)Position.Domain] == Environment.UserDomainName)
                        {
                            if (!process.Equals(processes.OfType<ManagementObject>().Last()))
                            {
                                continue;
                            }
                            else
                            {
                                return $@"{result[(int)Position.Domain]}\{result[(int)Position.User]}";
                            }
                        }
                        else if (result[(int)Position.User] == null)
                        {
                            // no process owner could be found
                            return string.Empty;
                        }
                        else
                        {
                            // The first process owned by someone else decides the result. Any
                            // later matches are not checked.
                            return $@"{result[(int)Position.Domain]}\{result[(int)Position.User]}";
                        }
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// Handle the command arguments.
        /// </summary>
        /// <param name="args">Command arguments.</param>
        /// <param name="singleton">Is another process already running?</param>
        /// <param name="user">The user name or type.</param>
        /// <returns>void</returns>
        public virtual void HandleArguments(string[] args, bool singleton, string user) { }


        /// <summary>
        /// Is the configuration complete?
        /// </summary>
        /// <returns>Bool</returns>
        public virtual bool IsConfigurationComplete()
        {
            return true;
        }


        /// <summary>
        /// Cleans the current tool.
        /// </summary>
        /// <returns>void</returns>
        public void CleanUp()
        {
            // The returned task is waited for, so cleanup has finished when this method returns
            // and any cleanup exception reaches the caller.
            this.cleanUp.DoCleanUpAsync().GetAwaiter().GetResult();
        }


        /// <summary>
        /// Exits the application with the defined exitcode
        /// </summary>
        /// <param name="exitCode">The exitcode parameter represents the defined code the application will exit with.</param>
        /// <returns>void</returns>
        public void ExitProgram(enmExitCode exitCode)
        {
            // The exit is traced first because Environment.Exit ends the process and nothing after
            // it runs.
            Trace.System("Programm beendet mit Exitcode {0} ({1})", (int)exitCode, exitCode);
            Environment.Exit((int)exitCode);
        }


        /// <summary>
        /// Checks the last exit code. The base implementation returns true and an empty date.
        /// </summary>
        /// <returns>bool</returns>
        public virtual bool CheckLastExitCode(out string lastExecutionDate)
        {
            lastExecutionDate = string.Empty;
            return true;
        }


        /// <summary>
        /// Sets the LastExitCode value with the given code.
        /// </summary>
        /// <param name="code">The exit code that has to be registered.</param>
        protected void SetLastExitCode(enmExitCode code)
        {
            // set exitcode in the configuration
            StartSettings settings = configuration.GetSettings<StartSettings>();
            // Changing the loaded copy alone is not enough. SetSettings has to be called to store
            // the change.
            settings.LastExitCode.Value = code;
            configuration.SetSettings(settings);
        }


        #region private stuff


        /// <summary>
        /// Inidices of the position within the result array.
        /// </summary>
        private enum Position { User = 0, Domain = 1 }


        /// <summary>
        /// Escapes a value for use inside a double-quoted WQL string literal.
        /// </summary>
        private static string EscapeWql(string value)
        {
            // Backslashes are doubled before quotes are escaped. Otherwise the backslash added in
            // front of each quote would be doubled too.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }


        #endregion
    }
}
