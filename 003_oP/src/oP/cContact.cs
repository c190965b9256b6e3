/*
 * Holds one address-book contact as public fields and writes it out as a single "contact" XML
 * element. The id is always written. Each text field becomes an attribute only when
 * StringUtils.IsEmptyString does not report it as empty, so blank fields leave nothing in the
 * file. GetFirstPhone picks one number to show by trying home, business and mobile in turn.
 */
using System.Windows.Forms;
using System.Xml;
namespace oP
{
    public class cContact
    {
        public int mID;
        public string mTitle;
        public string mName;
        public string mMidname;
        public string mSurname;
        public string mNick;
        public string mOrganization;
        public string mPhoneHome;
        public string mPhoneBusiness;
        public string mPhoneMobile;
        public string mFax;
        public string mEmail;
        public string mComments;
        public string mBirthday;
        public string mHomepage;
        public string mIcq;
        public string mAddress;

        /// <summary>
        /// Leaves every field at its default, null for the strings and 0 for the id, for callers
        /// that fill the fields one by one.
        /// </summary>
        public cContact()
        {
        }
        /// <summary>
        /// Takes seventeen values in the same order as the fields are declared. All but the id are
        /// strings, so swapped arguments still compile and quietly land in the wrong fields.
        /// </summary>
        public cContact(int id,string title,string name,string midname, string surname, string nick,
            string organization, string phone_home, string phone_business, string phone_mobile,
            string fax, string email, string comments, string birthday, string homepage,
            string icq, string address)
        {
            mID = id;
            mTitle = title;
            mName=name;
            mMidname=midname;
            mSurname = surname;
            mNick = nick;
            mOrganization = organization;
            mPhoneHome = phone_home;
            mPhoneBusiness = phone_business;
            mPhoneMobile = phone_mobile;
            mFax=fax;
            mEmail = email;
            mComments = comments;
            mBirthday = birthday;
            mHomepage = homepage;
            mIcq = icq;
            mAddress = address;

        }
        /// <summary>
        /// Writes both the start and end tags itself, so the caller only supplies a writer
        /// positioned inside the parent element. The three phone fields are stored under the names
        /// phone_home_1, phone_business_1 and phone_mobile_1. Whatever reads the file back must use
        /// those names, not the field names.
        /// </summary>
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("contact");
            writer.WriteAttributeString("id", mID.ToString());

            if (!StringUtils.IsEmptyString(mTitle)) writer.WriteAttributeString("title", mTitle);
            if (!StringUtils.IsEmptyString(mName)) writer.WriteAttributeString("name", mName);
            if (!StringUtils.IsEmptyString(mMidname)) writer.WriteAttributeString("midname", mMidname);
            if (!StringUtils.IsEmptyString(mSurname)) writer.WriteAttributeString("surname", mSurname);
            if (!StringUtils.IsEmptyString(mNick)) writer.WriteAttributeString("nick", mNick);
            if (!StringUtils.IsEmptyString(mOrganization)) writer.WriteAttributeString("organization", mOrganization);
            if (!StringUtils.IsEmptyString(mPhoneHome)) writer.WriteAttributeString("phone_home_1", mPhoneHome);
            if (!StringUtils.IsEmptyString(mPhoneBusiness)) writer.WriteAttributeString("phone_business_1", mPhoneBusiness);
            if (!StringUtils.IsEmptyString(mPhoneMobile)) writer.WriteAttributeString("phone_mobile_1", mPhoneMobile);
            if (!StringUtils.IsEmptyString(mFax)) writer.WriteAttributeString("fax", mFax);
            if (!StringUtils.IsEmptyString(mEmail)) writer.WriteAttributeString("email", mEmail);
            if (!StringUtils.IsEmptyString(mComments)) writer.WriteAttributeString("comments", mComments);
            if (!StringUtils.IsEmptyString(mBirthday)) writer.WriteAttributeString("birthday", mBirthday);
            if (!StringUtils.IsEmptyString(mHomepage)) writer.WriteAttributeString("homepage", mHomepage);
            if (!StringUtils.IsEmptyString(mIcq)) writer.WriteAttributeString("icq", mIcq);
            if (!StringUtils.IsEmptyString(mAddress)) writer.WriteAttributeString("address", mAddress);
            writer.WriteEndElement();

        }

        /// <summary>
        /// Returns an empty string rather than null when no phone is set. For example, with home
        /// empty and business "123", mobile is never looked at and "123" comes back.
        /// </summary>
        public string GetFirstPhone()
        {
            if (!StringUtils.IsEmptyString(mPhoneHome))
                return mPhoneHome;
            if (!StringUtils.IsEmptyString(mPhoneBusiness))
                return mPhoneBusiness;
            if (!StringUtils.IsEmptyString(mPhoneMobile))
                return mPhoneMobile;
            return "";
        }
    }
}
