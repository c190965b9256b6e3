/*
 * Writes a document by hand with a note, a calendar, an empty links group, a password list and a
 * locked calendar. It then loads the document into MainForm and checks how nodes are shown and
 * searched. After closing, it reloads the file and expects the edited note text to be there and
 * the encrypted calendar to be kept byte for byte.
 */
using System;
using System.IO;
using oP;
using Xunit;

namespace oP.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void DocumentIsShownSearchedAndWrittenBack()
		{
			// The calendar is encrypted in memory first so that its mEncryptedValue can be
			// embedded as the body of the locked calendar element below.
			Calendar secret = new Calendar("Secret", "x", 0);
			Event ev = new Event(1, secret);
			ev.Title = "Hidden";
			secret.AddEvent(ev);
			secret.mPassword = "pw";
			secret.Encrypt();
			string file_name = Path.GetTempFileName();
			// Hand-indented, with an empty links group before the password list.
			File.WriteAllText(file_name, "<oP>\n"
				+ "  <note id=\"1\" name=\"Note\">{\\rtf1\\ansi Hello}</note>\n"
				+ "  <calendar id=\"2\" name=\"Work\">\n"
				+ "    <event id=\"3\" title=\"Meet\" comments=\"\" time=\"2026-12-14T10:00:00\" />\n"
				+ "  </calendar>\n"
				+ "  <links id=\"4\" name=\"Empty\" />\n"
				+ "  <passwords id=\"5\" name=\"Logins\">\n"
				+ "    <password title=\"Mail\" login=\"me\" password=\"pw\" />\n"
				+ "  </passwords>\n"
				+ "  <calendar id=\"6\" name=\"Secret\" password=\"x\">" + secret.mEncryptedValue + "</calendar>\n"
				+ "</oP>\n");

			MainForm form = new MainForm(file_name, file_name, false);
			form.Show();
			// Five top-level nodes in file order; index 4 is the encrypted calendar, which loads
			// locked.
			Assert.Equal(5, form.mNodes.Count);
			Assert.Empty(((cLinks)form.mNodes[2]).links);
			Assert.Single(((cPasswords)form.mNodes[3]).Passwords);
			Assert.True(((cNode)form.mNodes[4]).mIsLocked);

			// Selecting a calendar node shows mList filled with its events. Selecting the note
			// then hides mList and shows mTextBox.
			form.mTree.SelectedNode = form.mTree.Nodes[1];
			Assert.True(form.mList.Visible);
			Assert.Equal("Meet", form.mList.Items[0].Text);
			form.mTree.SelectedNode = form.mTree.Nodes[0];
			Assert.True(form.mTextBox.Visible);
			Assert.False(form.mList.Visible);
			Assert.Equal("Hello", form.mTextBox.Text.Trim());
			form.mTextBox.Text = "Changed";
			form.Search("mail");
			Assert.Equal("Logins", form.mList.Items[0].Text);
			Assert.Equal("Mail", form.mList.Items[0].SubItems[1].Text);
			// Closing the form writes it back; the second MainForm below sees "Changed".
			form.Close();

			form = new MainForm(file_name, file_name, false);
			Assert.Contains("Changed", ((cNote)form.mNodes[0]).mText);
			Assert.Equal("Meet", ((Event)((Calendar)form.mNodes[1]).events[0]).Title);
			Calendar reloaded = (Calendar)form.mNodes[4];
			Assert.Equal(secret.mEncryptedValue, reloaded.mEncryptedValue);
			// The starting id 10 is above every id in the file.
			int id_counter = 10;
			Assert.True(reloaded.Decrypt("pw", ref id_counter));
			Assert.Equal("Hidden", ((Event)reloaded.events[0]).Title);
			form.Dispose();
			File.Delete(file_name);
		}
	}
}
