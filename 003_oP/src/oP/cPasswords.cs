/*
 * Keeps a list of cPassword entries as one node. Without a password hash, Save writes each entry
 * as a child element. With one, Encrypt wraps the entries in an "e" element and encrypts that XML
 * text. Decrypt decrypts it and passes it to Read, which rebuilds the list.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace oP
{
    public class cPasswords : cNode
    {
        /// <summary>
        /// Returns the live list itself, so changes made through it change this node.
        /// </summary>
        public  ArrayList Passwords { get { return _passwords;} }


        private ArrayList _passwords = new ArrayList();

        public cPasswords(string name, string password_hash, int id)
        {
            mName         = name;
            mID           = id;
            mPasswordHash = password_hash;
        }

        public void Add(cPassword password)
        {
            Passwords.Add(password);
        }

        public void Remove(cPassword password)
        {
            // cPassword does not override Equals, so only that same object is removed, first
            // occurrence only.
            Passwords.Remove(password);
        }

        public cPassword GetPassword(int id)
        {
            // Returns the first entry with that ID, or null when none has it.
            foreach (cPassword password in Passwords)
                if (password.mID == id)
                    return password;
            return null;
        }

        public override void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("passwords");
            writer.WriteAttributeString("name", mName);
            if (StringUtils.IsEmptyString(mPasswordHash))
            {
                foreach (cPassword password in Passwords)
                    password.Save(writer);
            }
            else
            {
                writer.WriteAttributeString("password", mPasswordHash);
                if (!mIsLocked)
                    Encrypt();
                writer.WriteString(mEncryptedValue);
            }
            writer.WriteEndElement();
        }

        public override void Encrypt()
        {
            if (StringUtils.IsEmptyString(mPassword))
            {
                MessageBox.Show("No password to save Passwords");
                return;
            }
            StringWriter sw = new StringWriter();
            // No formatting is set, so no whitespace is written between elements; the loop in Read
            // depends on this.
            XmlTextWriter  writer = new XmlTextWriter(sw);
            writer.WriteStartElement("e");
            foreach (cPassword password in Passwords)
                password.Save(writer);
            writer.WriteEndElement();

            mEncryptedValue = MyEnc.Encrypt(sw.ToString(), mPassword);
        }

        public override bool Decrypt(string password, ref int id_counter)
        {
            try
            {
                string val = MyEnc.Decrypt(mEncryptedValue, password);
                StringReader sr = new StringReader(val);
                XmlTextReader reader = new XmlTextReader(sr);
                // Moves onto the "e" wrapper so that Read starts at the first entry.
                reader.Read();
                Read(reader, ref id_counter);
                mEncryptedValue = "";
                mPassword = password;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error decrypting data:\n" + exc.Message, "openPim", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void Read(XmlTextReader reader, ref int id_counter)
        {
            Passwords.Clear();
            // Stops at the first node not named "password", normally the closing "e" tag. Each
            // entry gets a fresh ID from id_counter: with id_counter at 10, three entries get 10,
            // 11 and 12, and it ends at 13.
            while (reader.Read() && reader.Name == "password")
            {
                cPassword password = new cPassword(id_counter++, reader.GetAttribute("title"), reader.GetAttribute("url"), reader.GetAttribute("password"), reader.GetAttribute("login"), reader.GetAttribute("comment"));
                Passwords.Add(password);
            }
        }

        public override void Find(string search_string, ref ArrayList results)
        {
            // A name match adds a result with item null, and each matching entry adds its own
            // result, so one node can give several results.
            if (mName.ToUpper().IndexOf(search_string.ToUpper()) != -1)
            {
                FindResult res = new FindResult();
                res.node = this;
                res.item = null;
                results.Add(res);
            }
            StringBuilder sb = new StringBuilder();
            // One builder is reused for every entry; setting Length to zero empties it.
            sb.Capacity = 200;
            foreach (cPassword pass in Passwords)
            {
                sb.Length = 0;
                // Only title, URL and comment are searched, without regard to case, so "mail"
                // matches the title "Webmail". Null fields format as empty text.
                sb.AppendFormat("{0} {1} {2}", pass.mTitle, pass.mURL, pass.Comment);
                if (sb.ToString().ToUpper().IndexOf(search_string.ToUpper()) != -1)
                {
                    FindResult res = new FindResult();
                    res.node = this;
                    res.item = pass;
                    results.Add(res);
                }
            }
        }
    }
}
