/*
 * Routes named events through a dictionary that maps each name to a GameUnityEvent, reached
 * through a scene instance found on first use. Listeners register by name and TriggerEvent invokes
 * all of them with one argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {

    private Dictionary<string, GameUnityEvent<GameEventArg>> eventDictionary;

    private static EventManager eventManager;

    public EventManager()
    {
    }

    public static EventManager instance
    {
        get
        {
            // The first access searches the scene and runs Init. If no EventManager exists, it
            // logs an error and returns null, so the static methods then fail on eventDictionary.
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                if (!eventManager)
                {
                    Debug.LogError("There needs to be one active EventManger script on a GameObject in your scene.");
                }
                else
                {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, GameUnityEvent<GameEventArg>>();
        }
    }

    public static void StartListening(string eventName, UnityEngine.Events.UnityAction<GameEventArg> listener)
    {
        GameUnityEvent<GameEventArg> thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            // The first listener for a name creates that name's entry.
            thisEvent = new GameUnityEvent<GameEventArg>();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityEngine.Events.UnityAction<GameEventArg> listener)
    {
        // Checks the cached field rather than instance, so it returns without a scene search when
        // no manager was ever found or it is gone.
        if (eventManager == null) return;
        GameUnityEvent<GameEventArg> thisEvent = null;
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName, GameEventArg args)
    {
        GameUnityEvent<GameEventArg> thisEvent = null;
        // An unknown name does nothing, so events triggered before anyone listens are dropped.
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(args);
        }
    }
}
