using System;

namespace Utilities
{
	/// <summary>
	/// Provides access to the windows System Registry.
	/// </summary>
	public sealed class Registry
	{
        /// <summary>CURRENT_USER: Registry entries subordinate to this key define the 
        /// preferences of the current user. These preferences include the 
        /// settings of environment variables, data about program groups, 
        /// colors, printers, network connections, and application 
        /// preferences.</summary>
        public static RegistryKey CurrentUser
		{
			get { return m_CurrentUser; }
		}

		/// <summary>USERS: Registry entries subordinate to this key define the default 
        /// user configuration for new users on the local computer and the 
        /// user configuration for the current user.</summary>
        public static RegistryKey Users
        {
            get { return m_Users; }
        }

		/// <summary>LOCAL_MACHINE: Registry entries subordinate to this key define the 
        /// physical state of the computer, including data about the bus 
        /// type, system memory, and installed hardware and software.</summary>
        public static RegistryKey LocalMachine
		{
			get { return m_LocalMachine; }
		}

		/// <summary>CLASSES_ROOT: Registry entries subordinate to this key define types 
        /// (or classes) of documents and the properties associated with those 
        /// types. Shell and COM applications use the information stored under 
        /// this key.</summary>
        public static RegistryKey ClassesRoot
        {
            get { return m_ClassesRoot; }
        }

		#region Locals
        /// <summary>
        /// Each root key is created once, when Registry is first used, and every caller shares
        /// these instances. Only four of the predefined roots in REGKEYDEF get a property; the
        /// performance, config and dynamic-data roots are not exposed here.
        /// </summary>
        private static RegistryKey m_CurrentUser = new RegistryKey((UInt32)Win32.REGKEYDEF.HKEY_CURRENT_USER, "HKEY_CURRENT_USER");
        private static RegistryKey m_Users = new RegistryKey((UInt32)Win32.REGKEYDEF.HKEY_USERS, "HKEY_USERS");
        private static RegistryKey m_LocalMachine = new RegistryKey((UInt32)Win32.REGKEYDEF.HKEY_LOCAL_MACHINE, "HKEY_LOCAL_MACHINE");
        private static RegistryKey m_ClassesRoot = new RegistryKey((UInt32)Win32.REGKEYDEF.HKEY_CLASSES_ROOT, "HKEY_CLASSES_ROOT");
		#endregion
	}
}
