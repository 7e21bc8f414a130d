// Stand-in for the Flurry analytics SDK's FlurryAgent: it sends nothing, it logs the session and the events
// and keeps them so that a test can check them.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAgent
{
	static FlurryAgent instance;
	public static FlurryAgent Instance { get { return instance ?? (instance = new FlurryAgent()); } }

	public bool SessionActive { get; private set; }
	public readonly List<string> LoggedEvents = new List<string>();

	public void onStartSession(string apiKey)
	{
		SessionActive = true;
		Debug.Log("Flurry: session started");
	}

	public void onEndSession()
	{
		SessionActive = false;
		Debug.Log("Flurry: session ended");
	}

	public void logEvent(string eventId)
	{
		LoggedEvents.Add(eventId);
		Debug.Log("Flurry: event " + eventId);
	}
}
