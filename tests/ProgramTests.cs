/*
 * Integration tests copy the built program, its runtime configuration and RampConfiguration.xml
 * into a new temporary folder, then run the program there under dotnet as a separate process.
 * Because the program locates its configuration through AppContext.BaseDirectory, each run reads
 * and changes only that copy. The tests check exit codes, standard output and error, the log file
 * and the saved configuration. xUnit builds a new instance for each test, so each test gets its
 * own folder, which Dispose deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

using Xunit;


namespace BrariVan.Business.Tool.WebInstallerTool.Tests
{
    /// <summary>Runs the built program on a copy of its files in a fresh folder</summary>
    public class ProgramTests : IDisposable
    {
        private readonly string Folder = Directory.CreateTempSubdirectory().FullName;


        public ProgramTests()
        {
            foreach (string name in new string[] { @"WebInstallerTool.dll", @"WebInstallerTool.runtimeconfig.json", @"RampConfiguration.xml" })
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(Folder, name));
            }
        }


        //-------------------------------------------------------------------------------------------------
        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }


        //-------------------------------------------------------------------------------------------------
        private Process Run(params string[] args)
        {
            // The dll path goes first and the given arguments follow as the program's own command
            // line, with both outputs redirected so they can be read after exit.
            Process process = Process.Start(new ProcessStartInfo(@"dotnet", args.Prepend(Path.Combine(Folder, @"WebInstallerTool.dll"))) { RedirectStandardOutput = true, RedirectStandardError = true });
            process.WaitForExit();
            return process;
        }


        //-------------------------------------------------------------------------------------------------
        [Fact]
        public void OneUrlIsStoredInWebServerSection()
        {
            Assert.Equal(0, Run(@"http://myserver.test/").ExitCode);
            // The XPath pins the names from SelfServiceConfiguration to the file layout: component
            // SelfService.Web, section WebServer, parameter URL.
            XElement parameter = XDocument.Load(Path.Combine(Folder, @"RampConfiguration.xml")).XPathSelectElement(@"/RampConfiguration/Component[@Key='SelfService.Web']/Section[@Name='WebServer']/Parameter[@Name='URL']");
            Assert.Equal(@"http://myserver.test/", parameter.Attribute(@"Value").Value);
            // The log is expected beside the copied program, where a relative File name from the
            // Logging element resolves.
            Assert.Contains(@"INFO WebInstallerTool running...", File.ReadAllText(Path.Combine(Folder, @"WebInstallerTool.log")));
        }


        //-------------------------------------------------------------------------------------------------
        [Fact]
        public void NoOrTwoArgumentsPrintUsage()
        {
            // Both runs finish before the loop, covering the zero-argument and two-argument cases.
            foreach (Process process in new Process[] { Run(), Run(@"http://a.test/", @"http://b.test/") })
            {
                Assert.Equal(1, process.ExitCode);
                Assert.Contains(@"Usage: WebInstallerTool <webServerUrl>", process.StandardOutput.ReadToEnd());
            }
        }


        //-------------------------------------------------------------------------------------------------
        [Fact]
        public void ConfigurationErrorsGiveExitCodeOne()
        {
            // No WebServer section
            string configurationFile = Path.Combine(Folder, @"RampConfiguration.xml");
            // Replacing the quoted value renames the WebServer section, so its lookup finds
            // nothing.
            string configuration = File.ReadAllText(configurationFile).Replace(@"""WebServer""", @"""Other""");
            File.WriteAllText(configurationFile, configuration);
            Assert.Equal(1, Run(@"http://a.test/").ExitCode);
            Assert.Contains(@"ERROR System.ApplicationException: Configuration section WebServer", File.ReadAllText(Path.Combine(Folder, @"WebInstallerTool.log")));
            // The file must be byte-for-byte unchanged, which shows a failed run saved nothing.
            Assert.Equal(configuration, File.ReadAllText(configurationFile));

            // No configuration file
            File.Delete(configurationFile);
            Process process = Run(@"http://a.test/");
            Assert.Equal(1, process.ExitCode);
            // Without the file, the log path cannot be read either, so Log is never initialized
            // and the error goes to standard error.
            Assert.Contains(@"ERROR System.IO.FileNotFoundException", process.StandardError.ReadToEnd());
        }
    }
}
