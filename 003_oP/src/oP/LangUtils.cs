using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace oP
{
	/// <summary>
	/// The program's messages, from the English language file beside it, read once.
	/// </summary>
	public class LangUtils
	{
		static Hashtable mMessages;

		public static string GetMessage(string key)
		{
			if (mMessages == null)
			{
				mMessages = new Hashtable();
				string file_name = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", "english.xml");
				XmlTextReader reader = new XmlTextReader(file_name);
				while (reader.Read())
				{
					if (reader.Name == "message")
						mMessages[reader.GetAttribute("key")] = reader.GetAttribute("text");
				}
				reader.Close();
			}
			return (string)mMessages[key];
		}
	}
}
