using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using nsBgListView;

namespace oP
{
	/// <summary>
	/// The main window: the document's nodes in a tree, and the selected node's pane beside it.
	/// </summary>
	public class MainForm : Form
	{
		public ArrayList mNodes = new ArrayList();
		public TreeView mTree = new TreeView();
		public OpTextBox mTextBox = new OpTextBox();
		public BgListView mList = new BgListView();
		TextBox mSearchBox = new TextBox();
		cShower mShower = new cShower();
		Timer mTimer = new Timer();
		string mFileName;
		int mIdCounter;
		cNote mShownNote;

		/// <summary>
		/// Reads open_name; closing writes the document to file_name.
		/// </summary>
		public MainForm(string open_name, string file_name, bool minimized)
		{
			mFileName = file_name;
			Text = "oP - " + file_name;
			Size = new Size(800, 500);
			if (minimized)
				WindowState = FormWindowState.Minimized;

			mSearchBox.Dock = DockStyle.Top;
			mSearchBox.KeyDown += new KeyEventHandler(SearchBoxKeyDown);
			mTree.Dock = DockStyle.Left;
			mTree.Width = 200;
			mTree.HideSelection = false;
			mTree.AfterSelect += new TreeViewEventHandler(TreeAfterSelect);
			mTextBox.Dock = DockStyle.Fill;
			mList.Dock = DockStyle.Fill;
			mList.View = View.Details;
			mList.FullRowSelect = true;
			mList.DoubleClick += new EventHandler(ListDoubleClick);
			Controls.Add(mTextBox);
			Controls.Add(mList);
			Controls.Add(mTree);
			Controls.Add(mSearchBox);
			mShower.Add(mTextBox);
			mShower.Add(mList);
			mShower.Show(null);

			ReadDocument(open_name);
			foreach (cNode node in mNodes)
				mTree.Nodes.Add(node.mName).Tag = node;

			mTimer.Interval = 60000;
			mTimer.Tick += new EventHandler(TimerTick);
			mTimer.Start();
		}

		/// <summary>
		/// One node per element under the root, with one id counter for the whole document; a
		/// protected node keeps its text encrypted and stays locked.
		/// </summary>
		void ReadDocument(string file_name)
		{
			XmlTextReader reader = new XmlTextReader(file_name);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				string name = reader.GetAttribute("name");
				string password = reader.GetAttribute("password");
				int id = cNode.GetID(reader, ref mIdCounter);
				cNode node;
				switch (reader.Name)
				{
					case "note": node = new cNote(name, password, id); break;
					case "calendar": node = new Calendar(name, password, id); break;
					case "links": node = new cLinks(name, password, id); break;
					case "passwords": node = new cPasswords(name, password, id); break;
					default: continue;
				}
				mNodes.Add(node);
				if (!StringUtils.IsEmptyString(password))
				{
					node.mEncryptedValue = reader.ReadString();
					node.mIsLocked = true;
				}
				else if (node is cNote)
					((cNote)node).mText = reader.ReadString();
				// An empty element has no items, and reading it would take the next node's.
				else if (reader.IsEmptyElement)
					continue;
				else if (node is Calendar)
					((Calendar)node).Read(reader, ref mIdCounter);
				else if (node is cLinks)
					((cLinks)node).Read(reader, ref mIdCounter);
				else
					((cPasswords)node).Read(reader, ref mIdCounter);
			}
			reader.Close();
		}

		/// <summary>
		/// Writes a root element and each node's Save, in the order they were read.
		/// </summary>
		void SaveDocument()
		{
			StoreText();
			XmlTextWriter writer = new XmlTextWriter(mFileName, Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			writer.WriteStartDocument();
			writer.WriteStartElement("oP");
			foreach (cNode node in mNodes)
				node.Save(writer);
			writer.WriteEndElement();
			writer.Close();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Under Mono the box takes a selection format only once its window exists.
			IntPtr text_box_handle = mTextBox.Handle;
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			SaveDocument();
			base.OnFormClosing(e);
		}

		/// <summary>
		/// Puts what was typed back into the shown note.
		/// </summary>
		void StoreText()
		{
			if (mShownNote != null)
				mShownNote.mText = mTextBox.Rtf;
		}

		void TreeAfterSelect(object sender, TreeViewEventArgs e)
		{
			StoreText();
			mShownNote = null;
			cNode node = (cNode)e.Node.Tag;
			if (node.mIsLocked)
			{
				string password = AskPassword(node.mName);
				// A wrong password: Decrypt has shown its message and the node stays locked.
				if (password == null || !node.Decrypt(password, ref mIdCounter))
				{
					mShower.Show(null);
					return;
				}
				node.mIsLocked = false;
			}
			if (node is cNote)
			{
				mShownNote = (cNote)node;
				mTextBox.Rtf = mShownNote.mText;
				mShower.Show(mTextBox);
				return;
			}
			if (node is Calendar)
			{
				ShowColumns("Title", "Time", "Comments");
				foreach (Event ev in ((Calendar)node).events)
					AddRow(ev, ev.Title, ev.Time.ToString(), ev.Comments);
			}
			else if (node is cLinks)
			{
				ShowColumns("Title", "URL", "Comments");
				foreach (cLink link in ((cLinks)node).links)
					AddRow(link, link.mTitle, link.mURL, link.mComments);
			}
			else
			{
				ShowColumns("Title", "URL", "Login", "Password", "Comment");
				foreach (cPassword pass in ((cPasswords)node).Passwords)
					AddRow(pass, pass.mTitle, pass.mURL, pass.mLogin, pass.mPassword, pass.Comment);
			}
			mShower.Show(mList);
		}

		void ShowColumns(params string[] titles)
		{
			mList.Clear();
			foreach (string title in titles)
				mList.Columns.Add(title, 150);
		}

		void AddRow(object tag, params string[] texts)
		{
			ListViewItem item = new ListViewItem(texts);
			item.Tag = tag;
			mList.Items.Add(item);
		}

		void SearchBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				Search(mSearchBox.Text);
		}

		/// <summary>
		/// Lists every node's FindResults: the node's name, and the item's title when there is one.
		/// </summary>
		public void Search(string search_string)
		{
			StoreText();
			mShownNote = null;
			ArrayList results = new ArrayList();
			foreach (cNode node in mNodes)
				node.Find(search_string, ref results);
			ShowColumns("Node", "Item");
			foreach (FindResult result in results)
			{
				string title = "";
				if (result.item is Event)
					title = ((Event)result.item).Title;
				else if (result.item is cLink)
					title = ((cLink)result.item).mTitle;
				else if (result.item is cPassword)
					title = ((cPassword)result.item).mTitle;
				AddRow(result, ((cNode)result.node).mName, title);
			}
			mTree.SelectedNode = null;
			mShower.Show(mList);
		}

		/// <summary>
		/// A double-clicked search result shows its node.
		/// </summary>
		void ListDoubleClick(object sender, EventArgs e)
		{
			FindResult result = mList.SelectedItems.Count == 0 ? null : mList.SelectedItems[0].Tag as FindResult;
			if (result == null)
				return;
			foreach (TreeNode tree_node in mTree.Nodes)
			{
				if (tree_node.Tag == result.node)
					mTree.SelectedNode = tree_node;
			}
		}

		/// <summary>
		/// Once a minute, the titles of the events that the unlocked calendars find due.
		/// </summary>
		void TimerTick(object sender, EventArgs e)
		{
			StringBuilder titles = new StringBuilder();
			foreach (cNode node in mNodes)
			{
				Calendar calendar = node as Calendar;
				if (calendar == null || calendar.mIsLocked)
					continue;
				foreach (Event ev in calendar.GetEventsToDisplay(mTimer.Interval))
					titles.AppendLine(ev.Title);
			}
			if (titles.Length > 0)
				MessageBox.Show(titles.ToString(), "oP");
		}

		/// <summary>
		/// A small masked prompt; null when it is closed without OK.
		/// </summary>
		string AskPassword(string node_name)
		{
			Form prompt = new Form();
			prompt.Text = node_name;
			prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
			prompt.StartPosition = FormStartPosition.CenterParent;
			prompt.ClientSize = new Size(260, 66);
			TextBox box = new TextBox();
			box.UseSystemPasswordChar = true;
			box.SetBounds(10, 10, 240, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(175, 36, 75, 24);
			prompt.Controls.Add(box);
			prompt.Controls.Add(ok);
			prompt.AcceptButton = ok;
			if (prompt.ShowDialog(this) != DialogResult.OK)
				return null;
			return box.Text;
		}
	}
}
