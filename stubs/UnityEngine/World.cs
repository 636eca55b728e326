// Stand-in engine internals: the live objects, message dispatch, activation, Instantiate's deep
// copy, Destroy, Invoke and coroutines, and the frame loop that StandIn.Engine drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public float time;
            public readonly float repeat;
            public Invocation(MonoBehaviour target, string method, float time, float repeat)
            {
                this.target = target; this.method = method; this.time = time; this.repeat = repeat;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int deferDepth;
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly Assembly engineAssembly = typeof(World).Assembly;

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> live = new List<GameObject>(objects.Count);
            foreach (GameObject g in objects)
                if (!g.destroyed && !g.IsAsset) live.Add(g);
            return live;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= argc)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static bool Has(Component c, string name, int argc = 0) => Find(c.GetType(), name, argc) != null;

        /// <summary>Calls a message on a component; an exception is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            object[] a = m.GetParameters().Length == args.Length ? args : new object[0];
            try
            {
                object r = m.Invoke(c, a);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || b.go.IsAsset || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.go.activeInHierarchy)
            {
                b.live = true;
                if (!b.started && b is MonoBehaviour mb) pendingStart.Add(mb);
                Call(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        internal static void WakeAll(GameObject root)
        {
            foreach (GameObject g in Subtree(root).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        internal static void ComponentAdded(Component c)
        {
            if (deferDepth == 0 && c is Behaviour b) Wake(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (deferDepth > 0 || !b.awoken) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void HierarchyActivityChanged(GameObject g, bool before)
        {
            bool after = g.activeInHierarchy;
            if (deferDepth > 0 || before == after || g.IsAsset) return;
            if (after)
            {
                WakeAll(g);
                return;
            }
            foreach (GameObject d in Subtree(g).ToList())
            {
                foreach (Behaviour b in d.components.OfType<Behaviour>().ToList()) Sleep(b);
                coroutines.RemoveAll(c => c.owner.go == d);
            }
        }

        internal static void MakeRect(GameObject g)
        {
            Transform old = g.transform;
            RectTransform r = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            r.go = g;
            r.CopyLocal(old);
            r.parentTransform = old.parentTransform;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = r;
            foreach (Transform c in old.children) { r.children.Add(c); c.parentTransform = r; }
            g.components[0] = r;
        }

        /// <summary>
        /// Destroying a Transform matches none of the branches below and does nothing in this stub,
        /// unlike Unity, which refuses and logs an error saying to destroy the GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                List<GameObject> all = Subtree(g).ToList();
                foreach (GameObject d in all)
                    foreach (Behaviour b in d.components.OfType<Behaviour>().ToList()) Sleep(b);
                foreach (GameObject d in all)
                    foreach (Behaviour b in d.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                foreach (GameObject d in all)
                {
                    foreach (Component c in d.components) Forget(c);
                    d.destroyed = true;
                    objects.Remove(d);
                }
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is Behaviour b)
                {
                    Sleep(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.go.components.Remove(c);
                Forget(c);
            }
            else if (!(o is Component))
            {
                o.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                invokes.RemoveAll(i => i.target == mb);
                coroutines.RemoveAll(k => k.owner == mb);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null)
                {
                    copy.transform.parentTransform = parent;
                    parent.children.Add(copy.transform);
                }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally
            {
                deferDepth--;
            }
            if (copy.activeInHierarchy) WakeAll(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            copy.isAsset = false;
            copy.activeSelfFlag = src.activeSelfFlag;
            if (src.transform is RectTransform) MakeRect(copy);
            copy.transform.CopyLocal(src.transform);
            map[src] = copy;
            map[src.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, copy.transform));
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static readonly string[] internalFields = { "go", "destroyed", "awoken", "live", "started", "children", "parentTransform", "lp", "lr", "ls" };

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == engineAssembly ? all && !internalFields.Contains(f.Name) : Serialized(f)) yield return f;
                }
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays of arrays pass this check, and lists of lists pass the next one, because the
            // element type is tested recursively, unlike Unity's serializer, which skips nested
            // collections such as int[][] and List<List<int>>.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == engineAssembly || t.IsSerializable;
            return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType(), true)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(Remap(e, map));
                return r;
            }
            if (v is Delegate d && d.Target != null)
            {
                // A listener: its object, or a copy of the closure that holds its objects, points at the copies.
                object target = d.Target is Object ? Remap(d.Target, map) : CopyMembers(d.Target, map);
                return Delegate.CreateDelegate(t, target, d.Method);
            }
            if (!t.IsValueType && t != typeof(string) && t.IsSerializable && !(v is Delegate)) return CopyMembers(v, map);
            return v;
        }

        /// <summary>A new object of the value's type whose fields are the value's, remapped.</summary>
        static object CopyMembers(object v, Dictionary<object, object> map)
        {
            object r = Activator.CreateInstance(v.GetType(), true);
            foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(r, Remap(f.GetValue(v), map));
            return r;
        }

        /// <summary>The values the engine's serializer gives a component's empty fields: "" for a
        /// string, an empty array or list, a new serializable object.</summary>
        internal static void SerializedDefaults(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            foreach (FieldInfo f in Fields(c.GetType(), false))
            {
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (!t.IsValueType) f.SetValue(c, Activator.CreateInstance(t, true));
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            StepCoroutine(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(k => k.owner == owner)) c.done = true;
        }

        static void StepCoroutine(Coroutine c)
        {
            c.waitingOn = null;
            c.resumeAt = float.NaN;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; return; }
                if (y is Coroutine other) { c.waitingOn = other; return; }
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeAt = -Time.frameCount - 1;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) continue;
                bool due = c.waitingOn is Coroutine other ? other.done
                    : c.resumeAt < 0f ? Time.frameCount >= -c.resumeAt
                    : Time.time >= c.resumeAt;
                if (due) StepCoroutine(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // ---- the frame ----

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is MonoBehaviour mb) running.Add(mb);
            }
            return running;
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> due = new List<MonoBehaviour>(pendingStart);
                pendingStart.Clear();
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || !mb.live || mb.destroyed || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static void Broadcast(string message, List<MonoBehaviour> running)
        {
            foreach (MonoBehaviour mb in running)
                if (mb.started && mb.live && !mb.destroyed && mb.go.activeInHierarchy && Has(mb, message)) Call(mb, message);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(k => k.time <= Time.time).OrderBy(k => k.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
        }

        internal static void Frame()
        {
            Time.Advance();
            Input.Roll();
            RunStarts();
            Time.inFixedStep = true;
            // Exactly one FixedUpdate broadcast and one physics step run per frame in this stub,
            // unlike Unity, which runs as many fixed steps as the elapsed time calls for, possibly
            // none.
            Broadcast("FixedUpdate", Running());
            Physics.Simulate(Time.fixedDeltaTime * Time.timeScale);
            Time.inFixedStep = false;
            RunStarts();
            Broadcast("Update", Running());
            RunInvokes();
            RunCoroutines();
            UI.Graphic.Fades();
            RunStarts();
            // The IK pass below calls OnAnimatorIK(0) on every started script beside an enabled
            // Animator, unlike Unity, which calls it only for animator layers that have IK Pass
            // turned on.
            List<MonoBehaviour> late = Running();
            // The animators' IK pass: OnAnimatorIK(layer) on the scripts beside an enabled Animator.
            foreach (MonoBehaviour mb in late)
                if (mb.started && mb.live && !mb.destroyed && Has(mb, "OnAnimatorIK", 1) && mb.GetComponent<Animator>() is Animator a && a.enabled) Call(mb, "OnAnimatorIK", 0);
            Broadcast("LateUpdate", late);
            GUI.drawn.Clear();
            // OnGUI is called once per frame in this stub, unlike Unity, which calls it at least
            // for a layout event and a repaint event each frame, plus once for each input event.
            Broadcast("OnGUI", late);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            Networking.NetworkHost.SyncHooks();
            foreach (KeyValuePair<Object, float> d in destroyQueue.Where(k => k.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            SceneManagement.SceneManager.FinishLoad();
        }

        /// <summary>Destroys every scene object that is not kept across loads, then builds the next scene.</summary>
        internal static void ReplaceScene(Action build)
        {
            foreach (GameObject g in SceneObjects().Where(o => o.transform.parentTransform == null && !o.dontDestroy).ToList())
                DestroyNow(g);
            deferDepth++;
            try
            {
                build?.Invoke();
            }
            finally
            {
                deferDepth--;
            }
            foreach (GameObject g in SceneObjects().Where(o => o.transform.parentTransform == null).ToList()) WakeAll(g);
        }

        /// <summary>Everything destroyed and every queue emptied, for a fresh start.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in objects.Where(o => o.transform.parentTransform == null).ToList()) DestroyNow(g);
            objects.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
        }
    }
}
