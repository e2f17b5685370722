using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Interface to provide some methods which can provide methods to be used in a tool´s 
    /// initiation class in method MainStart.
    /// </summary>
    public interface IStart
    {
        /// <summary>
        /// Compares the owner of the process with the given user. If they differ the process owner
        /// is returned, otherwise the given user.
        /// </summary>
        /// <param name="id">Name of the process.</param>
        /// <param name="user">The user from the command.</param>
        /// <returns>The progress owner OR the given user</returns>
        string GetUser(string id, string user);


        /// <summary>
        /// Sets the basic configuration for the default application start.
        /// </summary>
        /// <param name="args">Command start arguments.</param>
        /// <param name="singleton">Is another process already running?</param>
        /// <param name="user">The user name which initially started the non-admin task.</param>
        /// <returns>void</returns>
        void HandleArguments(string[] args, bool singleton, string user);


        /// <summary>
        /// Check if the configuration is complete. 
        /// </summary>
        /// <returns>bool</returns>
        bool IsConfigurationComplete();


        /// <summary>
        /// Cleans the current tool.
        /// </summary>
        /// <returns>void</returns>
        void CleanUp();


        /// <summary>
        /// Initialize the program.
        /// </summary>        
        void InitializeProgram();


        /// <summary>
        /// Creates the tracing object and initialize it with the global options.
        /// </summary>      
        void InitializeTrace();


        /// <summary>
        /// Exits the application with the defined exitcode.
        /// </summary>
        /// <param name="exitCode">The exitcode parameter represents the defined code the application will exit with.</param>
        void ExitProgram(enmExitCode exitCode);


        /// <summary>
        /// Checks the last exit code.
        /// </summary>
        /// <param name="lastExecutionDate">the date of the last execution</param>
        /// <returns>bool</returns>
        bool CheckLastExitCode(out string lastExecutionDate);
    }
}
