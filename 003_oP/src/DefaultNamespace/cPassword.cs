/*
 * A plain record for one stored login, which writes itself as a password element whose fields are
 * all attributes.
 */
using System.Xml;
using oP;

namespace DefaultNamespace
{
    public class cPassword
    {
        public int    mID;
        public string mTitle;
        public string mURL;
        public string mPassword;
        public string mLogin;
        public string Comment;

        public cPassword(int id, string title, string url, string password, string login, string comment)
        {
            mID       = id;
            mTitle    = title;
            mURL      = url;
            mPassword = password;
            mLogin    = login;
            Comment   = comment;
        }

        /// <summary>
        /// Leaves every field null and mID at zero.
        /// </summary>
        public cPassword()
        {
        }

        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("password");
            // Empty fields are left out, so the XmlReader.GetAttribute calls in cPasswords.Read
            // return null for them when the entry is loaded again.
            if (!StringUtils.IsEmptyString(mTitle))
                writer.WriteAttributeString("title", mTitle);
            if (!StringUtils.IsEmptyString(mURL))
                writer.WriteAttributeString("url", mURL);
            if (!StringUtils.IsEmptyString(mPassword))
                writer.WriteAttributeString("password", mPassword);
            if (!StringUtils.IsEmptyString(mLogin))
                writer.WriteAttributeString("login", mLogin);
            if (!StringUtils.IsEmptyString(Comment))
                writer.WriteAttributeString("comment", Comment);
            writer.WriteEndElement();
        }
    }
}
