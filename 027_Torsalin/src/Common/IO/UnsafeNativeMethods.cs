using System;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace Torsalin.Common.IO
{
    public class UnsafeNativeMethods
    {
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern SafeFileHandle CreateFile(
        string fileName,
        uint desiredAccess,
        uint shareMode,
        IntPtr securityAttributes,
        uint creationDisposition,
        uint flagsAndAttributes,
        IntPtr hTemplate);

        public static FileStream GetNoBufFileStream(string fileName, int bufferSize)
        {

            // Null for security attributes means the handle can't be inherited.
            const uint FileFlagNoBuffering = 0x20000000;
            const uint GenericRead = 0x80000000;
            const uint GenericWrite = 0x40000000;
            // Access is requested as generic read and write; the FileShare and FileMode values are
            // cast straight to the Win32 share and creation arguments; OpenOrCreate keeps an existing
            // file, so older content past the written length is not truncated.
            SafeFileHandle MyFile = CreateFile(fileName, GenericRead | GenericWrite,
            (uint)FileShare.Read, IntPtr.Zero, (uint)FileMode.OpenOrCreate, FileFlagNoBuffering, IntPtr.Zero);
            // Check before wrapping: a FileStream built on an invalid handle would fail later with
            // a less useful error.
            if (MyFile.IsInvalid)
            {
                throw new IOException("Unable to get non-bufferd handle for file: " + fileName,
                Marshal.GetLastWin32Error());
            }
            // With no OS buffering, writes through this stream are subject to the sector alignment
            // rules of unbuffered I/O, so bufferSize matters.
            return new FileStream(MyFile, FileAccess.ReadWrite, bufferSize, false);
        }
    }
}
