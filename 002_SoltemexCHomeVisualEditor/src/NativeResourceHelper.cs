/*
 * Reads resources out of a native module loaded as a data file, using the Win32 imports. LoadBrush
 * copies an RCDATA resource into a file, and LoadString reads a string-table entry. Each method
 * frees the module before returning.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Soltemex.CHomeVisualEditor
{
    public static class NativeResourceHelper
    {
        public static bool LoadBrush(string library, int resourceId, string fileName)
        {
            IntPtr hModule = Win32.LoadLibraryEx(library, IntPtr.Zero, Win32.LOAD_LIBRARY_AS_DATAFILE);

            IntPtr hResInfo = Win32.FindResource(hModule, resourceId, Win32.RT_RCDATA);
            uint size = Win32.SizeofResource(hModule, hResInfo);
            IntPtr hMemory = Win32.LoadResource(hModule, hResInfo);

            // Returns false for an empty or unloadable resource. The bytes are copied before the
            // existence check, and an existing file is left untouched but still reported as
            // success.
            if (size == 0 || IntPtr.Zero == hMemory)
            {
                Win32.FreeLibrary(hModule);
                return false;
            }

            byte[] managedArray = new byte[size];
            Marshal.Copy(hMemory, managedArray, 0, (int)size);

            if (File.Exists(fileName))
            {
                Win32.FreeLibrary(hModule);
                return true;
            }

            using (FileStream fs = File.OpenWrite(fileName))
            {
                fs.Write(managedArray, 0, managedArray.Length);
            }
            Win32.FreeLibrary(hModule);

            return true;
        }

        public static string LoadString(string library, int resourceId)
        {
            // The buffer has capacity 256 and LoadString is limited to 255 characters, so longer
            // strings come back truncated. If nothing is copied, the result is an empty string.
            StringBuilder buf = new StringBuilder(256);
            IntPtr hModule = Win32.LoadLibraryEx(library, IntPtr.Zero, Win32.LOAD_LIBRARY_AS_DATAFILE);
            Win32.LoadString(hModule, resourceId, buf, 255);
            Win32.FreeLibrary(hModule);

            return buf.ToString();
        }
    }
}
