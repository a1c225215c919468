/*
 * Reads the device's battery charge through the Windows CE power API. GetPower returns the charge
 * as a percentage, and returns 0 when the call fails.
 */
using System;
using System.Runtime.InteropServices;
 
namespace Pocket_Seller
{
    class CPower
    {
        /// <summary>
        /// The field order and sizes follow the native structure that the call fills in by
        /// reference. Reordering or resizing any field would shift every value after it.
        /// </summary>
        internal struct SYSTEM_POWER_STATUS_EX
        {
            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
        }

        /// <summary>
        /// One buffer is shared by every GetPower call, and only BatteryLifePercent is read back
        /// from it.
        /// </summary>
        private static SYSTEM_POWER_STATUS_EX ps;

        [System.Runtime.InteropServices.DllImport("Coredll.dll", EntryPoint = "GetSystemPowerStatusEx")]
        internal static extern bool GetSystemPowerStatusEx(ref SYSTEM_POWER_STATUS_EX ps, bool fUpdate);

        public static int GetPower()
        {
            int ret = 0;
            // Passing true asks for fresh readings instead of cached ones. A false return leaves
            // ret at 0.
            if (GetSystemPowerStatusEx(ref ps, true))
            {
                // Unknown (255) comes back as 255, which FMain_Paint filters out.
                ret = ps.BatteryLifePercent;
            }

            return ret;
        }
    }
}
