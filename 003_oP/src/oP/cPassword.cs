/*
 * Holds one stored login entry (title, URL, login, password, comment) with its id, and writes it
 * as one XML password element.
 */
using System.Windows.Forms;
using System.Xml;


namespace oP
{
	public class cPassword {
        public int mID;
        public string mTitle, mURL, mPassword, mLogin, Comment;

        public cPassword(int id, string title, string url,string password,string login,string comment) 
        {
            mID = id;
            mTitle = title;
            mURL = url;
            mPassword = password;
            mLogin = login;
            Comment = comment;
        }
        public cPassword() 
        {
        }
        /// <summary>
        /// The id is always written. Each other field becomes an attribute only when not empty, so
        /// a missing attribute stands for an empty value. The password is written as given, without
        /// encryption in this method.
        /// </summary>
        public void Save(XmlTextWriter writer) 
        {
            writer.WriteStartElement("password");
            writer.WriteAttributeString("id", mID.ToString());
            if (!StringUtils.IsEmptyString(mTitle)) 
            {
                writer.WriteAttributeString("title", mTitle);
            }
            if (!StringUtils.IsEmptyString(mURL)) 
            {
                writer.WriteAttributeString("url", mURL);
            }
            if (!StringUtils.IsEmptyString(mPassword)) 
            {
                writer.WriteAttributeString("password", mPassword);
            }
            if (!StringUtils.IsEmptyString(mLogin)) 
            {
                writer.WriteAttributeString("login", mLogin);
            }
            if (!StringUtils.IsEmptyString(Comment)) 
            {
                writer.WriteAttributeString("comment", Comment);
            }
            writer.WriteEndElement();
        }
    }
}
