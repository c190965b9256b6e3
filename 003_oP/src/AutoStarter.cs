using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;

// Provides Autostarting of the program when windows launches
public static class AutoStarter
{
	private const string RUN_LOCATION = @"Software\Microsoft\Windows\CurrentVersion\Run";
	private const string VALUE_NAME = "OpenPim";

	public static void SetAutoStart() 
	{
		RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_LOCATION);
		// The path is quoted, so a folder with spaces can't be split into another program, and the
		// " -minimized" switch follows it.
		key.SetValue(VALUE_NAME, "\"" + Assembly.GetExecutingAssembly().Location + "\" -minimized");
		key.Close();
	}

	public static bool IsAutoStartEnabled 
	{
		get 
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(RUN_LOCATION);
			if (key==null) 
				return false;
			string value = (string)key.GetValue(VALUE_NAME);
			key.Close();
			if (value==null) 
				return false;
			// StartsWith rather than equality, because the stored value carries the " -minimized"
			// suffix after the quoted path.
			return value.StartsWith("\"" + Assembly.GetExecutingAssembly().Location + "\"");
		}	
	}

	public static void UnSetAutoStart() 
	{
		RegistryKey key = Registry.CurrentUser.CreateSubKey(RUN_LOCATION);
		// DeleteValue throws when the value is absent, and that case is ignored so unsetting twice
		// is harmless.
		try 
		{
			key.DeleteValue(VALUE_NAME);
		}
		catch 
		{
		}
		key.Close();
	}
}
