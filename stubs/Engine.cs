// Stand-in for the Unity player loop (UnityEngine, UnityEngine.SceneManagement): scene loads, Awake on
// build and Instantiate, frames (Start, physics with bounces and triggers, Update, coroutines, destroys),
// and the touch.
// The host only builds the scenes, sets the touch and asks for frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static Action[] scenes;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int pendingScene = -1;
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator body, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>Starts the player with the host's scene builders, by build index, at scene 0 and time 0.</summary>
        public static void Start(params Action[] sceneBuilders)
        {
            scenes = sceneBuilders;
            Time.time = frame = 0;
            Input.touch = null;
            LoadScene(0);
        }

        /// <summary>Replaces the scene with the host's scene of that index, then runs Awake on it.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            pendingScene = -1;
            EventSystem.current = new EventSystem();
            scenes[index]();
            Awake(objects.ToList());
        }

        /// <summary>Takes an object and its children out of the scene, to be used as a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (Transform child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        /// <summary>Sets touch 0 for the next frame; after it, Began and Moved hold still and Ended lifts.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position) => Input.touch = new Touch { phase = phase, position = position };

        public static void Frame()
        {
            // Time advances by a fixed Time.deltaTime each frame, unlike Unity, where Time.time
            // follows how long the frames really took.
            Time.time = ++frame * Time.deltaTime;
            Starts();
            // Physics steps once per frame, before Update, and no FixedUpdate is sent, unlike
            // Unity, which steps physics at its own fixed rate.
            Physics();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var routine in coroutines.ToList())
            {
                // A coroutine keeps running while its object is inactive, unlike Unity, which
                // stops it when the object is deactivated.
                if (routine.owner.destroyed || Time.time < routine.due - 1e-4f) continue;
                coroutines.Remove(routine);
                Step(routine.owner, routine.body);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (Input.touch is Touch touch)
                Input.touch = touch.phase == TouchPhase.Ended ? null : new Touch { phase = TouchPhase.Stationary, position = touch.position };
            if (pendingScene < 0) return;
            // A loaded scene runs its first frame before the host can click it or show it.
            LoadScene(pendingScene);
            Frame();
        }

        /// <summary>Start runs once on each active script before anything else reaches it.</summary>
        static void Starts()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.started || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Physics()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            Collider2D[] walls = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToArray();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Kinematic bodies stay where they are here, unlike Unity, where a kinematic body
                // still moves by its velocity; angularVelocity is never applied either.
                if (body.isKinematic) continue;
                body.velocity += Physics2D.gravity * (body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                // Bodies bounce only off colliders that have no Rigidbody2D, so two bodies pass
                // through each other, unlike Unity; no OnCollisionEnter2D is sent.
                foreach (Collider2D solid in body.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
                    foreach (Collider2D wall in walls) Physics2D.Collide(body, solid, wall);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A trigger pair needs no Rigidbody2D here, unlike Unity, which sends trigger
                    // messages only when one of the two colliders has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Physics2D.Overlap(a, b)) now.Add((a, b));
                }
            // Only OnTriggerEnter2D is sent, unlike Unity, which also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                foreach (Component c in a.gameObject.components.ToList()) Call(c, "OnTriggerEnter2D", b);
                foreach (Component c in b.gameObject.components.ToList()) Call(c, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        /// <summary>Calls a script's message, public or private, as Unity does; an exception is logged.</summary>
        static void Call(Component c, string message, params object[] args)
        {
            if (c.destroyed || !(c is MonoBehaviour)) return;
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo method))
                methods[(c.GetType(), message)] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        static void Awake(List<GameObject> gs)
        {
            foreach (GameObject g in gs)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Call(c, "Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(owner, body);

        /// <summary>Runs the body to its next yield; a WaitForSeconds resumes it that much later.</summary>
        static void Step(MonoBehaviour owner, IEnumerator body)
        {
            try
            {
                if (body.MoveNext()) coroutines.Add((owner, body, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(source.transform, null, map);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            Awake(map.Values.OfType<GameObject>().ToList());
            return (T)map[original];
        }

        static GameObject Copy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, layer = t.gameObject.layer };
            g.SetActive(t.gameObject.activeSelf);
            g.transform.position = t.position;
            g.transform.rotation = t.rotation;
            g.transform.SetParent(parent);
            map[t.gameObject] = g;
            map[t] = g.transform;
            foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Clone();
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children) Copy(child, g.transform, map);
            return g;
        }

        /// <summary>Fields that point into the original's hierarchy point into the clone's.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) field.SetValue(c, mapped);
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.SetParent(null);
                objects.Remove(g);
                foreach (Component c in g.components) c.destroyed = true;
            }
            else if (obj is Component component) component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
