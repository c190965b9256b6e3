/*
 * Tests the model classes: calendar events and their change notifications, link and password
 * groups with case-insensitive search and HTML export, contact XML output, node encryption, the
 * autostart registry entry and key checks. Message boxes raised by a wrong password are closed by
 * a UI timer so the tests don't block.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using oP;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace oP.Tests
{
	public class ModelTests
	{
		static Event NewEvent(int id, Calendar calendar, string title, DateTime time)
		{
			Event ev = new Event(id, calendar);
			ev.Title = title;
			ev.Time = time;
			return ev;
		}

		[Fact]
		public void CalendarTellsEachChangeWithTheEventId()
		{
			Calendar calendar = new Calendar("Work", null, 1);
			ArrayList changes = new ArrayList();
			calendar.EventChanged += delegate (object sender, EventArgs e)
			{
				EventChangedArgs args = (EventChangedArgs)e;
				changes.Add(args.change + " " + args.event_id);
			};
			calendar.AddEvent(NewEvent(2, calendar, "Meet", new DateTime(2026, 12, 14, 10, 0, 0)));
			calendar.AddEvent(NewEvent(3, calendar, "Lunch", new DateTime(2026, 12, 15, 12, 0, 0)));
			// Edit finds the event by id and replaces it. Id 9 matches nothing, so Edit returns
			// false and, as the expected list at the end shows, raises no event.
			Assert.True(calendar.Edit(NewEvent(2, calendar, "Meeting", new DateTime(2026, 12, 14, 11, 0, 0))));
			Assert.False(calendar.Edit(NewEvent(9, calendar, "Nobody", DateTime.Now)));
			Assert.Equal("Meeting", calendar.GetEvent(2).Title);
			Assert.Single(calendar.EventsOnDate(new DateTime(2026, 12, 14)));

			// Event 2 is first and event 3 last, so both moves fail; the next call swaps them.
			Assert.False(calendar.MoveEventUp(2));
			Assert.False(calendar.MoveEventDown(3));
			Assert.True(calendar.MoveEventDown(2));
			Assert.Equal(3, ((Event)calendar.events[0]).mID);
			calendar.DeleteEvent(2);
			Assert.Null(calendar.GetEvent(2));
			// Only the successful add, edit and delete calls are reported; the failed edit and
			// moves leave no entry.
			Assert.Equal(new object[] { "Add 2", "Add 3", "Edit 2", "Delete 2" }, changes.ToArray());
		}

		[Fact]
		public void EventsAreDueWithinTheLastInterval()
		{
			Calendar calendar = new Calendar("Work", null, 1);
			calendar.AddEvent(NewEvent(2, calendar, "Now", DateTime.Now));
			calendar.AddEvent(NewEvent(3, calendar, "Earlier", DateTime.Now.AddMinutes(-2)));
			calendar.AddEvent(NewEvent(4, calendar, "Later", DateTime.Now.AddMinutes(2)));
			// The interval is in milliseconds, one minute here. Only the event at the current time
			// falls in the last minute: the one two minutes ago is too old and the one two minutes
			// ahead is not yet due.
			Assert.Equal(new[] { "Now" }, calendar.GetEventsToDisplay(60000).ConvertAll(e => e.Title).ToArray());
		}

		[Fact]
		public void LinksAreFoundWithoutRegardToCase()
		{
			cLinks group = new cLinks("Bookmarks", null, 1);
			group.AddLink(2, "Example", "http://site.test", "");
			group.AddLink(3, "Other", "http://other.test", "");
			Assert.Equal("Other", group.GetLink(3).mTitle);
			ArrayList results = new ArrayList();
			group.Find("EXAMPLE", ref results);
			Assert.Same(group.GetLink(2), ((FindResult)Assert.Single(results)).item);
		}

		[Fact]
		public void LinksExportAsHtml()
		{
			cLinks group = new cLinks("Bookmarks", null, 1);
			group.AddLink(2, "<b>A</b>", "http://a.test", "");
			string table = group.ToHtml(false);
			Assert.Contains("<td>Title</td><td>URL</td><td>Comments</td>", table);
			// The title's tags are escaped as entities in the table cell.
			Assert.Contains("<td>&lt;b&gt;A&lt;/b&gt;</td>", table);
			string details = group.ToHtml(true);
			// Passing true gives label and value rows with a 500-pixel value cell, and this
			// group's empty comment gets no Comments row.
			Assert.Contains(">Title</td><td style='width:500px;'>&lt;b&gt;A&lt;/b&gt;</td>", details);
			Assert.DoesNotContain("Comments", details);
		}

		[Fact]
		public void PasswordsAreFoundByTitleUrlAndCommentOnly()
		{
			cPasswords list = new cPasswords("Logins", null, 1);
			cPassword mail = new cPassword(2, "Mail", "mail.test", "secret", "me", "work");
			list.Add(mail);
			list.Add(new cPassword(3, "Bank", "bank.test", "x", "y", ""));
			list.Remove(list.GetPassword(3));
			Assert.Same(mail, Assert.Single(list.Passwords));
			ArrayList results = new ArrayList();
			list.Find("secret", ref results);
			list.Find("me", ref results);
			// "secret" is the password and "me" the login; neither field is searched.
			Assert.Empty(results);
			list.Find("WORK", ref results);
			// "WORK" matches the comment "work", so comments are searched ignoring case.
			Assert.Same(mail, ((FindResult)Assert.Single(results)).item);
		}

		[Fact]
		public void ContactIsWrittenWithItsAttributeNamesAndFirstPhone()
		{
			cContact contact = new cContact(7, null, "Ann", null, null, null, null, "", "222", "333", null, null, null, null, null, null, null);
			// The empty phone before "222" is skipped, so the first non-empty phone is returned; a
			// default contact gives "".
			Assert.Equal("222", contact.GetFirstPhone());
			StringWriter text = new StringWriter();
			contact.Save(new XmlTextWriter(text));
			// Null and empty fields are left out, so only id, name and the two phones are written.
			Assert.Equal("<contact id=\"7\" name=\"Ann\" phone_business_1=\"222\" phone_mobile_1=\"333\" />", text.ToString());
			Assert.Equal("", new cContact().GetFirstPhone());
		}

		/// <summary>
		/// Runs action while a timer closes the message boxes it opens, the newest form first.
		/// </summary>
		static bool ClosingMessageBoxes(Func<bool> action)
		{
			// A Windows Forms timer ticks through the message loop, which a modal message box
			// keeps running, so the box can be closed from inside its own Show call.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				if (Application.OpenForms.Count > 0)
					Application.OpenForms[Application.OpenForms.Count - 1].Close();
			};
			timer.Start();
			try
			{
				return action();
			}
			finally
			{
				// The timer is disposed even if action throws, so it can't close forms in later
				// tests.
				timer.Dispose();
			}
		}

		[Fact]
		public void EveryNodeDecryptsWithItsPasswordOnly()
		{
			cNote note = new cNote("Note", "x", 1);
			note.mText = "plain text";
			Calendar calendar = new Calendar("Work", "x", 2);
			calendar.AddEvent(NewEvent(3, calendar, "Meet", new DateTime(2026, 12, 14, 10, 0, 0)));
			cLinks group = new cLinks("Links", "x", 4);
			group.AddLink(5, "Example", "http://site.test", null);
			cPasswords list = new cPasswords("Logins", "x", 6);
			list.Add(new cPassword(7, "Mail", null, "secret", "me", null));
			foreach (cNode node in new cNode[] { note, calendar, group, list })
			{
				node.mPassword = "right";
				node.Encrypt();
				string encrypted = node.mEncryptedValue;
				int id_counter = 10;
				// A wrong password makes Decrypt show a message box and return false, and the
				// encrypted text stays as it was.
				Assert.False(ClosingMessageBoxes(() => node.Decrypt("wrong", ref id_counter)));
				Assert.Equal(encrypted, node.mEncryptedValue);
				Assert.True(node.Decrypt("right", ref id_counter));
				// A successful Decrypt empties mEncryptedValue and restores the node's content,
				// checked after the loop.
				Assert.Equal("", node.mEncryptedValue);
			}
			Assert.Equal("plain text", note.mText);
			Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), calendar.GetEvent(3).Time);
			Assert.Equal("Example", group.GetLink(5).mTitle);
			Assert.Equal("secret", ((cPassword)Assert.Single(list.Passwords)).mPassword);
		}

		[Fact]
		public void AutoStartIsSetQueriedAndUnset()
		{
			// This writes to the current user's real Run key; the test removes the entry again at
			// its end.
			AutoStarter.SetAutoStart();
			// The path is quoted, so a folder with spaces can't be split into another program.
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
				Assert.Equal("\"" + typeof(AutoStarter).Assembly.Location + "\" -minimized", key.GetValue("OpenPim"));
			Assert.True(AutoStarter.IsAutoStartEnabled);
			AutoStarter.UnSetAutoStart();
			Assert.False(AutoStarter.IsAutoStartEnabled);
		}

		[Fact]
		public void RegistrationRefusesWrongKeys()
		{
			// A five-digit key is refused.
			Assert.False(Reg.Verify("12345"));
			// The check digit after the ten random ones must be (first digit * 7) % 10, here 7.
			Assert.False(Reg.Verify("1000000000" + "0" + new string('0', 19)));
			// After the refused keys, the program still reports itself as unregistered.
			Assert.False(Reg.IsRegistered);
		}
	}
}
