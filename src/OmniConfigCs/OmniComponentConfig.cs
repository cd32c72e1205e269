/*
 * Keeps one TOML file's top-level table in memory from construction: reads use that table,
 * SetConfigKeyValue changes only it, and nothing reaches disk until Save rewrites the whole file.
 */
using System.IO;
using Tomlyn;
using Tomlyn.Model;

namespace OmniConfigCs
{
    /// <summary>
    /// One component's Omniverse.toml: top-level keys product_name, exe_name and instdir. A
    /// missing file reads as empty, so every value is then null.
    /// </summary>
    public class OmniComponentConfig
    {
        private readonly string path;
        private readonly TomlTable toml;

        public OmniComponentConfig(string path)
        {
            this.path = path;
            toml = Load(path);
        }

        public string? ProductName => GetString("product_name");
        public string? ExeName => GetString("exe_name");
        public string? InstallPath => GetString("instdir");

        public void SetConfigKeyValue(string key, string value)
        {
            toml[key] = value;
        }

        public void Save()
        {
            // Unlike OmniConfig.Save, this does not create the folder first, so the file's folder
            // must already exist.
            File.WriteAllText(path, TomlSerializer.Serialize(toml));
        }

        internal static TomlTable Load(string path)
        {
            return File.Exists(path) ? TomlSerializer.Deserialize<TomlTable>(File.ReadAllText(path))! : new TomlTable();
        }

        private string? GetString(string key)
        {
            // A key whose value is not a string, such as a number, also yields null through the as
            // cast.
            return toml.TryGetValue(key, out object? value) ? value as string : null;
        }
    }
}
