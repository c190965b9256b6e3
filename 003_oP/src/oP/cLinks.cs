/*
 * Keeps a named group of bookmarks as one node of the data tree, and handles its saving, optional
 * password encryption, search and HTML export. Without a stored password hash, the links are
 * written as plain child elements. With one, they are serialized into a private XML string,
 * encrypted by MyEnc under mPassword, and written as element text. Decrypt reverses that path
 * through Read, so Encrypt's wrapper element and Read's loop must stay in step.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using System.Web;

namespace oP
{
    using System.Text;
    using System.IO;
    public class cLinks : cNode
    {
        public ArrayList links = new ArrayList();
        /// <summary>
        /// The password argument goes into mPasswordHash. In this class, mPassword, which Encrypt
        /// needs, is set only by a successful Decrypt.
        /// </summary>
        public cLinks(string name, string password, int id)
        {
            mName = name;
            mID = id;
            mPasswordHash = password;
        }
        public void AddLink(int id, string title, string url, string comments)
        {
            cLink l = new cLink(id, title, url, comments);
            links.Add(l);
        }
        public override cNode GetNode(int id)
        {
            if (id == mID)
            {
                return this;
            }
            else
                return null;
        }
        /// <summary>
        /// Scans the links in order and returns the first one with that id, or null if none
        /// matches.
        /// </summary>
        public cLink GetLink(int id)
        {
            foreach (cLink l in links)
            {
                if (l.mID == id)
                    return l;
            }
            return null;
        }
        /// <summary>
        /// When the node is locked, the stored ciphertext is written back untouched, so data never
        /// decrypted in this session survives a save. When unlocked, the links are re-encrypted
        /// from their current state first, so edits are kept.
        /// </summary>
        public override void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("links");
            writer.WriteAttributeString("id", mID.ToString());
            writer.WriteAttributeString("name", mName);
            if (StringUtils.IsEmptyString(mPasswordHash) == true)
            {
                foreach (cLink l in links)
                {
                    l.Save(writer);
                }
            }
            else
            {
                writer.WriteAttributeString("password", mPasswordHash);
                if (mIsLocked == false)
                    Encrypt();
                writer.WriteString(mEncryptedValue);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Wraps the links in one "e" root so the text parses as a single XML document on
        /// decryption. With no password, it only shows a message and returns, leaving
        /// mEncryptedValue as it was.
        /// </summary>
        public override void Encrypt()
        {
            if (StringUtils.IsEmptyString(mPassword))
            {
                MessageBox.Show("No password to save Links");
                return;
            }
            StringWriter writer_s = new StringWriter();
            XmlTextWriter writer_x = new XmlTextWriter(writer_s);
            writer_x.WriteStartElement("e");
            foreach (cLink l in links)
            {
                l.Save(writer_x);
            }
            writer_x.WriteEndElement();
            mEncryptedValue = MyEnc.Encrypt(writer_s.ToString(), mPassword);

        }
        /// <summary>
        /// On success, the ciphertext is dropped and the password kept so the next Save can
        /// re-encrypt. Those assignments come after Read, so a wrong password or malformed text,
        /// surfacing as an exception, leaves both unchanged and returns false after a message box.
        /// </summary>
        public override bool Decrypt(string password,ref int id_counter)
        {
            try {
                string decrypted = MyEnc.Decrypt(mEncryptedValue, password);
                StringReader sr=new StringReader(decrypted);
                XmlTextReader reader = new XmlTextReader(sr);
                // Moves onto the "e" root so that Read's first advance lands on the first link.
                reader.Read();
                Read(reader,ref id_counter);
                mEncryptedValue = "";
                mPassword = password;
                return true;
                    }
            catch (Exception e)
                    {
                MessageBox.Show("Error decrypting data:\n" + e.Message, "openPim", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Clears the list first, so a repeat call replaces the links rather than appending to
        /// them. The loop ends at the first node not named "link", normally the wrapper's closing
        /// tag. Each id comes from GetID, which is also given the shared id_counter.
        /// </summary>
        public void Read(XmlTextReader reader,ref int id_counter)
        {
            links.Clear();
            while (reader.Read() && reader.Name == "link")
            {
                AddLink(
                    GetID(reader,ref id_counter),
                    reader.GetAttribute("title"),
                    reader.GetAttribute("url"),
                    reader.GetAttribute("comments"));
            }
        }
        /// <summary>
        /// Adds one result with a null item when the group name matches, plus one result for each
        /// matching link.
        /// </summary>
        public override void Find(string search_string, ref ArrayList results)
        {
            // The group name and the link text below are matched without regard to case.
            if (mName.ToUpper().IndexOf(search_string.ToUpper()) != -1)
            {
                FindResult fr = new FindResult();
                fr.node = this;
                fr.item = null;
                results.Add(fr);
            }
            StringBuilder buf=new StringBuilder();
            buf.Capacity=200;
            foreach (cLink l in links)
            {
                buf.Length=0;
                // Joining the three fields with spaces lets a search match across them. For
                // example, title "ab" and URL "cd" match "b c".
                buf.AppendFormat("{0} {1} {2}",l.mTitle,l.mURL,l.mComments);
                if (buf.ToString().ToUpper().IndexOf(search_string.ToUpper()) != -1)
                {
                    FindResult fr = new FindResult();
                    fr.node = this;
                    fr.item = l;
                    results.Add(fr);
                }
            }
        }
        public override string GetNodeType()
        {
            return "links";
        }
        /// <summary>
        /// Builds a standalone XHTML page. Without details, it makes one table with a header row
        /// and one row per link, showing empty fields as empty cells. With details, each link gets
        /// its own table listing only its non-empty fields. Link values are HTML-encoded, but the
        /// localized labels are not.
        /// </summary>
        public string ToHtml(bool details)
        {
            System.Text.StringBuilder buf=new System.Text.StringBuilder("<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            buf.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            buf.Append("<head>");
            buf.Append("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\" />");
            buf.Append("<title>Export</title><style type=\"text/css\">");
            buf.Append("table{border-collapse:collapse;font-family: verdana,sans-serif,arial;font-size:9pt;border :solid 1px #999999;}");
            buf.Append("td{border :solid 1px #999999;padding:10px;}");
            buf.Append("</style></head>");
            buf.Append("<body>");
            string title = LangUtils.GetMessage("link_title");
            string comments = LangUtils.GetMessage("common_comments");
            if (!details)
            {
                buf.Append("<table>");
                buf.Append("<tr style=\"background-color:#eeeeee;\"><td>" + title + "</td><td>URL</td><td>" + comments + "</td></tr>");
                foreach (cLink link in this.links)
                {
                    buf.Append("<tr>");
                    buf.Append("<td>" + HttpUtility.HtmlEncode(link.mTitle) + "</td>");
                    buf.Append("<td>" + HttpUtility.HtmlEncode(link.mURL) + "</td>");
                    buf.Append("<td>" + HttpUtility.HtmlEncode(link.mComments) + "</td>");
                    buf.Append("</tr>");
                }
                buf.Append("</table>");
            }
            else
            {
                foreach (cLink link in this.links)
                {
                    buf.Append("<table style='width:600px;'>");
                    if (!string.IsNullOrEmpty(link.mTitle))
                        buf.Append("<tr><td style='width:100px;'>" + title + "</td><td style='width:500px;'>" + HttpUtility.HtmlEncode(link.mTitle) + "</td></tr>");
                    if (!string.IsNullOrEmpty(link.mURL))
                        buf.Append("<tr><td style='width:100px;'>URL</td><td style='width:500px;'>" + HttpUtility.HtmlEncode(link.mURL) + "</td></tr>");
                    if (!string.IsNullOrEmpty(link.mComments))
                        buf.Append("<tr><td style='width:100px;'>" + comments + "</td><td style='width:500px;'>" + HttpUtility.HtmlEncode(link.mComments) + "</td></tr>");
                    buf.Append("</table>");
                    buf.Append("<br/>");
                }
            }
            buf.Append("</body></html>");

            return buf.ToString();
        }
    }
}
