/*
 * Holds one note's body as RTF in mText. Save writes it as a note element, in plain form or, when
 * a password hash is set, as ciphertext that Encrypt derives from mPassword. Decrypt reverses this
 * and stores the password for later saves.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using oP;

namespace DefaultNamespace
{
    public class cNote : cNode
    {
        public string       mText;
        /// <summary>
        /// One control is shared by every note, and Find uses it only to turn RTF into plain text.
        /// </summary>
        private static RichTextBox richTextBox = new RichTextBox();

        public cNote(string name, string password, int id)
        {
            mName         = name;
            mID           = id;
            mPasswordHash = password;
        }

        /// <summary>
        /// A note has no children, so only its own ID matches and any other ID returns null.
        /// </summary>
        public override cNode GetNode(int id)
        {
            if (id == mID)
                return this;
            return null;
        }

        public override void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("note");
            writer.WriteAttributeString("name", mName);
            if (StringUtils.IsEmptyString(mPasswordHash))
            {
                writer.WriteString(mText);
            }
            else
            {
                writer.WriteAttributeString("password", mPasswordHash);
                // When mIsLocked is false the current text is encrypted again before writing;
                // otherwise the stored ciphertext is written unchanged.
                if (!mIsLocked)
                    Encrypt();
                writer.WriteString(mEncryptedValue);
            }
            writer.WriteEndElement();
        }

        public override void Encrypt()
        {
            // With no password the user is warned and mEncryptedValue keeps its previous value.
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
                mText = MyEnc.Decrypt(mEncryptedValue, password);
                mEncryptedValue = "";
                mPassword = password;
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error decrypting data:\n" + exc.Message, "openPim", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public override void Find(string search_string, ref ArrayList results)
        {
            richTextBox.Rtf = mText;
            string val      = richTextBox.Text;
            val             = mName + " " + val;
            if (val.ToUpper().IndexOf(search_string.ToUpper()) != -1)
            {
                FindResult res = new FindResult();
                res.node = this;
                results.Add(res);
            }
        }
    }
}
