/*
 * Keeps a list of added controls and shows only the requested one, hiding the rest. An OpTextBox
 * has its formatting reset first, and a control that was never added leaves every listed control
 * hidden.
 */
using System.Collections;
using System.Windows.Forms;
namespace oP
{
    public class cShower
    {
        public void Add(Control control)
        {
            mControls.Add(control);
        }
        public void Show(Control control_to_show)
        {
            if (control_to_show is OpTextBox)
                BaseControl.ResetRichTextBoxExtendedFormat((OpTextBox)control_to_show);
            foreach (Control c in mControls)
            {
                if (c == control_to_show)
                    c.Show();
                else

                    c.Hide();
            }
        }
        ArrayList mControls = new ArrayList();
    }
}
