/*
 * Each test builds a fresh Suite (a temp folder holding a copy of the built program, a configs
 * folder and a home folder of its own), adds component folders with AddComponent, runs the program
 * with a flag, and then checks files under the suite's home and root. Suite.Run fails the test
 * when the exit code is not zero, so every Run call also asserts that the job succeeded. Disposing
 * the suite deletes the whole temp folder, so no test sees another's files.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace CacheSetup.Tests
{
    /// <summary>
    /// Each job through the built program, run from a suite of its own.
    /// </summary>
    public class ProgramTests
    {
        [Fact]
        public void NoArgumentAndHelpPrintUsage()
        {
            using var suite = new Suite();
            // With no argument the program prints usage, and -h prints at least the -u line.
            Assert.Contains("Usage: cache-setup.exe <param>", suite.Run());
            Assert.Contains("cache-setup.exe -u", suite.Run("-h"));
        }

        [Fact]
        public void InstallFillsTheUserAreaAndStartsTheSystemMonitor()
        {
            using var suite = new Suite();
            string cacheDir = suite.AddComponent("Cache", "cs-test-cache");
            Suite.Write(Path.Join(cacheDir, "config.toml"), "port = 8891\n");
            string monitorDir = suite.AddComponent("System Monitor", "cs-test-mon");
            Suite.Write(Path.Join(monitorDir, "omniverse-system-monitor.desktop"), "[Desktop Entry]\nExec=${path}\n");
            // This folder has no Omniverse.toml, and the assertion on the "not a valid component
            // dir" message depends on it.
            Directory.CreateDirectory(Path.Join(suite.Configs, "Not A Component"));
            string monitorExe = Path.Join(suite.Root, "System Monitor", "cs-test-mon");
            // The script is run with HOME set to suite.Home, so the marker file shows whether the
            // program started the monitor.
            Suite.WriteScript(monitorExe, "touch \"$HOME/monitor-started\"");
            string settingsYaml = Path.Join(suite.Root, "Cache", "config", "settings.yaml");
            Suite.Write(settingsYaml, "own_key: kept\n");
            string baseToml = Path.Join(suite.BaseConfigPath, "Omniverse.toml");
            // The base file already holds one of the user's keys, and the assertions check that it
            // survives beside the two proxy_cache keys that install adds.
            Suite.Write(baseToml, "[connection_library]\nproxy_dict = \"users-own\"\n");

            string output = suite.Run("-i");

            Assert.Contains("Omniverse.toml not found, not a valid component dir", output);
            string toml = File.ReadAllText(baseToml);
            Assert.Contains("proxy_dict = \"users-own\"", toml);
            Assert.Contains("proxy_cache_enabled = false", toml);
            Assert.Contains("proxy_cache_server = \"\"", toml);
            string yaml = File.ReadAllText(settingsYaml);
            Assert.Contains("own_key: kept", yaml);
            // With HOME pointing at suite.Home, the expected paths are OmniConfig's cache and log
            // folders, with the logs under a "cache" subfolder.
            Assert.Contains($"cache_root: {Path.Join(suite.Home, ".omni", "cache")}", yaml);
            Assert.Contains($"log_path: {Path.Join(suite.Home, ".omni", "logs", "cache")}", yaml);
            foreach (string product in new[] { "Cache", "System Monitor" })
            {
                string installed = File.ReadAllText(Path.Join(suite.BaseConfigPath, product, "Omniverse.toml"));
                // The expected instdir is Root/<product>, the product's folder beside setup, not
                // the configs folder.
                Assert.Contains($"instdir = \"{Path.Join(suite.Root, product)}\"", installed);
            }
            // A component's config.toml is expected to arrive unchanged under its product folder
            // in BaseConfigPath.
            Assert.Equal("port = 8891\n", File.ReadAllText(Path.Join(suite.BaseConfigPath, "Cache", "config.toml")));
            // The ${path} placeholder in the desktop entry is expected to be replaced with the
            // monitor script's full path.
            Assert.Equal($"[Desktop Entry]\nExec={monitorExe}\n", File.ReadAllText(Path.Join(suite.Home, ".config", "autostart", "omniverse-system-monitor.desktop")));
            // The program may exit before the started monitor script runs, so the marker is polled
            // for up to 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Join(suite.Home, "monitor-started")), TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void ReinstallReplacesAReadOnlyComponentToml()
        {
            using var suite = new Suite();
            suite.AddComponent("Cache", "cs-test-cache");
            string installed = Path.Join(suite.BaseConfigPath, "Cache", "Omniverse.toml");
            Suite.Write(installed, "product_name = \"Cache\"\nexe_name = \"old\"\n");
            // Install has to write over a read-only copy of the component file.
            File.SetAttributes(installed, FileAttributes.ReadOnly);

            // No settings.yaml exists in this suite, so the run reports that it skips it.
            Assert.Contains("Cache settings file not found, skipping", suite.Run("-i"));

            Assert.Contains("exe_name = \"cs-test-cache\"", File.ReadAllText(installed));
        }

        [Fact]
        public void UninstallRemovesOnlyThisInstallsComponents()
        {
            using var suite = new Suite();
            suite.AddComponent("Cache", "cs-test-cache");
            suite.AddComponent("Other", "cs-test-other");
            suite.Run("-i");
            string otherToml = Path.Join(suite.BaseConfigPath, "Other", "Omniverse.toml");
            // An instdir outside suite.Root marks Other as belonging to another install, which
            // uninstall must leave alone.
            File.WriteAllText(otherToml, "product_name = \"Other\"\ninstdir = \"/another/install/Other\"\n");

            suite.Run("-u");

            Assert.False(Directory.Exists(Path.Join(suite.BaseConfigPath, "Cache")));
            Assert.True(File.Exists(otherToml));
        }

        [Fact]
        public void LogonTaskIsMadeOnInstallAndRemovedOnUninstallWhileItIsStillThisInstalls()
        {
            using var suite = new Suite();
            // The stubs folder from the build output goes first on PATH, so commands the program
            // runs by name resolve there first; the task copies in Home/.schtasks are what the
            // test checks.
            suite.Variables["PATH"] = $"{Path.Join(AppContext.BaseDirectory, "stubs")}:{Environment.GetEnvironmentVariable("PATH")}";
            suite.Variables["userdomain"] = "DOMAIN";
            suite.Variables["username"] = "user";
            // The task has empty UserId, Command and WorkingDirectory elements in the task
            // namespace, which install is expected to fill.
            const string task = "<Task xmlns=\"http://schemas.microsoft.com/windows/2004/02/mit/task\"><Triggers><LogonTrigger><UserId /></LogonTrigger></Triggers>"
                + "<Actions><Exec><Command /><WorkingDirectory /></Exec></Actions></Task>";
            Suite.Write(Path.Join(suite.AddComponent("Cache", "cs-test-cache"), "schtask.xml"), task);
            Suite.Write(Path.Join(suite.AddComponent("Other", "cs-test-other"), "schtask.xml"), task);

            suite.Run("-i");

            string cacheTask = Path.Join(suite.BaseConfigPath, "Cache", "schtask.xml");
            string cacheXml = File.ReadAllText(cacheTask);
            Assert.Contains("<UserId>DOMAIN\\user</UserId>", cacheXml);
            // The command is quoted and joined with a backslash even when the path uses forward
            // slashes.
            Assert.Contains($"<Command>\"{Path.Join(suite.Root, "Cache")}\\cs-test-cache\"</Command>", cacheXml);
            Assert.Contains($"<WorkingDirectory>{Path.Join(suite.Root, "Cache")}</WorkingDirectory>", cacheXml);
            string scheduledCache = Path.Join(suite.Home, ".schtasks", "Omniverse Cache.xml");
            Assert.Equal(cacheXml, File.ReadAllText(scheduledCache));

            // Another install takes the Other component over.
            string otherTask = Path.Join(suite.BaseConfigPath, "Other", "schtask.xml");
            File.WriteAllText(otherTask, File.ReadAllText(otherTask).Replace(suite.Root, "/another/install"));
            string otherToml = Path.Join(suite.BaseConfigPath, "Other", "Omniverse.toml");
            File.WriteAllText(otherToml, File.ReadAllText(otherToml).Replace(suite.Root, "/another/install"));

            suite.Run("-u");

            Assert.False(File.Exists(cacheTask));
            Assert.False(File.Exists(scheduledCache));
            Assert.True(File.Exists(otherTask));
            Assert.True(File.Exists(Path.Join(suite.Home, ".schtasks", "Omniverse Other.xml")));
        }
    }
}
