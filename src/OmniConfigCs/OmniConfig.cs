using System;
using System.IO;
using Tomlyn;
using Tomlyn.Model;

namespace OmniConfigCs
{
    /// <summary>
    /// The suite's per-user folders, all under the user's profile folder, and the base
    /// Omniverse.toml in BaseConfigPath, read once when this is created.
    /// </summary>
    public class OmniConfig
    {
        public string BaseConfigPath { get; }
        public string BaseCachePath { get; }
        public string BaseLogPath { get; }
        public bool IsWindows => OperatingSystem.IsWindows();

        private readonly string baseTomlFile;
        private readonly TomlTable baseToml;

        public OmniConfig()
        {
            string baseDir = Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".omni");
            BaseConfigPath = Path.Join(baseDir, "config");
            BaseCachePath = Path.Join(baseDir, "cache");
            BaseLogPath = Path.Join(baseDir, "logs");
            baseTomlFile = Path.Join(BaseConfigPath, "Omniverse.toml");
            baseToml = OmniComponentConfig.Load(baseTomlFile);
        }

        /// <summary>
        /// The value of key in table [section], or null when the file, the table or the key is
        /// missing.
        /// </summary>
        public object? Get(string section, string key)
        {
            return baseToml.TryGetValue(section, out object? table) && ((TomlTable)table).TryGetValue(key, out object? value) ? value : null;
        }

        /// <summary>
        /// Sets key in table [section], making the table when it is missing.
        /// </summary>
        public void Set(string section, string key, object value)
        {
            if (! baseToml.TryGetValue(section, out object? table))
            {
                table = new TomlTable();
                baseToml[section] = table;
            }
            ((TomlTable)table)[key] = value;
        }

        /// <summary>
        /// Writes every table and key back, making BaseConfigPath when it is missing.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(BaseConfigPath);
            File.WriteAllText(baseTomlFile, TomlSerializer.Serialize(baseToml));
        }
    }
}
