// Stand-in for the local-notification plug-in (ELANNotification, EnumTimeType): the device keeps
// the scheduled notifications by ID and prints what it schedules and cancels.
using System;
using System.Collections.Generic;

public enum EnumTimeType
{
	Seconds,
	Days
}

public class ELANNotification
{
	// Host side: what the device has scheduled, by ID.
	public static Dictionary<int, ELANNotification> scheduled = new Dictionary<int, ELANNotification>();

	public int ID;
	public string title;
	public string message;
	public int delay;
	public EnumTimeType delayTypeTime;
	public int repetition;
	public EnumTimeType repetitionTypeTime;
	public bool useSound;
	public bool useVibration;

	// A send replaces a scheduled notification with the same ID.
	public void send()
	{
		scheduled[ID] = this;
		Console.WriteLine("Notification scheduled: " + ID + " " + title + " in " + delay + " " + delayTypeTime.ToString().ToLowerInvariant());
	}

	public void cancel()
	{
		scheduled.Remove(ID);
		Console.WriteLine("Notification cancelled: " + ID);
	}
}
