using System.Collections.Generic;
using System.IO;
using YamlDotNet.Serialization;

namespace OmniConfigCs
{
    public class OmniYamlConfig
    {
        /// <summary>
        /// Sets one top-level key of a YAML mapping file and writes the file back, the other keys
        /// kept.
        /// </summary>
        public void SetYamlKeyValue(string file, string key, string value)
        {
            var values = new DeserializerBuilder().Build().Deserialize<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>();
            values[key] = value;
            File.WriteAllText(file, new SerializerBuilder().Build().Serialize(values));
        }
    }
}
