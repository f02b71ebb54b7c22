// Stands in for Unity's engine (UnityEngine): the phone's local notifications (Unity 4's LocalNotification and
// NotificationServices). There is no phone here: the stand-in keeps what is scheduled, prints a line for each one
// scheduled and cancelled, and delivers nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CalendarUnit
	{
		Day = 16
	}

	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
		// 0: fires once
		public CalendarUnit repeatInterval;

		internal string Describe()
		{
			return fireDate.ToString("yyyy-MM-dd HH:mm") + (repeatInterval == 0 ? " once " : " every " + repeatInterval + " ") + alertBody;
		}
	}

	public static class NotificationServices
	{
		static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

		static void Print(string line) { if (!UnityHost.Quiet) Console.Out.WriteLine("[Notification] " + line); }

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_Scheduled.Add(notification);
			Print("scheduled " + notification.Describe());
		}

		public static void CancelAllLocalNotifications()
		{
			foreach (LocalNotification n in s_Scheduled) Print("cancelled " + n.Describe());
			s_Scheduled.Clear();
		}

		// those already shown: none, as nothing is delivered here
		public static void ClearLocalNotifications() { }
	}
}
