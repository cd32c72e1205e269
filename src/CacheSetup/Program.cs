/*
 * Installs or uninstalls a set of components whose config templates sit in a "configs" folder next
 * to the executable. Install ("-i") stops System Monitor, fills missing cache and proxy keys in
 * the shared base toml, and points the cache settings YAML at the shared cache and log folders. It
 * then copies each component's Omniverse.toml into BaseConfigPath/ProductName with instdir
 * rewritten to RootPath/ProductName, registers a Windows scheduled task or an autostart desktop
 * entry, adds a Start-menu shortcut on Windows, and restarts System Monitor. Uninstall ("-u")
 * removes tasks, per-product config folders and the shortcut, but only where the installed copies
 * still point at this RootPath. All work shares the three static helper instances below.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using OmniConfigCs;
using OmniProcesses;

namespace CacheSetup
{
    class Program
    {

        /// <summary>
        /// Every other path is derived from the entry assembly's folder. For example, with the exe
        /// in C:\X\Setup, ConfigPath is C:\X\Setup\configs and RootPath is C:\X.
        /// </summary>
        private static readonly string AppPath = $"{Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)}";
        private static readonly string ConfigPath = Path.GetFullPath(Path.Join(AppPath, "configs"));
        /// <summary>
        /// Parent of the app folder. Component install folders are expected at
        /// RootPath/ProductName, and both install and uninstall compare instdir values against
        /// that.
        /// </summary>
        private static readonly string RootPath = Path.GetFullPath(Path.Join(AppPath, ".."));
        private static readonly string CacheSettingsYaml = Path.GetFullPath(Path.Join(RootPath, "Cache", "config", "settings.yaml"));

        /// <summary>
        /// One shared instance. It keeps the base toml loaded between UpdateBaseToml's Get/Set
        /// calls and its single Save, and it also supplies BaseConfigPath, BaseCachePath,
        /// BaseLogPath and IsWindows.
        /// </summary>
        private static OmniConfig omniConfig = new OmniConfig();
        private static OmniFileAttributes omniFileAttributes = new OmniFileAttributes();
        private static Processes omniProcesses = new Processes();

        static void Main(string[] args)
        {
            // Flags are lowercased, so "-H", "-I" and "-U" also match. Any other first argument
            // matches no branch, and the program exits without doing anything.
            if (args.Length == 0 || args[0].ToLower() == "-h" )
            {
                    Console.WriteLine();
                    Console.WriteLine("Usage: cache-setup.exe <param>");
                    Console.WriteLine();
                    Console.WriteLine("To Install");
                    Console.WriteLine("\tcache-setup.exe -i");
                    Console.WriteLine();
                    Console.WriteLine("To Uninstall");
                    Console.WriteLine("\tcache-setup.exe -u");
                    Console.WriteLine();
                    return;
            }

            if (args[0].ToLower() == "-i")
            {
                Console.WriteLine("install");
                Install();
            } 
            else if (args[0].ToLower() == "-u")
            {
                Uninstall();
            }
        }

        /// <summary>
        /// The order matters. StartSystemMonitor reads the System Monitor toml that
        /// UpdateComponentTomls writes and launches from that toml's instdir, so it must run last.
        /// </summary>
        private static void Install(){

            Console.WriteLine($"AppPath {AppPath}");
            Console.WriteLine($"ConfigPath {ConfigPath}");
            Console.WriteLine($"RootPath {RootPath}");
            Console.WriteLine($"CacheSettingsYaml {CacheSettingsYaml}");

            StopSystemMonitor();
            UpdateBaseToml();
            FixCacheLogPath();
            UpdateComponentTomls();
            CreateShortcut();
            StartSystemMonitor();

            return;
        }

        /// <summary>
        /// Only keys that are absent are written, so values already in the base toml survive a
        /// reinstall. Save is called once, after all three checks.
        /// </summary>
        private static void UpdateBaseToml()
        {
            Console.WriteLine($"Updating Cache info in {omniConfig.BaseConfigPath}/Omniverse.toml");
            bool? hasProxyCacheEnabled = (bool?)omniConfig.Get("cache", "proxy_cache_enabled");
            if (hasProxyCacheEnabled == null) omniConfig.Set("cache", "proxy_cache_enabled", false);
            if (omniConfig.Get("cache", "proxy_cache_server") == null) omniConfig.Set("cache", "proxy_cache_server", "");
            string? proxyDict = (string?)omniConfig.Get("connection_library", "proxy_dict");
            // The default proxy_dict is written only when the key is missing. An existing value,
            // even an empty one, is kept.
            if (proxyDict == null) omniConfig.Set("connection_library", "proxy_dict", "*#localhost:8891,f");
            omniConfig.Save();
            Console.WriteLine("Done updating Cache info in Omniverse.toml");
        }

        /// <summary>
        /// If the cache settings YAML is absent, the step is skipped, not treated as an error.
        /// </summary>
        private static void FixCacheLogPath()
        {
            Console.WriteLine("Configuring Cache Log path");
            if (! File.Exists(CacheSettingsYaml))
            {
                Console.WriteLine("Cache settings file not found, skipping");
                return;
            }

            var omniYamlConfig = new OmniYamlConfig();

            omniYamlConfig.SetYamlKeyValue(CacheSettingsYaml, "cache_root", omniConfig.BaseCachePath);
            // The log path becomes BaseLogPath/cache. Each SetYamlKeyValue call is given the file
            // path, so each key is set by its own call.
            omniYamlConfig.SetYamlKeyValue(CacheSettingsYaml, "log_path",  Path.Join(omniConfig.BaseLogPath, "cache"));
            Console.WriteLine("Configured Cache Log path");
        }


        private static void UpdateComponentTomls()
        {

            // Every subfolder is visited. If a folder has both schtask.xml and the desktop file,
            // only the scheduled task is set up. The schtask/desktop check runs even when
            // UpdateComponentToml skipped the folder.
            foreach (string configDir in Directory.GetDirectories(ConfigPath))
            {
                UpdateComponentToml(configDir);
                if (File.Exists(Path.Join(configDir, "schtask.xml")))
                {
                    UpdateSchtask(configDir);
                }
                else if (File.Exists(Path.Join(configDir, "omniverse-system-monitor.desktop"))){
                    UpdateDesktopFile(configDir);
                }
            }
        }

        /// <summary>
        /// The exe path comes from the installed System Monitor toml under BaseConfigPath, not from
        /// ComponentConfigDir. It therefore depends on UpdateComponentToml having copied that toml
        /// earlier in the same loop pass.
        /// </summary>
        private static void UpdateDesktopFile(string ComponentConfigDir)
        {
            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(Path.Join(omniConfig.BaseConfigPath,  "System Monitor", "Omniverse.toml"));
            string exePath = Path.Join(omniComponentConfig.InstallPath, omniComponentConfig.ExeName);

            StreamReader sr = new StreamReader(Path.Join(ComponentConfigDir, "omniverse-system-monitor.desktop"));
            string contents = sr.ReadToEnd();
            // Every ${path} placeholder in the template is replaced with the full System Monitor
            // exe path before the file is written.
            contents = contents.Replace("${path}", exePath);
            sr.Close();

            // The entry is written to $HOME/.config/autostart, and the folder is created if
            // missing.
            string autostartDir = Path.Join(Environment.GetEnvironmentVariable("HOME"), ".config", "autostart");
            string destDesktopFile = Path.Join(autostartDir, "omniverse-system-monitor.desktop");

            if (! Directory.Exists(autostartDir))
            {
                Directory.CreateDirectory(autostartDir);    
            }

            // An existing entry is deleted through RemoveFile, which clears a read-only attribute
            // first. A read-only file would make the StreamWriter open fail.
            if (File.Exists(destDesktopFile))
            {
                RemoveFile(destDesktopFile);
            }

            StreamWriter sw = new StreamWriter(destDesktopFile);
            sw.Write(contents);
            sw.Close();
        }


        /// <summary>
        /// Copies schtask.xml into BaseConfigPath/ProductName and patches the user, command and
        /// working directory in that copy. It then deletes and re-creates the Windows task
        /// "Omniverse &lt;ProductName&gt;" from the copy.
        /// </summary>
        private static void UpdateSchtask(string ComponentConfigDir)
        {
            Console.WriteLine($"UpdateSchtask - {ComponentConfigDir}");
            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(Path.Join(ComponentConfigDir, "Omniverse.toml"));

            string destSchConfig = Path.Join(omniConfig.BaseConfigPath, omniComponentConfig.ProductName);

            if (! Directory.Exists(destSchConfig))
            {
                Directory.CreateDirectory(destSchConfig);
            }

            string destSchConfigFile = Path.Join(destSchConfig, "schtask.xml");

            if (File.Exists(destSchConfigFile))
            {
                RemoveFile(destSchConfigFile);
            }

            string sourceSchConfigFile = Path.Join(ComponentConfigDir, "schtask.xml");

            Console.WriteLine($"Copying - {sourceSchConfigFile} to {destSchConfigFile}");
            File.Copy(sourceSchConfigFile, destSchConfigFile);

            string exeDir = Path.Join(RootPath, omniComponentConfig.ProductName);

            string schtaskExe = "schtasks.exe";

            string userDomain = System.Environment.GetEnvironmentVariable("userdomain")!;
            string userName = System.Environment.GetEnvironmentVariable("username")!;

            string userId = $"{userDomain}\\{userName}";
            // The quoted full exe path. RemoveSchtask rebuilds this exact string and compares it
            // with the installed XML, so both places must format it the same way.
            string command = $"\"{exeDir}\\{omniComponentConfig.ExeName}\"";

            Console.WriteLine($"Updating {destSchConfigFile}");

            OmniXmlConfig omniXmlConfig = new OmniXmlConfig();
            // The copied file is patched, never the template in ComponentConfigDir, so the
            // template stays reusable across installs.
            omniXmlConfig.SetXmlElementValue(destSchConfigFile, "/ns:Task/ns:Triggers/ns:LogonTrigger/ns:UserId", userId);
            omniXmlConfig.SetXmlElementValue(destSchConfigFile, "/ns:Task/ns:Actions/ns:Exec/ns:Command", command);
            omniXmlConfig.SetXmlElementValue(destSchConfigFile, "/ns:Task/ns:Actions/ns:Exec/ns:WorkingDirectory", exeDir);

            string fullTaskName = $"Omniverse {omniComponentConfig.ProductName}";

            // Kills the running component, including its process tree, before its task is
            // replaced.
            omniProcesses.StopProcess(omniComponentConfig.ExeName);

            Console.WriteLine($"Calling {schtaskExe} /Delete /F /TN \"{fullTaskName}\"");
            // Wait=true means each schtasks run finishes before the next starts. The exit code is
            // not checked, so a failed delete (for example, no existing task) does not stop the
            // create.
            omniProcesses.StartProcess(schtaskExe, $"/Delete /F /TN \"{fullTaskName}\"", true, false, ProcessWindowStyle.Normal);


            // /F overwrites a task of the same name. /XML registers the patched copy in the base
            // config folder.
            string schtaskArgs = $"/Create /F /TN \"{fullTaskName}\" /XML \"{destSchConfigFile}\"";

            Console.WriteLine($"Calling {schtaskExe} {schtaskArgs}");
            omniProcesses.StartProcess(schtaskExe, schtaskArgs, true, false, ProcessWindowStyle.Normal);
            Console.WriteLine();

        }

        private static void UpdateComponentToml(string ComponentConfigDir)
        {
            Console.WriteLine($"UpdateComponentToml - {ComponentConfigDir}");
            string srcComponentTomlFile = Path.Join(ComponentConfigDir, "Omniverse.toml");
            // A folder without Omniverse.toml gets nothing copied, including any config.toml.
            if (! File.Exists(srcComponentTomlFile))
            {
                Console.WriteLine("Omniverse.toml not found, not a valid component dir");
                return;
            }
            OmniComponentConfig srcOmniComponentConfig = new OmniComponentConfig(srcComponentTomlFile);

            Console.WriteLine($"Killing Process - {srcOmniComponentConfig.ExeName}");
            // The component's process is killed before its installed config is replaced.
            omniProcesses.StopProcess(srcOmniComponentConfig.ExeName);
            
            string destComponentTomlBaseDir = Path.Join(omniConfig.BaseConfigPath, srcOmniComponentConfig.ProductName);

            if (! Directory.Exists(destComponentTomlBaseDir))
            {
                Directory.CreateDirectory(destComponentTomlBaseDir);
            }

            string destComponentTomlFile = Path.Join(destComponentTomlBaseDir, "Omniverse.toml");

            // Unlike RemoveFile, this delete is not wrapped in try/catch. A failure here throws
            // and ends the install.
            if (File.Exists(destComponentTomlFile))
            {
                Console.WriteLine($"Deleting existing - {destComponentTomlFile}");
                omniFileAttributes.RemoveReadOnlyAttributes(destComponentTomlFile);
                File.Delete(destComponentTomlFile);
            }

            Console.WriteLine($"Copying  - {srcComponentTomlFile} to {destComponentTomlFile}");
            // File.Copy is called without overwrite, so the destination must already be gone. That
            // is why the existing file is deleted above.
            File.Copy(srcComponentTomlFile, destComponentTomlFile);

            // The copy is reopened so instdir can be rewritten. For example, RootPath C:\X and
            // ProductName "System Monitor" give instdir C:\X\System Monitor.
            OmniComponentConfig destOmniComponentConfig = new OmniComponentConfig(destComponentTomlFile);
            string newInstallDir = Path.Join(RootPath, srcOmniComponentConfig.ProductName);
            Console.WriteLine($"Setting InstallDir - {newInstallDir}");
            destOmniComponentConfig.SetConfigKeyValue("instdir", newInstallDir);

            destOmniComponentConfig.Save();

            // config.toml is optional. When present, it is copied verbatim with no key rewriting.
            string srcComponentConfigFile = Path.Join(ComponentConfigDir, "config.toml");

            if (! File.Exists(srcComponentConfigFile))
            {
                return;
            }

            string destComponentConfigFile = Path.Join(destComponentTomlBaseDir, "config.toml");

            if (File.Exists(destComponentConfigFile))
            {
                RemoveFile(destComponentConfigFile);
            }
            Console.WriteLine($"config.toml found, copying to {destComponentConfigFile}");
            File.Copy(srcComponentConfigFile, destComponentConfigFile);

        }

        /// <summary>
        /// Runs only on Windows and only when shortcuts.exe ships beside this app. The shortcut
        /// always targets the System Monitor exe under RootPath.
        /// </summary>
        private static void CreateShortcut()
        {
            if (! omniConfig.IsWindows) return;

            string shortcutsExe = Path.Join(AppPath, "shortcuts.exe");

            if (! File.Exists(shortcutsExe))
            {
                return;
            }

            string userRoamingAppData = Environment.GetEnvironmentVariable("APPDATA")!;
            string sourceExe = Path.Join(RootPath, "System Monitor", "omni-system-monitor.exe");
            // RemoveShortcut builds the same path, so the two must stay in step.
            string shortcutPath = Path.Join(userRoamingAppData, "Microsoft", "Windows", "Start Menu", "Programs", "NVIDIA Corporation", "Omniverse System Monitor.lnk");

            string shortcutArgs = $"/LinkPath=\"{shortcutPath}\" /Target=\"{sourceExe}\"";

            Console.WriteLine($"Calling {shortcutsExe} {shortcutArgs}");
            omniProcesses.StartProcess(shortcutsExe, shortcutArgs, true, false, ProcessWindowStyle.Normal);

        }

        /// <summary>
        /// RemoveComponentTomls runs before RemoveShortcut. Once the System Monitor config folder
        /// is deleted, RemoveShortcut finds its toml missing and removes the shortcut.
        /// </summary>
        private static void Uninstall(){

            Console.WriteLine("Uninstall");
            RemoveComponentTomls();
            
            if (omniConfig.IsWindows){
                RemoveShortcut();
            }
        }

        private static void RemoveComponentTomls()
        {
            Console.WriteLine("Removing Component Tomls");
            // RemoveSchtask must run before RemoveComponentToml. It reads schtask.xml from
            // BaseConfigPath/ProductName, and RemoveComponentToml deletes that whole folder.
            foreach (string configDir in Directory.GetDirectories(ConfigPath))
            {
                if (File.Exists(Path.Join(configDir, "schtask.xml")))
                {
                    RemoveSchtask(configDir);
                }
                RemoveComponentToml(configDir);
            }
            Console.WriteLine("Removed Component Tomls");
        }

        /// <summary>
        /// The task is removed only when the installed XML's Command equals the command this
        /// install would have written. A task registered from another RootPath is left alone.
        /// </summary>
        private static void RemoveSchtask(string ComponentConfigDir)
        {
            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(Path.Join(ComponentConfigDir,  "Omniverse.toml"));

            string destSchConfig = Path.Join(omniConfig.BaseConfigPath, omniComponentConfig.ProductName);

            string destSchConfigFile = Path.Join(destSchConfig, "schtask.xml");

            string exeDir = Path.Join(RootPath, omniComponentConfig.ProductName);
            string command = $"\"{exeDir}\\{omniComponentConfig.ExeName}\"";

            if (File.Exists(destSchConfigFile))
            {
                OmniXmlConfig omniXmlConfig = new OmniXmlConfig();

                string xmlCommand = omniXmlConfig.GetXmlElementValue(destSchConfigFile, "/ns:Task/ns:Actions/ns:Exec/ns:Command");
                // The static Object.Equals is used, so a null value read from the XML simply
                // compares unequal.
                if (Object.Equals(command, xmlCommand))
                {
                    Console.WriteLine("Removing Scheduled Task");
                    // The task XML is deleted first, then the task is unregistered, then the
                    // component's process is killed.
                    RemoveFile(destSchConfigFile);

                    string schtaskExe = "schtasks.exe";
                    string fullTaskName = $"Omniverse {omniComponentConfig.ProductName}";

                    omniProcesses.StartProcess(schtaskExe, $"/Delete /F /TN \"{fullTaskName}\"", true, false, ProcessWindowStyle.Normal);
     
                    omniProcesses.StopProcess(omniComponentConfig.ExeName);
                }

            }

            Console.WriteLine("Removed Scheduled Task");
        }

        /// <summary>
        /// The component's process is stopped unconditionally, even when the installed config turns
        /// out to belong to another install.
        /// </summary>
        private static void RemoveComponentToml(string ConfigDir)
        {
            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(Path.Join(ConfigDir,  "Omniverse.toml"));

            omniProcesses.StopProcess(omniComponentConfig.ExeName);

            string destComponentTomlBaseDir = Path.Join(omniConfig.BaseConfigPath, omniComponentConfig.ProductName);

            string destComponentTomlFile = Path.Join(destComponentTomlBaseDir, "Omniverse.toml");

            if (! File.Exists(destComponentTomlFile))
            {
                return;
            }

            OmniComponentConfig destOmniComponentConfig = new OmniComponentConfig(destComponentTomlFile);
            string fullInstallDir = Path.Join(RootPath, omniComponentConfig.ProductName);

            // String Equals is ordinal here, so a case difference in instdir counts as a mismatch.
            // RemoveShortcut, by contrast, compares lowercased paths.
            if (Object.Equals(destOmniComponentConfig.InstallPath, fullInstallDir))
            {
                Console.WriteLine($"Removing Component Directory {ConfigDir}");
                // This deletes the whole product config folder, including any copied config.toml
                // and schtask.xml.
                RemoveDirectory(destComponentTomlBaseDir);
            }
            else
            {
                Console.WriteLine("Component toml instdir doesn't match, skipping deletion");
            }
        }

        /// <summary>
        /// The shortcut is removed when System Monitor's installed toml is absent, or when its
        /// instdir equals RootPath/System Monitor, ignoring case.
        /// </summary>
        private static void RemoveShortcut()
        {
            bool removeIt = false;

            string systemMonitorComponentToml = Path.Join(omniConfig.BaseConfigPath, "System Monitor", "Omniverse.toml");
            if (! File.Exists(systemMonitorComponentToml))
            {
                Console.WriteLine("System Monitor not found");
                removeIt = true;
            }
            else
            {
                string systemMonitorInstallDir = Path.Join(RootPath, "System Monitor");
                string systemMonitorInstDir = new OmniComponentConfig(systemMonitorComponentToml).InstallPath!;
                if(systemMonitorInstDir.ToLower() == systemMonitorInstallDir.ToLower())
                {
                    removeIt =true;
                }
            }
            
            if (removeIt)
            {
                string userRoamingAppData = Environment.GetEnvironmentVariable("APPDATA")!;
                string shortcutPath = Path.Join(userRoamingAppData, "Microsoft", "Windows", "Start Menu", "Programs", "NVIDIA Corporation", "Omniverse System Monitor.lnk");

                if (File.Exists(shortcutPath))
                {
                    Console.WriteLine($"Removing Shortcut {shortcutPath}");

                    RemoveFile(shortcutPath);

                }
            }

            
        }

        /// <summary>
        /// First tries one recursive delete. If that throws, it deletes files one at a time with
        /// read-only cleared, then subfolders, then retries the root. Errors are only logged, never
        /// rethrown.
        /// </summary>
        private static void RemoveDirectory(string DirectoryPath)
        {
            if (! Directory.Exists(DirectoryPath))
            {
                return;
            }

            try
            {
                Directory.Delete(DirectoryPath, true);
            } 
            catch 
            {
                Console.WriteLine("Error removing Directory. Attempting delete per file/directory");
                DirectoryInfo directoryInfo = new DirectoryInfo(DirectoryPath);

                // Files are handled first because RemoveFile clears read-only attributes, which
                // can block the recursive delete.
                foreach (FileInfo file in directoryInfo.EnumerateFiles("*", SearchOption.AllDirectories))
                {
                    RemoveFile(file.ToString());
                }

                foreach (DirectoryInfo dir in directoryInfo.EnumerateDirectories("*", SearchOption.AllDirectories))
                {
                    try
                    {
                        dir.Delete(true);
                    }
                    catch
                    {
                        Console.WriteLine($"Error removing Directory. {dir.ToString()}");
                    }
                }
                try
                {
                    // The existence check matters here: the subfolder pass may already have
                    // removed everything beneath, leaving only the root to delete.
                    if (Directory.Exists(DirectoryPath))
                    {
                        Directory.Delete(DirectoryPath, true);
                    }
                }
                catch
                {
                    Console.WriteLine($"Error removing Directory: {DirectoryPath}");
                }
            }
        }

        /// <summary>
        /// Does nothing if the file is absent. Any exception is logged and swallowed, so a file
        /// that could not be deleted stays in place. A later non-overwriting File.Copy onto the
        /// same path then throws.
        /// </summary>
        private static void RemoveFile(string PathToFile)
        {
            if (! File.Exists(PathToFile))
            {
                return;
            }

            try
            {
                omniFileAttributes.RemoveReadOnlyAttributes(PathToFile);
                File.Delete(PathToFile);
            } 
            catch 
            {
                Console.WriteLine($"Error removing File: {PathToFile}");
            }
        }

        /// <summary>
        /// Launches from the installed toml's InstallPath/ExeName, only if that exe exists. Wait is
        /// false, so the installer exits while System Monitor keeps running.
        /// </summary>
        private static void StartSystemMonitor()
        {
            string systemMonitorComponentToml = Path.Join(omniConfig.BaseConfigPath, "System Monitor", "Omniverse.toml");

            if (! File.Exists(systemMonitorComponentToml))
            {
                Console.WriteLine("System Monitor not found");
                return;
            }

            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(systemMonitorComponentToml);

            string systemMonitorExe = Path.Join(omniComponentConfig.InstallPath, omniComponentConfig.ExeName);

            if (File.Exists(systemMonitorExe))
            {
                Console.WriteLine($"Starting System Monitor: {systemMonitorExe}");
                omniProcesses.StartProcess(systemMonitorExe, "", false, true, ProcessWindowStyle.Normal);
            }
        }

        /// <summary>
        /// Without an installed toml, it falls back to the fixed name "omni-system-monitor".
        /// StopProcess lowercases the name, strips ".exe", and kills the tree of every matching
        /// process.
        /// </summary>
        private static void StopSystemMonitor()
        {
            string systemMonitorComponentToml = Path.Join(omniConfig.BaseConfigPath, "System Monitor", "Omniverse.toml");
            Console.WriteLine($"Checking for System Monitor: {systemMonitorComponentToml}");

            if (! File.Exists(systemMonitorComponentToml))
            {
                Console.WriteLine("System Monitor not found");
                omniProcesses.StopProcess("omni-system-monitor");
                return;
            }

            OmniComponentConfig omniComponentConfig = new OmniComponentConfig(systemMonitorComponentToml);

            omniProcesses.StopProcess(omniComponentConfig.ExeName);

        }
        
    }
}
