using System.Windows.Forms;

namespace oP
{
	public class BaseControl : UserControl
	{
		/// <summary>
		/// Puts the selection format back to the box's own font and colour, left aligned, no
		/// bullet.
		/// </summary>
		public static void ResetRichTextBoxExtendedFormat(OpTextBox box)
		{
			box.SelectionFont = box.Font;
			box.SelectionColor = box.ForeColor;
			box.SelectionAlignment = HorizontalAlignment.Left;
			box.SelectionBullet = false;
		}
	}
}
