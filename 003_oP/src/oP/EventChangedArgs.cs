/*
 * Carries the kind of change and the event id passed to Calendar.EventChanged.
 */
using System;
using System.Windows.Forms;


namespace oP
{
	public enum EventChange
	{
		Edit,
		Delete,
		Add
	}
	public class EventChangedArgs : System.EventArgs
	{
		public EventChange change;
		public int event_id;
		
		public EventChangedArgs(EventChange ch, int id)
		{
			change=ch;
			event_id=id;
		}
	}
}
