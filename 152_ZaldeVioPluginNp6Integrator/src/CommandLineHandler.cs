/*
 * Splits and joins Windows command lines. CommandLineToArgs passes the string to the shell32
 * CommandLineToArgvW function and reads the returned array of wide-string pointers. It returns the
 * first entry separately as the executable name and the rest as the argument array, and frees the
 * native block in a finally. EscapeCommandLineArguments goes the other way, turning an argument
 * list into one string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.Np6Integrator
{
    public static class CommandLineHandler
    {
        //http://stackoverflow.com/questions/298830/split-string-containing-command-line-parameters-into-string-in-c-sharp/17438726#17438726
        [DllImport("shell32.dll", SetLastError = true)]
        static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);

        public static string[] CommandLineToArgs(string commandLine, out string executableName)
        {
            if (commandLine == null)
            {
                throw new ArgumentException("commandLine argument must not be null");
            }

            int numberOfArgs;
            IntPtr ptrToSplitArgs = CommandLineToArgvW(commandLine, out numberOfArgs);

            // CommandLineToArgvW returns NULL upon failure.
            if (ptrToSplitArgs == IntPtr.Zero)
            {
                // Win32Exception with no arguments picks up the last Win32 error, which
                // SetLastError = true on the import makes available.
                throw new Win32Exception();
            }

            // Make sure the memory ptrToSplitArgs to is freed, even upon failure.
            try
            {
                IntPtr ptr = Marshal.ReadIntPtr(ptrToSplitArgs);
                executableName = Marshal.PtrToStringUni(ptr);
                // Skip the first argument, as this is the name of the calling program
                var splitArgs = new string[numberOfArgs - 1];

                for (int i = 0; i < splitArgs.Length; i++)
                {
                    // Entry i+1 sits (i+1)*IntPtr.Size bytes into the native array; for example,
                    // the second argument is at offset 16 in a 64-bit process.
                    ptr = Marshal.ReadIntPtr(ptrToSplitArgs, (i + 1)*IntPtr.Size);
                    string arg = Marshal.PtrToStringUni(ptr);
                    splitArgs[i] = arg;
                }
                return splitArgs;
            }
            finally
                {
                    // Free memory obtained by CommandLineToArgW.
                    Marshal.FreeHGlobal(ptrToSplitArgs);
                }
        }

        public static string EscapeCommandLineArguments(IEnumerable<string> args)
        {
            var escaped = args.Select(arg =>
                {
                    // Embedded double quotes become backslash-quote, so a"b becomes a\"b.
                    arg = arg.Replace("\"", "\\\"");

                    if (!arg.Contains(" "))
                    {
                        return arg;
                    }

                    // Only arguments containing a space are quoted. Trailing backslashes are
                    // doubled before the closing quote so they are not read as escaping it: C:\My
                    // Dir\ has one trailing backslash and becomes "C:\My Dir\\".
                    int trailingBackslashes = arg.Length - arg.TrimEnd('\\').Length;
                    return "\"{0}\"".Fmt(arg + new string('\\', trailingBackslashes));
                });

            // Arguments are joined with single spaces; an empty sequence yields an empty string.
            return string.Join(" ", escaped);
        }
    }
}
