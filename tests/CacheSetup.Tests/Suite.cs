using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CacheSetup.Tests
{
    /// <summary>
    /// A small suite in a temp folder: the built program in Root/setup, its configs folder beside
    /// it, and a home folder of its own that HOME points at when the program runs.
    /// </summary>
    public sealed class Suite : IDisposable
    {
        private readonly string tempDir = Directory.CreateTempSubdirectory("cache-setup-").FullName;
        public string Root => Path.Join(tempDir, "suite");
        public string Home => Path.Join(tempDir, "home");
        public string Configs => Path.Join(Root, "setup", "configs");
        public string BaseConfigPath => Path.Join(Home, ".omni", "config");
        /// <summary>The environment the program runs with, over this process's own.</summary>
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();

        public Suite()
        {
            Directory.CreateDirectory(Configs);
            Directory.CreateDirectory(Home);
            Variables["HOME"] = Home;
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory))
            {
                File.Copy(file, Path.Join(Root, "setup", Path.GetFileName(file)));
            }
        }

        /// <summary>Writes configs/&lt;productName&gt;/Omniverse.toml and returns that folder.</summary>
        public string AddComponent(string productName, string exeName)
        {
            return Write(Path.Join(Configs, productName, "Omniverse.toml"), $"product_name = \"{productName}\"\nexe_name = \"{exeName}\"\n");
        }

        /// <summary>Writes a file, making its folder, and returns that folder.</summary>
        public static string Write(string file, string contents)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            File.WriteAllText(file, contents);
            return Path.GetDirectoryName(file)!;
        }

        /// <summary>Writes a shell script that its owner may run.</summary>
        public static void WriteScript(string file, string body)
        {
            Write(file, $"#!/bin/sh\n{body}\n");
            File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        }

        /// <summary>Runs the program from Root/setup with Variables set, and returns what it printed.</summary>
        public string Run(params string[] args)
        {
            var startInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Join(Root, "setup", "cache-setup.dll"));
            foreach (string arg in args) startInfo.ArgumentList.Add(arg);
            foreach (var pair in Variables) startInfo.Environment[pair.Key] = pair.Value;
            using Process process = Process.Start(startInfo)!;
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, output);
            return output;
        }

        public void Dispose()
        {
            Directory.Delete(tempDir, true);
        }
    }
}
