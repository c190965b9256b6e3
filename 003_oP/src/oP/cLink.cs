/*
 * Holds one bookmark under an id: a title, a URL and comments. It writes itself as a "link"
 * element whose text attributes are left out when empty.
 */
using System.Xml;
namespace oP
{
    public class cLink
    {
        public int mID;
        /// <summary>
        /// These empty-string defaults only hold for the parameterless constructor. The other
        /// constructor stores whatever it is given, null included.
        /// </summary>
        public string mTitle = "";
        public string mURL = "";
        public string mComments = "";
        public cLink(int id, string title, string url, string comments)
        {
            mID = id;
            mTitle = title;
            mURL = url;
            mComments = comments;
        }
        public cLink()
        {
        }
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("link");
            writer.WriteAttributeString("id", mID.ToString());

            if (!StringUtils.IsEmptyString(mTitle)) writer.WriteAttributeString("title", mTitle);
            if (!StringUtils.IsEmptyString(mURL)) writer.WriteAttributeString("url", mURL);
            if (!StringUtils.IsEmptyString(mComments)) writer.WriteAttributeString("comments", mComments);
            writer.WriteEndElement();
        }
    }
}
