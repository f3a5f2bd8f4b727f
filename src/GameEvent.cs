/*
 * Defines game event values on TypeSafeEnum that convert implicitly from strings.
 */
using UnityEngine;

public class GameEvent : TypeSafeEnum
{
	public static implicit operator GameEvent(string value)
	{
		// The as cast gives null when the result is no GameEvent.
		return ImplicitOperator(value) as GameEvent;
	}
	
	public static readonly GameEvent OnGameEventExample1 = new GameEvent();
}
