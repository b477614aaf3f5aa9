/*
 * Keeps an in-memory, process-wide list of timestamped action records. A record can also be passed
 * to a server-send routine, which builds the record's id, date, action and value fields and writes
 * a debug message. GetLogsCount counts either all records or only those with a given action name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MELogs
{
    /// <summary>
    /// Stores one recorded action and the local time at which it was created.
    /// </summary>
    [Serializable]
    protected class MELog
    {
        public DateTime date;
        public string action = string.Empty;
        public string value = string.Empty;
        public MELog(string a_action, string a_value = "")
        {
            action = a_action;
            value = a_value;
            date = System.DateTime.Now;
        }
    }

    protected static List<MELog> m_logs = new List<MELog>();
    protected static DateTime m_lastServerSync = DateTime.MinValue;

    /// <summary>
    /// Every call adds a record; a_logToServer only controls whether the record is also passed to
    /// SendToServer.
    /// </summary>
    public static void Log(string a_action, string a_value = "", bool a_logToServer = false)
    {
        MELog obj = new MELog(a_action, a_value);
        m_logs.Add(obj);

        if (a_logToServer)
        {
            SendToServer(obj);
        }
    }

    public static void Log(string a_action, int a_value, bool a_logToServer = false)
    {
        Log(a_action, a_value.ToString(), a_logToServer);
    }

    private static void SendToServer(MELog a_log)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        // Ties the record to the current profile's id; the date is sent in the short date format
        // of the current culture.
        values.Add("id", MEProfile.id);
        values.Add("date", a_log.date.ToShortDateString());
        values.Add("action", a_log.action);
        values.Add("value", a_log.value);
        Debug.Log("SendToServer");
    }

    private void GetFromServer()
    {
        Debug.Log("GetFromServer");
        m_lastServerSync = System.DateTime.Now;
    }

    /// <summary>
    /// A null action counts every record. Any other value counts exact, case-sensitive matches, so
    /// an empty string matches records logged without a specific action.
    /// </summary>
    public int GetLogsCount(string a_action = null)
    {
        int count = 0;
        if (a_action == null)
        {
            count = m_logs.Count;
        }
        else
        {
            count = m_logs.FindAll(delegate (MELog log) { return (log.action == a_action); }).Count;
        }
        return count;
    }
}
