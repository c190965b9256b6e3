namespace oP
{
	/// <summary>
	/// The program's note editor.
	/// </summary>
	public class OpTextBox : RichTextBoxExtended.RichTextBoxExtended
	{
	}
}
