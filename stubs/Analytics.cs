// Stand-in for the Google Analytics plug-in: prints each event and exception hit and keeps them in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public List<string> hits = new List<string>();

	public void LogEvent(string category, string action, string label, long value)
	{
		Hit("event " + category + " | " + action + " | " + label + " | " + value);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Hit("event " + builder.category + " | " + builder.action);
	}

	/// <summary>
	/// Only the description's first line is kept here, while the plug-in sends the description
	/// whole.
	/// </summary>
	public void LogException(string description, bool isFatal)
	{
		Hit("exception " + (isFatal ? "fatal" : "non-fatal") + " | " + description.Split('\n')[0]);
	}

	private void Hit(string hit)
	{
		hits.Add(hit);
		Console.WriteLine("[analytics] " + hit);
	}
}

public class EventHitBuilder
{
	internal string category;
	internal string action;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }

	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}
