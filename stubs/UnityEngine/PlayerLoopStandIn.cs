// Stand-in for Unity's player loop (not the engine): runs frames and the MonoBehaviour lifecycle; stand-in-only API for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoopStandIn
    {
        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        #region Host API
        // One frame: Start where due, Update, coroutines, LateUpdate, OnGUI, then the destroys asked for.
        public static void RunFrame()
        {
            Time.Advance();
            RunStarts();
            // This stub never sends FixedUpdate, unlike Unity, which runs FixedUpdate on a fixed
            // timestep before Update.
            Broadcast("Update");
            Coroutine.RunDue();
            RunStarts();
            Broadcast("LateUpdate");
            // This stub calls OnGUI once a frame, unlike Unity, which calls it several times a
            // frame: for the Layout and Repaint events and for each input event.
            RunOnGUI();
            FlushDestroys();
        }

        public static bool IsIdle
        {
            get
            {
                if (Coroutine.s_running.Count > 0) return false;
                foreach (Behaviour b in s_behaviours)
                    if (b.m_Running && !b.m_Started && b is MonoBehaviour) return false;
                return true;
            }
        }

        // Destroys every object and clears the engine's static state so a test can start over (Random seeded anew, as at each start).
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
                if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (ScriptableObject so in s_scriptables.ToArray()) DestroyNow(so);
            foreach (Object o in new List<Object>(Object.s_live.Values)) o.MarkDestroyed();
            s_gameObjects.Clear();
            s_scriptables.Clear();
            s_behaviours.Clear();
            s_destroyQueue.Clear();
            Coroutine.s_running.Clear();
            Time.Reset();
            Random.InitState(System.Random.Shared.Next());
            IMGUIStandIn.Reset();
            Application.OpenedUrls.Clear();
        }
        #endregion

        #region Registries
        internal static void RegisterGameObject(GameObject go) => s_gameObjects.Add(go);
        internal static GameObject[] SceneObjects() => s_gameObjects.ToArray();
        internal static ScriptableObject[] ScriptableObjects() => s_scriptables.ToArray();

        internal static void RegisterScriptable(ScriptableObject so)
        {
            s_scriptables.Add(so);
            Send(so, "Awake");
            if (!so.m_Destroyed) Send(so, "OnEnable");
        }
        #endregion

        #region Lifecycle
        // Brings a behaviour in line with its state: Awake on first activation, then OnEnable/OnDisable as it starts or stops running.
        internal static void Refresh(Behaviour b)
        {
            if (b.m_Destroyed) return;
            GameObject go = b.m_GameObject;
            if (!go.activeInHierarchy)
            {
                if (b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
                if (b is MonoBehaviour mb) Coroutine.StopAll(mb);
                return;
            }
            if (!b.m_Awakened)
            {
                b.m_Awakened = true;
                s_behaviours.Add(b);
                Send(b, "Awake");
            }
            bool run = b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy;
            if (run && !b.m_Running) { b.m_Running = true; Send(b, "OnEnable"); }
            else if (!run && b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
        }

        // A GameObject became active or inactive in the hierarchy: refresh its behaviours, then its children's.
        internal static void HierarchyActivityChanged(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && (object)b.m_GameObject == go) Refresh(b);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if ((object)child.m_Parent == go.m_Transform) HierarchyActivityChanged(child.m_GameObject);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Behaviour b in s_behaviours.ToArray())
                {
                    if (!b.m_Running || b.m_Started || b.m_Destroyed || !(b is MonoBehaviour mb)) continue;
                    any = true;
                    b.m_Started = true;
                    if (Send(b, "Start") is IEnumerator routine && mb.m_Running) mb.StartCoroutine(routine);
                }
                if (!any) return;
            }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (b.m_Running && b.m_Started && !b.m_Destroyed) Send(b, message);
        }

        // Each OnGUI call starts from the default GUI state, as in Unity.
        static void RunOnGUI()
        {
            IMGUIStandIn.BeginPass();
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (!b.m_Running || !b.m_Started || b.m_Destroyed || Method(b.GetType(), "OnGUI") == null) continue;
                GUI.enabled = true;
                GUI.color = Color.white;
                Send(b, "OnGUI");
            }
            IMGUIStandIn.EndPass();
        }

        // Unity's magic methods: the most derived parameterless method of that name, whatever its access.
        static MethodInfo Method(Type type, string message)
        {
            if (s_messages.TryGetValue((type, message), out MethodInfo method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_messages[(type, message)] = method;
        }

        internal static object Send(Object target, string message)
        {
            MethodInfo method = Method(target.GetType(), message);
            if (method == null) return null;
            try { return method.Invoke(target, null); }
            catch (TargetInvocationException e)
            {
                if (!(e.InnerException is ExitGUIException)) Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj) => s_destroyQueue.Add(obj);

        static void FlushDestroys()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object obj = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    go.m_Destroying = true;
                    HierarchyActivityChanged(go);
                    DestroyTree(go);
                    go.m_Transform.Detach();
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    s_scriptables.Remove(so);
                    so.MarkDestroyed();
                    break;
                default:
                    obj.MarkDestroyed();
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
            s_gameObjects.Remove(go);
            go.MarkDestroyed();
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                if (b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
                if (b is MonoBehaviour mb) Coroutine.StopAll(mb);
                if (b.m_Awakened) Send(b, "OnDestroy");
                s_behaviours.Remove(b);
            }
            if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
            c.MarkDestroyed();
        }
        #endregion
    }
}
