/*
 * Keeps one multicast delegate per event name. Adding and removing handlers combines them into or
 * detaches them from that delegate, and dispatch invokes it for evt.name.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏事件分发: 按事件名字注册监听
/// </summary>
public static class GameEventDispatcher
{
	private static Dictionary<string, OnGameEvent> listeners = new Dictionary<string, OnGameEvent>();

	public static void addListener(string eventName, OnGameEvent listener)
	{
		OnGameEvent current;
		listeners.TryGetValue(eventName, out current);
		// With no entry yet, current is null and null + listener is just listener. Adding the same
		// handler twice makes it run twice.
		listeners[eventName] = current + listener;
	}

	public static void removeListener(string eventName, OnGameEvent listener)
	{
		OnGameEvent current;
		if (listeners.TryGetValue(eventName, out current)) {
			listeners[eventName] = current - listener;
		}
	}

	public static void dispatchEvent(object sender, GameEvent evt)
	{
		OnGameEvent current;
		// Removing the last handler leaves a null entry, hence the null check.
		if (listeners.TryGetValue(evt.name, out current) && current != null) {
			current(sender, evt);
		}
	}
}
