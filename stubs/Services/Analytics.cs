// Stand-in for the analytics service: a design event is printed, nothing is sent.
using System;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Console.WriteLine("GA event: " + eventName);
			}
		}
	}
}
