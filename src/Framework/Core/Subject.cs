using System.Collections.Generic;
using Fabrik.Core;
using UnityEngine;

/// <summary>
/// A MonoBehaviour that observers register with; each notification reaches the observers
/// registered at the time it is sent.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
    private readonly List<IObserver> m_Observers = new List<IObserver>();

    public void RegisterObserver(IObserver observer)
    {
        if (observer != null && !m_Observers.Contains(observer))
            m_Observers.Add(observer);
    }

    public void UnregisterObserver(IObserver observer)
    {
        m_Observers.Remove(observer);
    }

    public void NotifyObservers(object args)
    {
        foreach (IObserver observer in m_Observers.ToArray())
        {
            // A destroyed observer is dropped, as Unity reports it null.
            if (observer is Object unityObject && unityObject == null)
                m_Observers.Remove(observer);
            else if (m_Observers.Contains(observer))
                observer.OnNotify(this, args);
        }
    }

    protected virtual void OnDestroy()
    {
        m_Observers.Clear();
    }
}

/// <summary>
/// A subject that also observes: on Start it registers with every subject of its serialized
/// m_SubjectsList.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
    public List<Subject> m_SubjectsList = new List<Subject>();

    protected virtual void Start()
    {
        foreach (Subject subject in m_SubjectsList)
        {
            if (subject != null)
                subject.RegisterObserver(this);
        }
    }

    protected override void OnDestroy()
    {
        foreach (Subject subject in m_SubjectsList)
        {
            if (subject != null)
                subject.UnregisterObserver(this);
        }

        base.OnDestroy();
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }
}

/// <summary>A MonoBehaviour that only observes; it registers itself where it needs to.</summary>
public class Observer : MonoBehaviour, IObserver
{
    protected virtual void Start()
    {
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }
}
