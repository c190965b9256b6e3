/*
 * Keeps one calendar's events in an ordered list and raises EventChanged whenever an event is
 * added, replaced or deleted. Save writes the events as plain XML when no password hash is set.
 * Otherwise it writes a single encrypted string built by Encrypt from the same XML. Decrypt turns
 * that string back into events through Read. Find, EventsOnDate and GetEventsToDisplay only read
 * the list, while MoveEventUp and MoveEventDown reorder it without raising EventChanged.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using System.IO;

namespace oP
{	
	/// <summary>
	/// Summary description for Calendar.
	/// </summary>
	public class Calendar : cNode
	{		
		/// <summary>
		/// Sent with an EventChangedArgs that names the change kind and the event id, with this
		/// calendar as sender.
		/// </summary>
		public event System.EventHandler EventChanged;

		#region Variables

        /// <summary>
        /// List order is the order in which events are saved, searched and returned.
        /// </summary>
        public ArrayList events = new ArrayList ();

		#endregion Variables

		#region Methods
				
		public Calendar(string name, string password, int id)
		{
			mName = name;
			mID = id;
			mPasswordHash = password;
		}

		/// <summary>
		/// Appends without checking for an existing event with the same id, so GetEvent would then
		/// return only the first one.
		/// </summary>
		public void AddEvent(Event ev) 
		{
			events.Add (ev);
			
			if (EventChanged != null) 
			{
				EventChanged (this, new EventChangedArgs(EventChange.Add, ev.mID));
			}
		}
		public Event GetEvent(int id)
		{
			foreach (Event e in events) 
			{
				if (e.mID == id)				
				{
					return e;
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces the stored object at its index so its position is kept; returns false and
		/// raises nothing when no event has ev's id.
		/// </summary>
		public bool Edit (Event ev)
		{			
			for (int i=0; i<events.Count; i++)
			{
				Event events_event = (Event)events[i];
				if (events_event.mID==ev.mID)
				{
					events[i] = ev;
					if (EventChanged != null)
						EventChanged (this, new EventChangedArgs(EventChange.Edit, ev.mID));					
					return true;
				}
			}
				
			return false;
		}
		/// <summary>
		/// Does nothing when the id is not found.
		/// </summary>
		public void DeleteEvent(int id)
		{			
			Event e = GetEvent(id);			
			if (e!=null) 
			{
				events.Remove(e);				
				if (EventChanged != null)
					EventChanged (this, new EventChangedArgs(EventChange.Delete, e.mID));
			}
				

		}
				
		

		/// <summary>
		/// With a password hash set, the attribute is written and the events are stored only as the
		/// encrypted text, not as child elements.
		/// </summary>
		public override void Save(XmlTextWriter writer)
		{
			writer.WriteStartElement("calendar");
			writer.WriteAttributeString("id", mID.ToString());
			writer.WriteAttributeString("name", mName);
			if (StringUtils.IsEmptyString(mPasswordHash)) 
			{				
				foreach (Event e in events)
				{
					e.Save(writer);
				}
			} 
			else
			{
				writer.WriteAttributeString("password", mPasswordHash);
				// When unlocked, the encrypted text is rebuilt from the current events first; when
				// locked, the text held since loading is written unchanged.
				if (!mIsLocked)
				{
					Encrypt();
				}
				writer.WriteString(mEncryptedValue);
			}
			writer.WriteEndElement();
		}

		public override void Encrypt()
		{
			// Returns without updating mEncryptedValue, so a following Save writes whatever value
			// it held before.
			if (StringUtils.IsEmptyString(mPassword)) 
			{
				MessageBox.Show("No password to save Contacts");
				return;
			}			
			StringWriter stringWriter   = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter (stringWriter);
			// Wraps the events in one root element so the decrypted text parses as a single XML
			// document.
			writer.WriteStartElement("e");
			foreach (Event e in events)
			{
				e.Save(writer);
			}
			writer.WriteEndElement();
			mEncryptedValue = MyEnc.Encrypt(stringWriter.ToString(), mPassword);
		}
		public override bool Decrypt(string password, ref int id_counter)
		{
			try 
			{
				StringReader stringReader   = new StringReader(MyEnc.Decrypt(mEncryptedValue, password));
				XmlTextReader reader = new XmlTextReader(stringReader);
				// Moves onto the root element, so the first Read call inside Read lands on the
				// first event.
				reader.Read();
				Read(reader, ref id_counter);
				// Cleared only after parsing succeeds; on any exception the encrypted text is kept
				// and false is returned.
				mEncryptedValue = "";
				mPassword = password;
				return true;
			} 
			catch (Exception ex) 
			{
				MessageBox.Show("Error decrypting data:\n" + ex.Message, "openPim", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		public void Read(XmlTextReader reader, ref int id_counter)
		{
			this.events.Clear();
			// Stops at the first node not named event, such as the closing root tag.
			while (reader.Read() && reader.Name=="event")
			{
				Event e = new Event (GetID (reader, ref id_counter), this);
				e.Read (reader);
				events.Add (e);
			}
		}

		public override void Find(string search_string, ref ArrayList results)
		{
			// A match on the calendar name adds a result whose item is null; both sides are
			// upper-cased for a case-insensitive search.
			if (mName.ToUpper().IndexOf(search_string.ToUpper())!=-1) 
			{
				FindResult res = new FindResult();
				res.node = this;
				res.item = null;
				results.Add (res);
			}
			StringBuilder sb = new StringBuilder();
			sb.Capacity = 200;
			foreach (Event e in events)
			{
				sb.Length = 0;
				// Title and comments are joined by a space, so one search can match text spanning
				// both.
				sb.AppendFormat("{0} {1}", e.Title, e.Comments);
				if (sb.ToString().ToUpper().IndexOf(search_string.ToUpper())!=-1)
				{
					FindResult res = new FindResult();
					res.node = this;
					res.item = e;
					results.Add (res);
				}
			}
		}

		public ArrayList EventsOnDate(DateTime date_arg)
		{
			ArrayList results = new ArrayList();
			foreach (Event e in events)
			{
				if (e.DoesHappenOn(date_arg))
				{
					results.Add (e);
				}
			}
			return results;
		}

		public bool MoveEventUp (int id)
		{
			foreach (Event ev in events) 
			{
				if (ev.mID==id) 
				{
					int ind = events.IndexOf(ev);
					if (ind==0) 
						return false;

					// Returns straight after changing the list, so the foreach never continues
					// over the modified collection. Example: index 2 is removed and reinserted at
					// 1.
					events.Remove(ev);
					events.Insert(ind-1, ev);					
					return true;
				}
			}

			return false;
		}
		public bool MoveEventDown (int id)
		{
			foreach (Event ev in events) 
			{
				if (ev.mID==id) 
				{
					int ind = events.IndexOf(ev);
					if (ind==events.Count-1) 
						return false;

					events.Remove(ev);
					events.Insert(ind+1, ev);					
					return true;
				}
			}
			return false;
		}

		public override string GetNodeType()
		{
			return "calendar";
		}

		public System.Collections.Generic.List<Event> GetEventsToDisplay(int interval) 
		{
			System.Collections.Generic.List<Event> results = new System.Collections.Generic.List<Event>();
			foreach (Event ev in this.events)
			{
				if (ev.DoesHappenOn(DateTime.Now.Date))
				{
					DateTime event_time = DateTime.Now.Date;
					event_time = event_time.AddHours (ev.Time.Hour);
					event_time = event_time.AddMinutes (ev.Time.Minute);
					// Keeps events whose hour and minute fall within the last interval
					// milliseconds. Example: interval 60000, event 09:30, now 09:30:40 gives
					// 09:29:40 <= 09:30, so it is kept; at 09:31:10 it is dropped.
					if (DateTime.Now >= event_time)
					{
						if (DateTime.Now.AddMilliseconds(-interval) <= event_time) 
						{
							results.Add(ev);
						}
					}
				}
			}

			return results;
		}


		#endregion Methods
	}
}
