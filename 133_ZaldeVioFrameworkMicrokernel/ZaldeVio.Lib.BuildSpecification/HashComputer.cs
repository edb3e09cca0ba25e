using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZaldeVio.Lib.BuildSpecification.Services
{
    public interface IHashComputer
    {
        /// <summary>The hash of a folder: every file under it, by relative path and content.</summary>
        string Compute(DirectoryInfo directory);
    }

    /// <summary>SHA-256 over the files of a folder in ordinal order of their relative paths (path, then bytes), as hex.</summary>
    public class HashComputer : IHashComputer
    {
        public string Compute(DirectoryInfo directory)
        {
            using (var sha = SHA256.Create())
            {
                var root = directory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1;
                var files = directory.GetFiles("*", SearchOption.AllDirectories)
                    .Select(f => new { File = f, Relative = f.FullName.Substring(root).Replace('\\', '/').ToLowerInvariant() })
                    .OrderBy(f => f.Relative, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    var name = Encoding.UTF8.GetBytes(file.Relative);
                    sha.TransformBlock(name, 0, name.Length, null, 0);
                    var content = File.ReadAllBytes(file.File.FullName);
                    sha.TransformBlock(content, 0, content.Length, null, 0);
                }

                sha.TransformFinalBlock(new byte[0], 0, 0);
                return string.Concat(sha.Hash.Select(b => b.ToString("x2")));
            }
        }
    }
}
