/*
 * Writes timestamped lines tagged INFO or ERROR, appending them to the file whose name Initialize
 * stored, or to standard error while no file name has been set.
 */
using System;
using System.IO;

using BrariVan.Core.Configuration;


namespace BrariVan.Utility.Common.Logging
{
    /// <summary>Program log: to the configured file, or to standard error before Initialize</summary>
    public static class Log
    {
        private static string FileName;


        //-------------------------------------------------------------------------------------------------
        public static void Initialize(LoggingConfiguration configuration)
        {
            // Passing a configuration whose FileName is null sends later lines back to standard
            // error.
            FileName = configuration.FileName;
        }


        //-------------------------------------------------------------------------------------------------
        public static void InfoForce(string message)
        {
            Write(@"INFO " + message);
        }


        //-------------------------------------------------------------------------------------------------
        public static void Error(Exception exception)
        {
            // Concatenation uses the exception's ToString, so the line holds its full type name,
            // message and stack trace.
            Write(@"ERROR " + exception);
        }


        //-------------------------------------------------------------------------------------------------
        private static void Write(string text)
        {
            string line = DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") + " " + text;
            if (FileName == null)
            {
                Console.Error.WriteLine(line);
            }
            else
            {
                // Each call opens, appends and closes the file, creating it if missing.
                File.AppendAllText(FileName, line + Environment.NewLine);
            }
        }
    }
}
