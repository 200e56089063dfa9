// Stand-in for the GameAnalytics SDK's GA: events are recorded in a list, nothing is sent.
using System.Collections.Generic;

public static class GA
{
	// every event asked for, as "Design:name" or "Quality:name:message"
	public static readonly List<string> Events = new List<string>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Events.Add("Design:" + eventName);
			}
		}

		public static class Quality
		{
			public static void NewEvent(string eventName, string message)
			{
				Events.Add("Quality:" + eventName + ":" + message);
			}
		}
	}
}
