using System;

namespace Utilities
{
	/// <summary>
	/// A key of the system registry. It hands every call on to Microsoft.Win32.Registry, which
	/// keeps the values per user; strings stay strings and int values are stored as DWORD.
	/// </summary>
	public class RegistryKey
	{
		private UInt32 m_Handle;
		private string m_Name;
		private Microsoft.Win32.RegistryKey m_Key;

		public RegistryKey(UInt32 hkey, string name)
		{
			m_Handle = hkey;
			m_Name = name;
		}

		private RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			m_Key = key;
			m_Name = key.Name;
		}

		/// <summary>
		/// The predefined root this key stands for, or the opened subkey.
		/// </summary>
		private Microsoft.Win32.RegistryKey Key
		{
			get
			{
				if (m_Key != null)
					return m_Key;
				switch ((Win32.REGKEYDEF)m_Handle)
				{
					case Win32.REGKEYDEF.HKEY_CLASSES_ROOT: return Microsoft.Win32.Registry.ClassesRoot;
					case Win32.REGKEYDEF.HKEY_LOCAL_MACHINE: return Microsoft.Win32.Registry.LocalMachine;
					case Win32.REGKEYDEF.HKEY_USERS: return Microsoft.Win32.Registry.Users;
					default: return Microsoft.Win32.Registry.CurrentUser;
				}
			}
		}

		/// <summary>
		/// Opens the subkey for writing, creating it when it is missing.
		/// </summary>
		public RegistryKey CreateSubKey(string subkey)
		{
			return new RegistryKey(Key.CreateSubKey(subkey));
		}

		public object GetValue(string name, object defaultValue)
		{
			return Key.GetValue(name, defaultValue);
		}

		public void SetValue(string name, object value)
		{
			Key.SetValue(name, value);
		}

		public int ValueCount
		{
			get { return Key.ValueCount; }
		}

		public void Close()
		{
			if (m_Key != null)
				m_Key.Close();
		}
	}
}
