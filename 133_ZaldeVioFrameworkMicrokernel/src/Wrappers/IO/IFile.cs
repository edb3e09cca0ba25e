/*
 * Wraps file access: a system file's version, delete if present, write bytes only when missing,
 * and write text. Also opening streams with mode, access and share overloads, existence checks and
 * a locked test.
 */
using System;
using System.IO;

namespace ZaldeVio.Framework.Microkernel.Wrappers.IO
{
    public interface IFile
    {
        Version GetSystemFileVersion(string fileName);
        void DeleteIfExists(string path);
        void WriteAllBytesIfNotExists(string path, byte[] bytes);
        void WriteAllText(string path, string contents);
        FileStream Open(string path, FileMode mode);
        FileStream Open(string path, FileMode mode, FileAccess access);
        FileStream Open(string path, FileMode mode, FileAccess access, FileShare share);
        bool Exists(string path);
        bool IsLocked(FileInfo fileInfo);
    }
}
