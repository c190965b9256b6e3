/*
 * Tests two list and text controls inside a shown form: hit-testing rows in a details list, and a
 * pane switcher that shows one control at a time.
 */
using System.Drawing;
using System.Windows.Forms;
using nsBgListView;
using oP;
using Xunit;

namespace oP.Tests
{
	public class ControlTests
	{
		[Fact]
		public void CurrentItemIsTheRowUnderThePoint()
		{
			using (Form form = new Form())
			{
				BgListView list = new BgListView();
				list.View = View.Details;
				list.Dock = DockStyle.Fill;
				list.Columns.Add("Title", 100);
				list.Items.Add("first");
				list.Items.Add("second");
				form.Controls.Add(list);
				// Showing the form creates the handles, so Items[1].Bounds gives real row
				// coordinates.
				form.Show();
				int item = -1, subitem = -1;
				Rectangle row = list.Items[1].Bounds;
				// The point is 5 pixels into the second row at half its height, so it hits item 1
				// in the first column, subitem 0.
				Assert.True(list.GetCurrentLvItem(new Point(row.X + 5, row.Y + row.Height / 2), ref item, ref subitem));
				Assert.Equal(1, item);
				Assert.Equal(0, subitem);
				item = -1;
				// 50 pixels below the last row hits nothing, so the call returns false and item
				// keeps -1.
				Assert.False(list.GetCurrentLvItem(new Point(5, row.Bottom + 50), ref item, ref subitem));
				Assert.Equal(-1, item);
			}
		}

		[Fact]
		public void ShowerShowsOnePaneWithItsFormatReset()
		{
			using (Form form = new Form())
			{
				OpTextBox box = new OpTextBox();
				BgListView list = new BgListView();
				form.Controls.Add(box);
				form.Controls.Add(list);
				form.Show();
				cShower shower = new cShower();
				shower.Add(box);
				shower.Add(list);
				shower.Show(list);
				Assert.False(box.Visible);
				box.SelectionColor = Color.Red;
				box.SelectionAlignment = HorizontalAlignment.Center;
				// The red, centred formatting set while the box was hidden must be gone after
				// Show: colour back to ForeColor and alignment back to Left.
				shower.Show(box);
				Assert.True(box.Visible);
				Assert.False(list.Visible);
				Assert.Equal(box.ForeColor.ToArgb(), box.SelectionColor.ToArgb());
				Assert.Equal(HorizontalAlignment.Left, box.SelectionAlignment);
			}
		}
	}
}
