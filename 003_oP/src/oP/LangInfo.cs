/*
 * Plain value holding a language's file name plus its English and native names.
 */
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace oP
{
    struct LangInfo
    {
        public string file_name;
        public string lang_name_english;
        public string lang_name_national;
    }
}
