using System.Windows.Forms;

namespace RichTextBoxExtended
{
    /// <summary>
    /// The rich text control that the program's note editor is.
    /// </summary>
    public class RichTextBoxExtended : RichTextBox
    {
    }
}
