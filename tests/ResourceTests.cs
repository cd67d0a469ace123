/*
 * Checks that the program's executable, loaded from beside the test assembly, embeds the
 * command-line usage and error texts that its switches rely on.
 */
using System.IO;
using System.Reflection;
using System.Resources;
using Xunit;

namespace EventSourcesExplorer.Tests
{
    public class ResourceTests
    {
        // /help and a switch with no value print these texts; App() finds them as here.
        [Fact]
        public void CommandLineTextsAreEmbeddedUnderTheExecutablesName()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(ResourceTests).Assembly.Location), "EventSourcesExplorer.exe");
            Assembly program = Assembly.LoadFrom(exe);
            // The base name comes from the file name, so "EventSourcesExplorer.exe" gives
            // "EventSourcesExplorer.Resource".
            ResourceManager resMgr = new ResourceManager(Path.GetFileNameWithoutExtension(exe) + ".Resource", program);

            string usage = resMgr.GetString("CmdLUsageString");
            Assert.Contains("/mp", usage);
            Assert.Contains("/el", usage);
            Assert.Contains("/help", usage);
            // The error text is only required to exist and be non-empty.
            Assert.False(string.IsNullOrEmpty(resMgr.GetString("CmdLErrorString")));
        }
    }
}
