/*
 * Console tool that takes exactly one web server URL argument, sets up logging, logs in to RAMP
 * under a fixed component account, writes the URL into the web server subsection of a component
 * configuration section, saves it, and logs out again. The process exit code is 0 on success and 1
 * on a wrong argument count or on any exception, including one raised during logout. Login and
 * Logout each obtain their own session manager from the factory, and the client session returned
 * by Login is the only state passed between them.
 */
using System;
using System.Security;

using BrariVan.Business.Administration;
using BrariVan.Core.ClientSession;
using BrariVan.Core.Configuration;
using BrariVan.Core.Security;
using BrariVan.Core.SessionManagement;
using BrariVan.Utility.Common.Logging;


namespace BrariVan.Business.Tool.WebInstallerTool
{
    /// <summary>Main console program class</summary>
    class Program
    {
        // WebInstallerTool password and login information
        private static readonly string UserName = @"WebInstallerTool";
        /// <summary>
        /// Login passes this value with AuthenticationType.Encrypted, so it is supplied in
        /// encrypted form rather than as plain text.
        /// </summary>
        private static readonly string Password = @"<encrypted-password>";


        //-------------------------------------------------------------------------------------------------
        /// <summary>Console application Main entry point.</summary>
        static void Main(string[] args)
        {
            int ReturnValue = 0;
            try
            {
                // Any other argument count, such as zero or two, prints usage and exits with 1
                // before logging is configured.
                if (args.Length != 1)
                {
                    Usage();
                    // Use process return code, due to the fact the console window disappears...
                    Environment.Exit(1);
                }
                // Get command line arguments
                string webServerUrl = args[0];

                // Setup logging
                LoggingConfiguration loggingConfiguration = RampComponentConfiguration.GetLoggingConfiguration();

                // Program specific logging
                Log.Initialize(loggingConfiguration);
                Log.InfoForce(@"WebInstallerTool running...");

                // An exception thrown before this call, such as in logging setup, is caught below
                // and gives exit code 1.
                ReturnValue = UpdateWebConfigurationFile(webServerUrl);
            }
            catch (Exception ex)
            {
                ReturnValue = 1;
                Log.Error(ex);
            }

            // Use process return code, due to the fact the console window disappears...
            Environment.Exit(ReturnValue);
        }


        //-------------------------------------------------------------------------------------------------
        private static void Usage()
        {
            Console.WriteLine();
            Console.WriteLine("Usage: WebInstallerTool <webServerUrl>");
            Console.WriteLine();
        }


        //-------------------------------------------------------------------------------------------------
        private static int UpdateWebConfigurationFile(string webServerUrl)
        {
            int ReturnValue = 0;
            // Starting as null lets the finally block call Logout even when Login throws; Logout
            // then closes nothing.
            IClientSession clientSession = null;
            Log.InfoForce(@"--UpdateWebConfigurationFile running...");
            try
            {
                // Login to RAMP
                clientSession = Login(UserName, Password);

                // Only the subsection's parameter is changed, but the whole section is saved back
                // under the same locator key, so the new URL is persisted only by the save call
                // below.
                ConfigurationSection componentConfigurationSection = RampComponentConfiguration.GetComponentConfiguration(SelfServiceConfiguration.WebConfigurationLocatorKey);
                ConfigurationSection webServerConfig = componentConfigurationSection.GetSubsection(SelfServiceConfiguration.WebServerSectionName);
                if (webServerConfig != null)
                {
                    webServerConfig.SetParameterValue(SelfServiceConfiguration.WebServerURLKey, webServerUrl);
                    RampComponentConfiguration.SaveComponentConfiguration(SelfServiceConfiguration.WebConfigurationLocatorKey, componentConfigurationSection);
                }
                else
                {
                    // A missing subsection becomes an exception so the catch below turns it into
                    // return value 1, and logout still runs.
                    throw new ApplicationException(string.Format("Configuration section {0} not found in {1}", SelfServiceConfiguration.WebServerSectionName, SelfServiceConfiguration.WebConfigurationLocatorKey));
                }
                Log.InfoForce(@"UpdateWebConfigurationFile successfully completed.");
            }
            catch (Exception ex)
            {
                ReturnValue = 1;
                Log.Error(ex);
            }
            finally
            {
                // Logout errors are caught here so they cannot escape the finally block; they
                // force a return value of 1 even when the update itself succeeded.
                try
                {
                    Logout(clientSession);
                }
                catch (Exception ex)
                {
                    ReturnValue = 1;
                    Log.Error(ex);
                }
            }

            return ReturnValue;
        }


        //-------------------------------------------------------------------------------------------------
        private static IClientSession Login(string userName, string encryptedPassword)
        {
            // The user name is passed as both of the first two login arguments. The session
            // manager is disposed at the end of the using block, after the client session has been
            // obtained, and Logout creates a new manager rather than reusing this one.
            IClientSession clientSession = null;

            // Create session manager
            using (SessionManagement sessionManagement = SessionManagementFactory.GetInstance())
            {
                // Create login information
                LoginInfo loginInfo = LoginInfoFactory.GetInstance().CreateComponentLoginInfo(userName, userName, encryptedPassword, AuthenticationType.Encrypted);

                // Open session (login) and get client session
                clientSession = sessionManagement.OpenSession(loginInfo);
            }
            return clientSession;
        }


        //-------------------------------------------------------------------------------------------------
        private static void Logout(IClientSession clientSession)
        {
            // Create session manager
            using (SessionManagement sessionManagement = SessionManagementFactory.GetInstance())
            {
                // A null session, left when Login failed, means the manager is only created and
                // disposed.
                if (clientSession != null)
                {
                    // Close session (logout)
                    sessionManagement.CloseSession(clientSession);
                }
            }
        }

    }
}
