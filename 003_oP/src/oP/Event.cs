using System;
using System.Globalization;
using System.Xml;

namespace oP
{
	/// <summary>
	/// One calendar event; Time holds its day and its time of day.
	/// </summary>
	public class Event
	{
		public int mID;
		public Calendar mCalendar;
		public string Title;
		public string Comments;
		public DateTime Time;

		public Event(int id, Calendar calendar)
		{
			mID = id;
			mCalendar = calendar;
		}

		public bool DoesHappenOn(DateTime date)
		{
			return Time.Date == date.Date;
		}

		/// <summary>
		/// Writes one empty "event" element; the time is in an invariant format.
		/// </summary>
		public void Save(XmlTextWriter writer)
		{
			writer.WriteStartElement("event");
			writer.WriteAttributeString("id", mID.ToString());
			writer.WriteAttributeString("title", Title);
			writer.WriteAttributeString("comments", Comments);
			writer.WriteAttributeString("time", Time.ToString("s", CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the current element's attributes and leaves the reader where it is.
		/// </summary>
		public void Read(XmlTextReader reader)
		{
			Title = reader.GetAttribute("title");
			Comments = reader.GetAttribute("comments");
			Time = DateTime.ParseExact(reader.GetAttribute("time"), "s", CultureInfo.InvariantCulture);
		}
	}
}
