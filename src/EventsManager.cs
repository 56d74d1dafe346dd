/*
 * Event bus with three independent registries keyed by EventsTypes, string and AchievementType.
 * Each key maps to an EventClass whose event holds its listeners. StartListening creates the entry
 * on first use. StopListening and TriggerEvent do nothing for a key never registered. Keys in one
 * registry never reach listeners of another.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventsManager : Singleton<EventsManager> {
	public delegate void MyDelegate();

	Dictionary<EventsTypes, EventClass> eventsDictionary = new Dictionary<EventsTypes, EventClass>();
	/// <summary>
	/// String keys use the default comparer, so they must match exactly, including case.
	/// </summary>
	Dictionary<string, EventClass> eventsDictionary_String = new Dictionary<string, EventClass>();
	Dictionary<AchievementType, EventClass> eventsDictionary_Achievement = new Dictionary<AchievementType, EventClass>();

	public void StartListening(EventsTypes eventType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary.TryGetValue(eventType, out thisEvent)) {
			// A delegate added twice is stored twice and runs twice per trigger.
			thisEvent.OnEvent += listener;
		} else {
			thisEvent = new EventClass();
			thisEvent.OnEvent += listener;
			eventsDictionary.Add(eventType, thisEvent);
		}
	}

	public void StopListening(EventsTypes eventType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary.TryGetValue(eventType, out thisEvent)) {
			// Removing the last listener leaves an empty EventClass in the dictionary, and
			// triggers then return early.
			thisEvent.OnEvent -= listener;
		}
	}

	public void TriggerEvent(EventsTypes eventType) {
		EventClass thisEvent = null;
		if (eventsDictionary.TryGetValue(eventType, out thisEvent)) {
			// Listeners run synchronously in subscription order, and an exception in one stops the
			// rest.
			thisEvent.InvokeEvent();
		}
	}
	
	public void StartListening(string eventType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary_String.TryGetValue(eventType, out thisEvent)) {
			thisEvent.OnEvent += listener;
		} else {
			thisEvent = new EventClass();
			thisEvent.OnEvent += listener;
			eventsDictionary_String.Add(eventType, thisEvent);
		}
	}

	public void StopListening(string eventType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary_String.TryGetValue(eventType, out thisEvent)) {
			thisEvent.OnEvent -= listener;
		}
	}

	public void TriggerEvent(string eventType) {
		EventClass thisEvent = null;
		if (eventsDictionary_String.TryGetValue(eventType, out thisEvent)) {
			thisEvent.InvokeEvent();
		}
	}

	public void StartListening(AchievementType achievementType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary_Achievement.TryGetValue(achievementType, out thisEvent)) {
			thisEvent.OnEvent += listener;
		} else {
			thisEvent = new EventClass();
			thisEvent.OnEvent += listener;
			eventsDictionary_Achievement.Add(achievementType, thisEvent);
		}
	}

	public void StopListening(AchievementType achievementType, MyDelegate listener) {
		EventClass thisEvent = null;
		if (eventsDictionary_Achievement.TryGetValue(achievementType, out thisEvent)) {
			thisEvent.OnEvent -= listener;
		}
	}
	public void TriggerEvent(AchievementType achievementType) {
		EventClass thisEvent = null;
		if (eventsDictionary_Achievement.TryGetValue(achievementType, out thisEvent)) {
			thisEvent.InvokeEvent();
		}
	}
}
