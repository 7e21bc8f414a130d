/*
 * Provides a string-keyed event bus for one or two callback arguments. Each closed generic type
 * has its own static EventsTable, so a listener added through GameEventsManager<int> is never
 * called by an invoke through GameEventsManager<string>. addListener registers a null entry for an
 * unseen name, then combines the delegate into it. removeListener subtracts the delegate.
 * InvokeCallback calls the combined delegate when one is present.
 */
using System;
using System.Collections.Generic;

public static class GameEventsManager <T> {


    public static void addListener(string eventName, Callback<T> fToCall){
        // Only a single-space name is ignored; an empty string or any other name is stored
        // normally.
        if(eventName == " ") return;
        lock (EventsTable){
            if(!EventsTable.ContainsKey(eventName)){
                RegisterDelegate(eventName);
            }
            // Delegate + on a null entry yields just fToCall, so the first listener needs no
            // special case. Adding the same callback twice makes it run twice per invoke.
            EventsTable[eventName] = (Callback<T>)EventsTable[eventName]+fToCall;
        }
        
    }

    public static void removeListener(string eventName, Callback<T> fToRemove){
        if(eventName == " ") return;
        lock (EventsTable){
            if(EventsTable.ContainsKey(eventName)){
                // Subtraction removes the last matching occurrence. When no listeners remain, the
                // entry becomes null but the key stays.
                EventsTable[eventName] = (Callback<T>)EventsTable[eventName]-fToRemove;
            }
        }
        
    }

    public static void InvokeCallback(string eventName, T arg1){
        lock (eventName){
            if(EventsTable.ContainsKey(eventName)){
                Callback<T> tempCallback = (Callback<T>)EventsTable[eventName];
                // Skips the null left by registration or by removing every listener.
                if(tempCallback != null){
                    tempCallback.Invoke(arg1);
                }
            }
        }
    }

    /// <summary>
    /// This static field exists once per type argument T.
    /// </summary>
    static Dictionary<string, Delegate> EventsTable = new Dictionary<string, Delegate>();
    static void RegisterDelegate(string eventName){
        EventsTable.Add(eventName, null);//Register event type with no delegate
    }
}

/// <summary>
/// Uses the same scheme with two arguments. Its table is separate from the one-argument class, even
/// for equal event names.
/// </summary>
public static class GameEventsManager <T,U> {


    public static void addListener(string eventName, Callback<T,U> fToCall){
        if(eventName == " ") return;
        lock (EventsTable){
            if(!EventsTable.ContainsKey(eventName)){
                RegisterDelegate(eventName);
            }
            EventsTable[eventName] = (Callback<T,U>)EventsTable[eventName]+fToCall;
        }
        
    }

    public static void removeListener(string eventName, Callback<T,U> fToRemove){
        if(eventName == " ") return;
        lock (EventsTable){
            if(EventsTable.ContainsKey(eventName)){
                EventsTable[eventName] = (Callback<T,U>)EventsTable[eventName]-fToRemove;
            }
        }
        
    }

    public static void InvokeCallback(string eventName, T arg1, U arg2){
        lock (eventName){
            if(EventsTable.ContainsKey(eventName)){
                Callback<T,U> tempCallback = (Callback<T,U>)EventsTable[eventName];
                if(tempCallback != null){
                    tempCallback.Invoke(arg1,arg2);
                }
            }
        }
    }

    static Dictionary<string, Delegate> EventsTable = new Dictionary<string, Delegate>();
    static void RegisterDelegate(string eventName){
        EventsTable.Add(eventName, null);//Register event type with no delegate
    }
}
