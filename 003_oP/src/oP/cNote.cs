/*
 * Stores one note's text as a tree node, either as plain text or, when a password hash is set, as
 * encrypted text. Save writes the note as XML and refreshes the encrypted form only when the note
 * is unlocked. Decrypt restores the text and remembers the password for later saves. Find treats
 * the text as RTF and matches the note name plus its plain text, ignoring case.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;


namespace oP
{
	/// <summary>
	/// Summary description for Notes.
	/// </summary>
	public class cNote : cNode
	{		

		#region Variables
		
		public string mText;				
		#endregion Variables

		#region Methods		
		/// <summary>
		/// One control, shared by all notes, is reused for every search to avoid creating a new control
		/// each call.
		/// </summary>
		static RichTextBox richTextBox = new RichTextBox ();

		public cNote(string name, string password, int id)
		{
			mName = name;
			mID = id;
			mPasswordHash = password;			
		}

		/// <summary>
		/// A note has no children, so only its own id matches.
		/// </summary>
		public override cNode GetNode(int id)
		{
			if (id==mID) 
				return this;
			else
				return null;
		}

		public override void Save(XmlTextWriter writer)
		{
			writer.WriteStartElement("note");
			writer.WriteAttributeString("id", mID.ToString());
			writer.WriteAttributeString("name", mName);
			if (StringUtils.IsEmptyString(mPasswordHash)) 
			{				
				writer.WriteString(mText);
			} 
			else
			{
				writer.WriteAttributeString("password", mPasswordHash);
				if (!mIsLocked)
				{
					// Rebuilds the encrypted text from the current mText; a locked note keeps the
					// encrypted text it was loaded with.
					Encrypt();
				}
				writer.WriteString(mEncryptedValue);
			}
			writer.WriteEndElement();
		}

		public override void Encrypt()
		{			
			if (StringUtils.IsEmptyString(mPassword)) 
			{
				MessageBox.Show("No password to save Note");
				return;
			}
			mEncryptedValue = MyEnc.Encrypt(mText, mPassword);
		}
		public override bool Decrypt(string password, ref int id_counter)
		{
			try 
			{
				// On failure mEncryptedValue stays set and false is returned after the error
				// message is shown.
				mText = MyEnc.Decrypt(mEncryptedValue, password);
				mEncryptedValue = "";
				mPassword = password;
				return true;
			} 
			catch (Exception ex) 
			{
				MessageBox.Show("Error decrypting data:\n" + ex.Message, "openPim", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		public override void Find(string search_string, ref ArrayList results)
		{
			// The shared control converts the RTF to plain text. The result's item is left unset,
			// so results point only at the note.
			richTextBox.Rtf = mText;
			string value = richTextBox.Text;
			value = mName + " " + value;
			if (value.ToUpper().IndexOf(search_string.ToUpper())!=-1) 
			{
				FindResult res = new FindResult();
				res.node = this;
				results.Add (res);
			}
		}

		public override string GetNodeType()
		{
			return "note";
		}

		#endregion Methods
	}
}
