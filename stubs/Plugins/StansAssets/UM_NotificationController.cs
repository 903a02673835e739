// Stands in for Stan's Assets Ultimate Mobile's local notifications: a scheduled notification is kept
// with its id until it is cancelled (no device shows it).
using System.Collections.Generic;
using UnityEngine;

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	int lastId;
	readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		scheduled[++lastId] = title + "\n" + message + "\n" + seconds;
		return lastId;
	}

	public void CancelLocalNotification(int id)
	{
		scheduled.Remove(id);
	}
}
