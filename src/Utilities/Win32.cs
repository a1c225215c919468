namespace Utilities
{
	/// <summary>
	/// This is the Win32 exposed windows API which is used by the .Net Registry
	/// library. This interface is trimmed to contain calls to the Registry only.
	/// </summary>
    internal class Win32
    {
        /// <summary>
        /// Predefined root-key handle values. Registry builds RegistryKey instances for four of
        /// them only.
        /// </summary>
        public enum REGKEYDEF : uint
        {
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003,
            HKEY_PERFORMANCE_DATA = 0x80000004,
            HKEY_CURRENT_CONFIG = 0x80000005,
            HKEY_DYN_DATA = 0x80000006
        }
    }
}
