/*
 * Keeps a list of registered controls and switches among them: Show displays the given control and
 * hides every other registered one.
 */
using System.Collections;
using System.Windows.Forms;
using SandBar;
using BgListView;
using RichTextBoxExtended;


namespace DefaultNamespace
{
	public class cShower
	{
	
		public void Add(Control control)
		{
			mControls.Add(control);
		}
		public void Show(Control control_to_show)
		{
			// The format reset runs even when the control was never added.
			if (control_to_show is RichTextBoxExtended.RichTextBoxExtended) {
				MainForm.ResetRichTextBoxExtendedFormat((RichTextBoxExtended.RichTextBoxExtended)control_to_show);
			}
			foreach (Control control in mControls) {
				// Reference comparison, so an unregistered control leaves every registered one
				// hidden.
				if (control == control_to_show) {
					control.Show();
				} else {
					control.Hide();
				}
			}
	
		}
		private ArrayList mControls = new ArrayList();
	}
}
