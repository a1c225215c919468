using System;
using System.Runtime.InteropServices;

namespace Pocket_Seller
{
    /// <summary>
    /// Wraps the coredll GlobalMemoryStatus call to report how much memory is in use.
    /// </summary>
    public class CMem
    {
        MEMORYSTATUS ms;

       [DllImport("Coredll.dll")]
        internal static extern void GlobalMemoryStatus(ref MEMORYSTATUS ms);

          /// <summary>
          /// Returns the memory load percentage.
          /// </summary>
          public int GetMemory()
        {
            GlobalMemoryStatus(ref ms);
            // dwMemoryLoad is a percentage, so it fits in an int.
            return (int)ms.dwMemoryLoad;
        }

        /// <summary>
        /// Field order and widths must match the native layout, because it is marshalled by
        /// reference.
        /// </summary>
        internal struct MEMORYSTATUS
        {
            // The length of the structure.
            public UInt32 dwLength;

            // The percent of memory thats being used currently.
            public UInt32 dwMemoryLoad;

            // The number of physical bytes available on the physical memory.
            public UInt32 dwTotalPhys;

            // The number of free physical bytes.
            public UInt32 dwAvailPhys;

            // The total number of bytes of the page file available on disk.
            public UInt32 dwTotalPageFile;

            // The free number of bytes on the page file.
            public UInt32 dwAvailPageFile;

            // The total number of bytes of the user mode area.
            public UInt32 dwTotalVirtual;

            // The free number of bytes on the user mode area.
            public UInt32 dwAvailVirtual;
        }


    }
}
