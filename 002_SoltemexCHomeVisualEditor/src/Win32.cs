/*
 * P/Invoke declarations and constants for loading native modules and reading their resources from
 * kernel32 and user32.
 */
using System;
using System.Runtime.InteropServices;

using System.Text;

namespace Soltemex.CHomeVisualEditor
{
    public class Win32
    {
        //MAKEINTRESOURCE
        public const int RT_CURSOR = 1;
        public const int RT_BITMAP = 2;
        public const int RT_ICON = 3;
        public const int RT_MENU = 4;
        public const int RT_DIALOG = 5;
        public const int RT_STRING = 6;
        public const int RT_FONTDIR = 7;
        public const int RT_FONT = 8;
        public const int RT_ACCELERATOR = 9;
        /// <summary>
        /// RT_RCDATA (10) is the raw-data resource type that NativeResourceHelper passes to
        /// FindResource.
        /// </summary>
        public const int RT_RCDATA = 10;

        /// <summary>
        /// These are flags for the dwFlags argument of LoadLibraryEx. Loading as a data file maps
        /// the module for resource access without running its code.
        /// </summary>
        public const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;
        public const uint DONT_RESOLVE_DLL_REFERENCES = 0x00000001;
        public const uint LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;
        public const uint LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010;

        /// <summary>
        /// SetLastError = true lets callers read the Win32 error code through
        /// Marshal.GetLastWin32Error after a failure.
        /// </summary>
        [DllImport("KERNEL32", SetLastError = true)]
        public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);
        [DllImport("KERNEL32", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// The two overloads let a resource be named either by a string or by an integer
        /// identifier.
        /// </summary>
        [DllImport("KERNEL32")]
        public static extern IntPtr FindResource(IntPtr hModule, string lpName, int lpType);

        [DllImport("KERNEL32")]
        public static extern IntPtr FindResource(IntPtr hModule, int lpName, int lpType);

        [DllImport("KERNEL32", SetLastError = true)]
        public static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

        [DllImport("KERNEL32", SetLastError = true)]
        public static extern uint SizeofResource(IntPtr hModule, IntPtr hResInfo);

        /// <summary>
        /// nBufferMax is counted in characters, including the terminating null.
        /// </summary>
        [DllImport("USER32")]
        public static extern int LoadString(IntPtr hInstance, int uID, StringBuilder lpBuffer, int nBufferMax);

    }
}
