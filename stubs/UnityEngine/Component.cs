// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the messages (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy) found by reflection, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Collider collider { get { return m_GameObject.collider; } }
        public Animation animation { get { return m_GameObject.animation; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        /// <summary>Called when the component becomes active in the hierarchy.</summary>
        internal virtual void Activate() { }

        /// <summary>Destroying a Transform destroys its GameObject.</summary>
        internal override void DestroyNow()
        {
            // Destroying a Transform takes its whole GameObject with it here; Unity refuses to
            // destroy a Transform and logs an error instead.
            if (this is Transform) m_GameObject.DestroyNow();
            else DestroyComponent();
        }

        internal void DestroyComponent()
        {
            if (m_Destroyed) return;
            OnComponentDestroyed();
            m_Destroyed = true;
            m_GameObject.Components.Remove(this);
        }

        internal virtual void OnComponentDestroyed() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_IsEnabledState;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!value) { if (m_IsEnabledState) { m_IsEnabledState = false; Host.Send(this, "OnDisable"); } }
                else if (m_GameObject != null && m_GameObject.activeInHierarchy) Activate();
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }

        internal override void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Host.Send(this, "Awake");
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            }
            if (m_Enabled && !m_IsEnabledState)
            {
                m_IsEnabledState = true;
                Host.Send(this, "OnEnable");
            }
        }

        internal virtual void Deactivate()
        {
            if (!m_IsEnabledState) return;
            m_IsEnabledState = false;
            Host.Send(this, "OnDisable");
        }

        internal override void OnComponentDestroyed()
        {
            Deactivate();
            if (m_Awoken) Host.Send(this, "OnDestroy");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            m_Coroutines.Add(coroutine);
            coroutine.Step(Coroutine.Moment.Now);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToList()) c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            // Invoke runs as a coroutine in this stub, so StopAllCoroutines cancels it too; in
            // Unity, StopAllCoroutines leaves a pending Invoke alone and only CancelInvoke stops
            // it.
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            if (!m_GameObject.activeInHierarchy || m_Destroyed) StopAllCoroutines();
        }

        internal override void OnComponentDestroyed()
        {
            base.OnComponentDestroyed();
            StopAllCoroutines();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running routine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Moment { Now, Frame, EndOfFrame }

        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Waiting;
        float m_WaitUntil;
        int m_YieldFrame;
        internal bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            IsDone = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        /// <summary>What waits for a frame goes on in a later frame than the one it yielded in, as in Unity.</summary>
        bool Ready(Moment moment)
        {
            switch (m_Waiting)
            {
                case WaitForEndOfFrame _: return moment == Moment.EndOfFrame;
                case Coroutine c: return c.IsDone && moment == Moment.Frame;
                case WaitForSeconds _: return moment == Moment.Frame && Time.frameCount > m_YieldFrame && Time.time >= m_WaitUntil;
                default: return moment == Moment.Frame && Time.frameCount > m_YieldFrame;
            }
        }

        internal void Step(Moment moment)
        {
            if (IsDone || (moment != Moment.Now && !Ready(moment))) return;
            while (!IsDone)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Host.Report(e); Stop(); return; }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Waiting = current;
                m_YieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                if (current is Coroutine c && c.IsDone) continue;
                return;
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
