using System.IO;

namespace OmniConfigCs
{
    public class OmniFileAttributes
    {
        /// <summary>
        /// Clears the read-only attribute, so that File.Delete can follow.
        /// </summary>
        public void RemoveReadOnlyAttributes(string path)
        {
            File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
        }
    }
}
