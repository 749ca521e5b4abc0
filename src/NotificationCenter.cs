using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps observers by notification name. Posting a name sends the message of that name to each
/// observer registered for it.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;
    private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public virtual void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        if (!observers[name].Contains(observer))
        {
            observers[name].Add(observer);
        }
    }

    public virtual void PostNotification(Component sender, string name)
    {
        if (!observers.ContainsKey(name))
        {
            return;
        }
        // Observers whose objects were destroyed are dropped.
        observers[name].RemoveAll(observer => observer == null);
        foreach (Component observer in observers[name].ToArray())
        {
            observer.gameObject.SendMessage(name);
        }
    }
}
