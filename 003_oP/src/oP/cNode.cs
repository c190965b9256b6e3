using System.Collections;
using System.Xml;

namespace oP
{
	/// <summary>
	/// Base of every document node: its name, id and password protection.
	/// </summary>
	public abstract class cNode
	{
		public string mName;
		public int mID;
		/// <summary>
		/// Set when the node is protected; written back as the "password" attribute.
		/// </summary>
		public string mPasswordHash;
		public string mPassword;
		public string mEncryptedValue;
		public bool mIsLocked;

		public virtual cNode GetNode(int id)
		{
			if (id == mID)
				return this;
			return null;
		}

		public abstract void Save(XmlTextWriter writer);
		public abstract void Encrypt();
		public abstract bool Decrypt(string password, ref int id_counter);
		public abstract void Find(string search_string, ref ArrayList results);

		public virtual string GetNodeType()
		{
			return "";
		}

		/// <summary>
		/// The current element's "id" attribute, keeping id_counter above it; without one, the
		/// counter's next value.
		/// </summary>
		public static int GetID(XmlTextReader reader, ref int id_counter)
		{
			string value = reader.GetAttribute("id");
			if (StringUtils.IsEmptyString(value))
				return id_counter++;
			int id = int.Parse(value);
			if (id >= id_counter)
				id_counter = id + 1;
			return id;
		}
	}
}
