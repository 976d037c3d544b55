// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (messages are sent by EngineHost, coroutines run by the Coroutines scheduler).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only changes the field; Unity also sends OnEnable or OnDisable when the
        /// value changes on an active object.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        // a private or public IEnumerator method of that name, found by reflection as Unity does
        public Coroutine StartCoroutine(string methodName)
        {
            for (System.Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
            }
            EngineHost.Log($"Coroutine '{methodName}' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);
        public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);
    }
}
