/*
 * Declares the native scanner functions exported by ScanAPI.dll as static externs. The class keeps
 * no state of its own, so callers pass the scanner handle and window handle into each call and
 * decide the order of calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pocket_Seller
{
    class CScaner
    {
        [DllImport("ScanAPI.dll")]
        public static extern int ScanInit(IntPtr hWnd, uint wmInsertion, uint wmRemoval);

        [DllImport("ScanAPI.dll")]
        public static extern int ScanDeinit();

        [DllImport("ScanAPI.dll")]
        public static extern int ScanOpenDevice(uint hScanner);

        [DllImport("ScanAPI.dll")]
        public static extern int ScanCloseDevice(uint hScanner);

        [DllImport("ScanAPI.dll")]
        public static extern int ScanTrigger(uint hScanner);

        [DllImport("ScanAPI.dll")]
        public static extern int ScanRequestDataEvents(uint hScanner, IntPtr hWnd,
            uint wmScannerData);

        /// <summary>
        /// BufSize is passed by reference, so the native side can read and write it, and lpBuff
        /// must already have that capacity.
        /// </summary>
        [DllImport("ScanAPI.dll")]
        public static extern int ScanGetData(uint hScanner, StringBuilder lpBuff,
            ref uint BufSize);
    }
}
