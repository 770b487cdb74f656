using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base class for all the game events.
/// (valid for UnityEvent<GameEventArg> derived classes).
/// </summary>
/// 
public class GameEventArg {
	public GameEventArg() { }
}

/// <summary>
/// Game events are Unity Event class, specific for our needs. In particular, this kind of event:
/// 
/// public class GameUnityEvent<MyCustomEventArgClass> : UnityEvent<MyCustomEventArgClass>{}
/// 
/// has only one parameter: your class derived from GameEventArgs.
/// </summary>
public class GameUnityEvent<GameEventArg> : UnityEvent<GameEventArg> { }

/// <summary>
/// Payload for a character purchase; char_id names the character bought.
/// </summary>
public class PDCharacterPurchaseEvent : GameEventArg
{
	public string char_id;
}

public class PDGameTimeEvent : GameEventArg
{
	public float time;
}

/// <summary>
/// source tells where the coins came from.
/// </summary>
public class PDGameCoinEvent : GameEventArg
{
	public int amount;
	public string source;
}

public class PDGameHeartEvent : GameEventArg
{
	public int count;
}

public class PDGameOverEvent : GameEventArg
{

}

public class PDGameStateChangedEvent : GameEventArg {
	public PDGameState state;
}

/// <summary>
/// eventCall identifies which request this video ad result answers.
/// </summary>
public class PDVideoAdEvent : GameEventArg
{
	public bool success;
	public string eventCall;
}

public class MapUnlockedEvent : GameEventArg
{
	public int id;
}
