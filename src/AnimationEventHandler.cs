/*
 * Maps event names to single callbacks: the RegisterFor methods store an action under a name, and
 * the Send methods invoke it. The finished event uses the enum's name as its key, so custom events
 * share that key space.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnimationEventHandler : MonoBehaviour
{
    Dictionary<string, System.Action> m_RegisteredActions = new Dictionary<string, System.Action>();

    enum EventType
    {
        Finished,
    }

    #region Public

    public void SendFinishedEvent()
    {
        HandleEvent(EventType.Finished.ToString());
    }


    public void RegisterForFinishedEvent(System.Action action)
    {
        RegisterEvent(EventType.Finished.ToString(), action);
    }


    public void SendCustomEvent(string name)
    {
        HandleEvent(name);
    }


    public void RegisterForCustomEvent(string name, System.Action action)
    {
        RegisterEvent(name, action);
    }

    #endregion


    #region Private

    private void HandleEvent(string key)
    {
        System.Action action;
        if(m_RegisteredActions.TryGetValue(key, out action))
        {
            action();
        }
    }


    private void RegisterEvent(string key, System.Action action)
    {
        // Only the first registration for a name is kept, and later ones are logged and dropped.
        // Sending a name nobody registered does nothing.
        if(m_RegisteredActions.ContainsKey(key))
        {
            Debug.LogWarning("AnimationEventHandler event " + key + " already registered on " + transform.name);
            return;
        }
        m_RegisteredActions.Add(key, action);
    }

    #endregion
}
