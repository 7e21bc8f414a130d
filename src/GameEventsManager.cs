using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static class which allows handling callbacks among the game using strings
/// This is intended to avoid Engineering issues like finding objects in inactive scenes
/// </summary>
public static class GameEventsManager {

    // Table to hold delegates.
    private static Dictionary<string,System.Delegate> EventsTable = new Dictionary<string, System.Delegate>();
	
	// Creates a new delegate (non parameters)
	private static void RegisterDelegate(string eventName){
		EventsTable.Add(eventName,null);
	}
	
	// Adds a callback to eventName
	public static void addListener(string eventName, Callback fToCall){
		//Get out if events name has its inactive id. Only used when needed
		if (eventName == " ") return ;
		
		lock (EventsTable) {
    	// Addd the new Listener if key exists
    	if (EventsTable.ContainsKey(eventName)) {
				// Multicast add: adding the same callback twice makes it run twice.
				EventsTable[eventName] = (Callback)EventsTable[eventName] + fToCall;				
			}else{
				// First time a key is used
				RegisterDelegate(eventName);
				EventsTable[eventName] = (Callback)EventsTable[eventName] + fToCall;		
			}
		}
	}
	
	//Removes a callback from eventName
	//IMPORTANT: Use on OnDisable's
	public static void removeListener(string eventName, Callback fToRemove){
		//Get out if events name has its inactive id. Only used when needed
		if (eventName == " ") return ;
		
		lock (EventsTable) {
    		// Remove the Listener if key exists
        	if (EventsTable.ContainsKey(eventName)) {
            	// After the last listener is removed the key stays with a null delegate.
            	EventsTable[eventName] = (Callback)EventsTable[eventName] - fToRemove;
			}			
		}
	}
	
	// Invokes a no parameter callback.
    public static void InvokeCallback(string eventName){
		// Locks on the name string, not the table, so calls do not share one lock with add and
		// remove.
		lock (eventName) {
			if (EventsTable.ContainsKey(eventName)) {
				Callback thisEvent = (Callback)EventsTable[eventName];
				// A null delegate means no listeners, so nothing runs.
				if (thisEvent != null) thisEvent();
			}
		}
	}

}
