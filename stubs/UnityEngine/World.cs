// Stand-in for the Unity engine's player loop: the one static world of objects, their lifecycle
// messages, the serializer's defaults, Instantiate, Destroy, coroutines, Invoke, scene loads and the
// frame. The host drives it through Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class World
    {
        /// <summary>
        /// Every load lands exactly this many frames after its request, and its progress steps
        /// toward 0.9 in the meantime. For example, a request on frame 10 shows progress 1/3 on
        /// frame 11 and lands on frame 13. In Unity the wait depends on the loading work.
        /// </summary>
        internal const int LoadFrames = 3;

        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private class InvokeEntry
        {
            public Component owner;
            public string methodName;
            public Action action;
            public double time;
        }

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        private static List<GameObject> s_pendingAwake = new List<GameObject>();
        private static List<Coroutine> s_coroutines = new List<Coroutine>();
        private static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static List<Object> s_destroyQueue = new List<Object>();
        internal static List<AsyncOperation> s_pendingLoads = new List<AsyncOperation>();
        internal static List<string> s_loadedScenes = new List<string>();
        internal static Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        internal static string s_activeScene = string.Empty;
        private static string s_currentScene;
        internal static int s_building;
        internal static int s_assetMode;
        private static int s_phase;
        private static float s_fixedAccumulator;
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                MarkDestroyed(go);
            }
            s_objects = new List<GameObject>();
            s_scripts = new List<MonoBehaviour>();
            s_pendingAwake = new List<GameObject>();
            s_coroutines = new List<Coroutine>();
            s_invokes = new List<InvokeEntry>();
            s_destroyQueue = new List<Object>();
            s_pendingLoads = new List<AsyncOperation>();
            s_loadedScenes = new List<string>();
            s_sceneBuilders = new Dictionary<string, Action>();
            s_resources = new Dictionary<string, Object>();
            s_activeScene = string.Empty;
            s_currentScene = null;
            s_building = 0;
            s_assetMode = 0;
            s_phase = 0;
            s_fixedAccumulator = 0f;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component component in go.m_components)
            {
                component.m_destroyed = true;
            }
        }

        // ---- objects -------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (s_assetMode > 0)
            {
                go.m_isAsset = true;
                return;
            }
            go.m_scene = s_currentScene ?? s_activeScene;
            s_objects.Add(go);
            if (s_building > 0)
            {
                s_pendingAwake.Add(go);
            }
        }

        internal static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                if (go.m_isAsset)
                {
                    continue;
                }
                go.m_isAsset = true;
                s_objects.Remove(go);
                s_pendingAwake.Remove(go);
                foreach (Component component in go.m_components)
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (script != null)
                    {
                        s_scripts.Remove(script);
                    }
                }
            }
        }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.m_children.ToArray())
            {
                foreach (GameObject go in Hierarchy(child.m_gameObject))
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component component in go.m_components.ToArray())
                {
                    if (!component.m_destroyed && type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return go.transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = go;
            if (!IsEngineType(type))
            {
                ApplySerializerDefaults(component);
            }
            go.m_components.Add(component);
            if (go.m_isAsset)
            {
                return component;
            }
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null)
            {
                s_scripts.Add(script);
            }
            if (s_building == 0 && go.activeInHierarchy)
            {
                RunPhase(delegate { AwakenComponent(component); });
            }
            return component;
        }

        // ---- lifecycle -----------------------------------------------------------------------

        private static void AwakenComponent(Component component)
        {
            if (component.m_awoken || component.m_destroyed)
            {
                return;
            }
            component.m_awoken = true;
            MonoBehaviour script = component as MonoBehaviour;
            if (script == null)
            {
                return;
            }
            CallMessage(script, "Awake");
            if (script.enabled && !script.m_destroyed && script.gameObject.activeInHierarchy)
            {
                CallMessage(script, "OnEnable");
            }
        }

        private static void AwakenPending()
        {
            if (s_building > 0 || s_pendingAwake.Count == 0)
            {
                return;
            }
            List<GameObject> pending = s_pendingAwake;
            s_pendingAwake = new List<GameObject>();
            HashSet<GameObject> set = new HashSet<GameObject>(pending, ReferenceEqualityComparer.Instance);
            List<GameObject> ordered = new List<GameObject>();
            foreach (GameObject go in pending)
            {
                Transform parent = go.transform.m_parent;
                if (parent != null && set.Contains(parent.m_gameObject))
                {
                    continue;
                }
                foreach (GameObject member in Hierarchy(go))
                {
                    if (set.Contains(member))
                    {
                        ordered.Add(member);
                    }
                }
            }
            foreach (GameObject go in ordered)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_components.ToArray())
                {
                    AwakenComponent(component);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_activeSelf == value)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            go.m_activeSelf = value;
            OnHierarchyActiveChanged(go, wasActive);
        }

        internal static void OnHierarchyActiveChanged(GameObject root, bool wasActive)
        {
            if (root.m_isAsset || root.m_destroyed || s_building > 0)
            {
                return;
            }
            bool nowActive = root.activeInHierarchy;
            if (nowActive == wasActive)
            {
                return;
            }
            RunPhase(delegate
            {
                foreach (GameObject go in Hierarchy(root))
                {
                    if (!ActiveBelow(go, root))
                    {
                        continue;
                    }
                    foreach (Component component in go.m_components.ToArray())
                    {
                        MonoBehaviour script = component as MonoBehaviour;
                        if (nowActive)
                        {
                            if (!component.m_awoken)
                            {
                                AwakenComponent(component);
                            }
                            else if (script != null && script.enabled && go.activeInHierarchy)
                            {
                                CallMessage(script, "OnEnable");
                            }
                        }
                        else if (script != null && component.m_awoken)
                        {
                            if (script.enabled)
                            {
                                CallMessage(script, "OnDisable");
                            }
                            StopCoroutines(script, null);
                        }
                    }
                }
            });
        }

        private static bool ActiveBelow(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != root.transform; t = t.m_parent)
            {
                if (!t.m_gameObject.m_activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour script = behaviour as MonoBehaviour;
            if (script == null || !script.m_awoken || script.m_destroyed || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            RunPhase(delegate { CallMessage(script, behaviour.enabled ? "OnEnable" : "OnDisable"); });
        }

        private static void CallStarts()
        {
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (!script.m_started && script.m_awoken && !script.m_destroyed && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.m_started = true;
                    CallMessage(script, "Start");
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (script.m_started && !script.m_destroyed && script.enabled && script.gameObject.activeInHierarchy)
                {
                    CallMessage(script, message);
                }
            }
        }

        // ---- destroy -------------------------------------------------------------------------

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Inside a phase the object is queued and destroyed when the outermost phase ends.
            // With no phase running it is destroyed at once, whereas Unity always waits until
            // after the current update loop.
            if (s_phase > 0)
            {
                if (!s_destroyQueue.Contains(obj))
                {
                    s_destroyQueue.Add(obj);
                }
                return;
            }
            RunPhase(delegate { DestroyNow(obj); });
        }

        private static void FlushDestroys()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object obj = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject root = obj as GameObject;
            Component single = obj as Component;
            if (root == null && single == null)
            {
                obj.m_destroyed = true;
                return;
            }
            if (single != null)
            {
                if (single is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + single.name + "'.");
                    return;
                }
                DisableAndDestroy(single, single.gameObject.activeInHierarchy);
                single.gameObject.m_components.Remove(single);
                return;
            }
            List<GameObject> members = new List<GameObject>(Hierarchy(root));
            List<bool> active = new List<bool>();
            foreach (GameObject go in members)
            {
                active.Add(go.activeInHierarchy);
            }
            Transform parent = root.transform.m_parent;
            if (parent != null)
            {
                parent.m_children.Remove(root.transform);
                root.transform.m_parent = null;
            }
            for (int i = 0; i < members.Count; i++)
            {
                foreach (Component component in members[i].m_components.ToArray())
                {
                    DisableAndDestroy(component, active[i]);
                }
                members[i].m_destroyed = true;
                s_objects.Remove(members[i]);
            }
        }

        private static void DisableAndDestroy(Component component, bool wasActive)
        {
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null && script.m_awoken && !script.m_destroyed)
            {
                if (wasActive && script.enabled)
                {
                    CallMessage(script, "OnDisable");
                }
                CallMessage(script, "OnDestroy");
            }
            component.m_destroyed = true;
            if (script != null)
            {
                s_scripts.Remove(script);
                StopCoroutines(script, null);
            }
            s_invokes.RemoveAll(entry => ReferenceEquals(entry.owner, component));
        }

        // ---- instantiate ---------------------------------------------------------------------

        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if ((object)source == null)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            s_building++;
            try
            {
                clone = CloneHierarchy(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
                if (place != null)
                {
                    place(clone.transform);
                }
            }
            finally
            {
                s_building--;
            }
            RunPhase(AwakenPending);
            return (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform;
            t.m_localPosition = source.transform.m_localPosition;
            t.m_localRotation = source.transform.m_localRotation;
            t.m_localScale = source.transform.m_localScale;
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            if (t is RectTransform)
            {
                CopyFields(source.transform, t, map);
            }
            foreach (Component component in source.m_components)
            {
                if (component is Transform || component.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[component] = copy;
                MonoBehaviour script = copy as MonoBehaviour;
                if (script != null && !go.m_isAsset)
                {
                    s_scripts.Add(script);
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneHierarchy(child.m_gameObject, t, map);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Object) || type == typeof(Component) || type == typeof(MonoBehaviour) || type == typeof(Transform))
                {
                    continue;
                }
                bool engine = IsEngineType(type);
                foreach (FieldInfo field in type.GetFields(InstanceMembers))
                {
                    if (engine || IsSerialized(field))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            Type type = field.FieldType;
            if (type.IsArray)
            {
                type = type.GetElementType();
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                type = type.GetGenericArguments()[0];
            }
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type) || IsEngineType(type);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || depth > 8)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            Delegate callback = value as Delegate;
            if (callback != null)
            {
                Delegate result = null;
                foreach (Delegate single in callback.GetInvocationList())
                {
                    Delegate rebound = single;
                    if (single.Target is Object && map.TryGetValue(single.Target, out mapped))
                    {
                        // Listeners added at run time are copied to the clone, and they are
                        // rebound to the cloned object when their target was inside the copied
                        // hierarchy. Unity's Instantiate copies only what the serializer stores,
                        // so listeners added with AddListener are not carried over.
                        rebound = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                    }
                    result = Delegate.Combine(result, rebound);
                }
                return result;
            }
            IList list = value as IList;
            if (list != null && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null && type.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = CopyValue(entry.Value, map, depth + 1);
                }
                return copy;
            }
            if (IsSerializableClass(type) || IsEngineType(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(InstanceMembers))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        // ---- the serializer's defaults -------------------------------------------------------

        private static void ApplySerializerDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            for (Type type = target.GetType(); type != null && !IsEngineType(type) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(InstanceMembers))
                {
                    if (!IsSerialized(field))
                    {
                        continue;
                    }
                    Type fieldType = field.FieldType;
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = NewDefault(fieldType, depth);
                        field.SetValue(target, value);
                    }
                    else if (fieldType.IsArray && IsSerializableClass(fieldType.GetElementType()))
                    {
                        Array array = (Array)value;
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(NewDefault(fieldType.GetElementType(), depth), i);
                            }
                        }
                    }
                    else if (IsSerializableClass(fieldType) && depth < 7)
                    {
                        FillDefaults(value, depth + 1);
                    }
                }
            }
        }

        private static object NewDefault(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (IsSerializableClass(type) && depth < 7)
            {
                object value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                FillDefaults(value, depth + 1);
                return value;
            }
            return null;
        }

        // ---- messages ------------------------------------------------------------------------

        private static MethodInfo[] FindMethods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_methods[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(InstanceMembers))
                    {
                        if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                        {
                            list.Add(method);
                        }
                    }
                    if (list.Count > 0)
                    {
                        break;
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            MethodInfo best = null;
            foreach (MethodInfo method in FindMethods(type, name))
            {
                int count = method.GetParameters().Length;
                if (best == null || (count == 1) == withArgument)
                {
                    best = method;
                }
            }
            return best;
        }

        private static object Invoke(MonoBehaviour script, MethodInfo method, object argument)
        {
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { argument };
                return method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void CallMessage(MonoBehaviour script, string name)
        {
            MethodInfo method = FindMethod(script.GetType(), name, false);
            if (method != null && method.GetParameters().Length == 0)
            {
                // The return value is dropped. As a result, a Start or other message written as an
                // IEnumerator never runs its body, while Unity runs an IEnumerator Start as a
                // coroutine.
                Invoke(script, method, null);
            }
        }

        internal static object CallMethod(MonoBehaviour script, string name, object argument, bool hasArgument)
        {
            MethodInfo method = FindMethod(script.GetType(), name, hasArgument);
            if (method == null)
            {
                Debug.LogError("Trying to call method: " + script.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Invoke(script, method, argument);
        }

        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy || go.m_isAsset)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (script == null || script.m_destroyed)
                    {
                        continue;
                    }
                    MethodInfo method = FindMethod(script.GetType(), name, hasValue);
                    if (method != null)
                    {
                        received = true;
                        RunPhase(delegate { Invoke(script, method, value); });
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
            return received;
        }

        // ---- coroutines and Invoke -----------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void RemoveCoroutine(Coroutine coroutine)
        {
            s_coroutines.Remove(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.m_owner, owner) && (methodName == null || coroutine.m_methodName == methodName))
                {
                    coroutine.Stop();
                }
            }
        }

        internal static void ResumeWaiters(object instruction)
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (coroutine.IsWaitingFor(instruction) && !coroutine.m_owner.m_destroyed)
                {
                    coroutine.Step();
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            InvokeEntry entry = new InvokeEntry();
            entry.owner = owner;
            entry.methodName = methodName;
            entry.time = Time.timeAsDouble + delay;
            s_invokes.Add(entry);
        }

        // Runs action after delay seconds of scaled time unless owner is destroyed first.
        internal static void AddTimer(Component owner, float delay, Action action)
        {
            InvokeEntry entry = new InvokeEntry();
            entry.owner = owner;
            entry.action = action;
            entry.time = Time.timeAsDouble + delay;
            s_invokes.Add(entry);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            s_invokes.RemoveAll(entry => ReferenceEquals(entry.owner, owner) && entry.methodName != null
                && (methodName == null || entry.methodName == methodName));
        }

        private static void RunCoroutinesAndInvokes()
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (coroutine.m_owner.m_destroyed)
                {
                    coroutine.Stop();
                }
                else if (coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }
            List<InvokeEntry> due = s_invokes.FindAll(entry => Time.timeAsDouble + 0.00001 >= entry.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (InvokeEntry entry in due)
            {
                if (!s_invokes.Remove(entry) || entry.owner.m_destroyed)
                {
                    continue;
                }
                if (entry.action != null)
                {
                    try
                    {
                        entry.action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                else
                {
                    CallMethod((MonoBehaviour)entry.owner, entry.methodName, null, false);
                }
            }
        }

        // ---- scenes --------------------------------------------------------------------------

        internal static AsyncOperation RequestLoad(string sceneName, bool additive)
        {
            if (sceneName == null || !s_sceneBuilders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            operation.m_scene = sceneName;
            operation.m_additive = additive;
            operation.m_requestFrame = Time.frameCount;
            s_pendingLoads.Add(operation);
            return operation;
        }

        private static void LandLoads()
        {
            foreach (AsyncOperation operation in s_pendingLoads.ToArray())
            {
                int frames = Time.frameCount - operation.m_requestFrame;
                if (frames >= LoadFrames)
                {
                    LandLoad(operation);
                }
                else
                {
                    operation.m_progress = Mathf.Min(0.9f, frames / (float)LoadFrames);
                }
            }
        }

        internal static void LandLoad(AsyncOperation operation)
        {
            s_pendingLoads.Remove(operation);
            string sceneName = operation.m_scene;
            if (!operation.m_additive)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                s_loadedScenes.Clear();
                s_activeScene = sceneName;
                // The render settings (fog, ambient light) belong to the scene loaded single.
                RenderSettings.Reset();
            }
            s_loadedScenes.Add(sceneName);
            Engine.OnSceneLoaded(sceneName, operation.m_additive);

            string previous = s_currentScene;
            s_currentScene = sceneName;
            s_building++;
            try
            {
                s_sceneBuilders[sceneName]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_building--;
                s_currentScene = previous;
            }
            AwakenPending();
            operation.m_progress = 1f;
            operation.m_done = true;
            ResumeWaiters(operation);
        }

        internal static List<string> LoadedScenes()
        {
            List<string> scenes = new List<string>();
            foreach (string scene in s_loadedScenes)
            {
                // A scene counts as loaded here only while it is the active one or still holds a
                // live object. In Unity a scene stays loaded until it is unloaded, even when it
                // has no objects left.
                if (scene == s_activeScene || s_objects.Exists(go => go.m_scene == scene && !go.m_destroyed))
                {
                    if (!scenes.Contains(scene))
                    {
                        scenes.Add(scene);
                    }
                }
            }
            return scenes;
        }

        // ---- the frame -----------------------------------------------------------------------

        internal static void RunPhase(Action action)
        {
            s_phase++;
            try
            {
                action();
            }
            finally
            {
                s_phase--;
            }
            if (s_phase == 0)
            {
                s_phase++;
                try
                {
                    FlushDestroys();
                }
                finally
                {
                    s_phase--;
                }
            }
        }

        internal static void RunFrame()
        {
            Time.BeginFrame(Engine.FrameSeconds);
            Input.BeginFrame();
            RunPhase(LandLoads);
            RunPhase(CallStarts);

            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 0.00001f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                try
                {
                    RunPhase(delegate
                    {
                        CallStarts();
                        CallAll("FixedUpdate");
                    });
                    RunPhase(Physics.Step);
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
            }

            RunPhase(delegate
            {
                CallStarts();
                CallAll("Update");
            });
            RunPhase(RunCoroutinesAndInvokes);
            RunPhase(delegate { CallAll("LateUpdate"); });
            Input.EndFrame();
        }
    }
}
