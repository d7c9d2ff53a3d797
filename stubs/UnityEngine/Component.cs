// Stand-in for the Unity engine (plain, see README): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                bool active = m_Awoken && gameObject.activeInHierarchy;
                if (active && !value) PlayerLoop.Deactivate(this);
                m_Enabled = value;
                if (active && value) PlayerLoop.Activate(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine c = StartCoroutine((IEnumerator)PlayerLoop.FindMessage(GetType(), methodName, 0).Invoke(this, null));
            if (c != null) c.m_MethodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.m_Root == routine); }
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
