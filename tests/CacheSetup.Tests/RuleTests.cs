/*
 * These tests call the OmniProcesses and OmniConfig classes directly in the test process, without
 * the built program. StartScript writes a shell script that sleeps for 60 seconds and starts it,
 * giving StopProcess a live process to match by name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using OmniConfigCs;
using OmniProcesses;
using Xunit;

namespace CacheSetup.Tests
{
    /// <summary>
    /// The rules the jobs rest on, called in this process.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void StopProcessMapsBatToKitAndDropsExeAndCase()
        {
            using var suite = new Suite();
            Process kit = StartScript(Path.Join(suite.Root, "kit"));
            Process victim = StartScript(Path.Join(suite.Root, "cs-test-victim"));

            // "Launch.BAT" is expected to end the process named kit while leaving the other script
            // running.
            new Processes().StopProcess("Launch.BAT");
            Assert.True(kit.WaitForExit(10000));
            Assert.False(victim.HasExited);

            // Upper case and the .EXE ending are dropped before matching cs-test-victim.
            new Processes().StopProcess("CS-Test-Victim.EXE");
            Assert.True(victim.WaitForExit(10000));
        }

        [Fact]
        public async Task StartProcessWithWaitReturnsWhenTheChildFillsThePipe()
        {
            // The child writes 1,000,000 bytes to stdout and then to stderr, more than a pipe
            // buffer holds, so if the output is redirected but not read the child blocks and the
            // call never returns; the test fails after 30 seconds.
            Task start = Task.Run(() => new Processes().StartProcess("sh", "-c \"head -c 1000000 /dev/zero; head -c 1000000 /dev/zero >&2\"", true, true));
            Assert.Same(start, await Task.WhenAny(start, Task.Delay(30000)));
        }

        [Fact]
        public void GetIsNullForAMissingFileTableOrKey()
        {
            using var suite = new Suite();
            string? home = Environment.GetEnvironmentVariable("HOME");
            // OmniConfig takes the profile folder from this process's environment, so HOME is
            // pointed at the suite and restored in finally for later tests.
            Environment.SetEnvironmentVariable("HOME", suite.Home);
            try
            {
                Assert.Null(new OmniConfig().Get("cache", "proxy_cache_enabled"));

                Suite.Write(Path.Join(suite.BaseConfigPath, "Omniverse.toml"), "[cache]\nproxy_cache_enabled = true\n");
                OmniConfig omniConfig = new OmniConfig();
                // A missing key returns null, and so does a missing table on the next line.
                Assert.Null(omniConfig.Get("cache", "proxy_cache_server"));
                Assert.Null(omniConfig.Get("connection_library", "proxy_dict"));
                Assert.Equal(true, omniConfig.Get("cache", "proxy_cache_enabled"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        private static Process StartScript(string path)
        {
            Suite.WriteScript(path, "sleep 60");
            return Process.Start(path);
        }
    }
}
