// Stand-in for Unity's Object (not the engine): identity, names, Instantiate (deep clone), Destroy, and "destroyed == null".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_lastId;
        internal static readonly Dictionary<int, Object> s_live = new Dictionary<int, Object>();

        int m_InstanceID;
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;

        public Object() { InitIdentity(); }

        // Also called by the cloner for objects built without their constructor.
        internal void InitIdentity()
        {
            m_InstanceID = ++s_lastId;
            s_live[m_InstanceID] = this;
        }

        public string name
        {
            get => this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
            set { if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value ?? ""; else m_Name = value ?? ""; }
        }

        public int GetInstanceID() => m_InstanceID;

        internal static Object FromInstanceID(int id) => s_live.TryGetValue(id, out Object o) ? o : null;

        #region Null semantics
        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other == null ? m_Destroyed : other is Object o && this == o;
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)ObjectCloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)ObjectCloner.Instantiate(original, parent);
        #endregion

        #region Destroy
        // At the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            // This stub has only the end-of-frame form, unlike Unity, which also offers
            // Destroy(obj, t) to wait t seconds first.
            if (IsNull(obj) || obj.m_DestroyQueued) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
            obj.m_DestroyQueued = true;
            PlayerLoopStandIn.QueueDestroy(obj);
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            s_live.Remove(m_InstanceID);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it moves the object into a scene that is
        /// kept when other scenes load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Find<T>(false)) return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => new List<T>(Find<T>(includeInactive)).ToArray();

        static IEnumerable<T> Find<T>(bool includeInactive) where T : Object
        {
            foreach (GameObject go in PlayerLoopStandIn.SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is T t && !IsNull(c)) yield return t;
            }
            foreach (ScriptableObject so in PlayerLoopStandIn.ScriptableObjects())
                if (so is T t) yield return t;
        }
        #endregion
    }
}
