using System;
using System.Collections.Generic;

//! Local notifications: kept as scheduled (message, date); a desktop player has none to show
public static class MENotifications
{
	static List<KeyValuePair<DateTime, string>> m_scheduled = new List<KeyValuePair<DateTime, string>>();

	public static void CancelAllLocalNotification()
	{
		m_scheduled.Clear();
	}

	public static void RecordLocaleNotification(string a_message, DateTime a_date)
	{
		m_scheduled.Add(new KeyValuePair<DateTime, string>(a_date, a_message));
	}
}
