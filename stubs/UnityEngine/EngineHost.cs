// Stand-in for the engine's player loop, for the host program and the tests: it keeps the live
// objects, runs frames (Awake, Start, FixedUpdate, Update, coroutines), loads a new scene, holds
// the registered prefabs, the Resources folder and what the view rests on.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static float s_fixedTime;

        /// <summary>The folder Resources.Load reads text assets from.</summary>
        public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The object the centre of the view rests on, or null.</summary>
        public static GameObject gazeTarget;

        /// <summary>Exceptions thrown by scripts, which the engine logs and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static void Add(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static void Remove(GameObject go)
        {
            s_objects.Remove(go);
        }

        internal static void Report(MonoBehaviour b, string method, Exception e)
        {
            errors.Add(e);
            Console.WriteLine("[exception] " + b.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
        }

        /// <summary>The live objects, roots and children, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> objects
        {
            get { return s_objects; }
        }

        /// <summary>The index-th live object of that name, active or not; null when none.</summary>
        public static GameObject Find(string name, int index = 0)
        {
            foreach (GameObject go in s_objects)
            {
                if (go.name == name && index-- == 0)
                {
                    return go;
                }
            }
            return null;
        }

        public static T FindComponent<T>() where T : Component
        {
            foreach (GameObject go in s_objects)
            {
                T c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Takes the object out of the scene and keeps it as a prefab for Resources.Load.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            foreach (GameObject go in AllIn(prefab))
            {
                s_objects.Remove(go);
            }
            prefabs[path] = prefab;
        }

        private static List<GameObject> AllIn(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
            {
                foreach (Transform child in all[i].transform.children)
                {
                    all.Add(child.gameObject);
                }
            }
            return all;
        }

        internal static List<MonoBehaviour> Behaviours(GameObject root, bool activeOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in root == null ? new List<GameObject>(s_objects) : AllIn(root))
            {
                if (activeOnly && !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        /// <summary>Runs one frame of dt seconds over the behaviours active at its start.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            List<MonoBehaviour> frame = Behaviours(null, true);
            foreach (MonoBehaviour b in frame)
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            }
            foreach (MonoBehaviour b in frame)
            {
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            for (s_fixedTime += dt; s_fixedTime >= Time.fixedDeltaTime; s_fixedTime -= Time.fixedDeltaTime)
            {
                Each(frame, "FixedUpdate");
            }
            Each(frame, "Update");
            foreach (MonoBehaviour b in frame)
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.TickRoutines();
                }
            }
        }

        private static void Each(List<MonoBehaviour> frame, string method)
        {
            foreach (MonoBehaviour b in frame)
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.Call(method);
                }
            }
        }

        /// <summary>Runs frames of dt seconds until that much time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt)
            {
                Step(dt);
            }
        }

        /// <summary>Loads an empty scene: every object but those kept by DontDestroyOnLoad goes.</summary>
        public static void LoadScene()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    Object.Destroy(go);
                }
            }
        }

        /// <summary>Destroys everything and starts the clock, prefs, prefabs and gaze afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    Object.Destroy(go);
                }
            }
            foreach (GameObject prefab in prefabs.Values)
            {
                Object.Destroy(prefab);
            }
            prefabs.Clear();
            PlayerPrefs.ints.Clear();
            errors.Clear();
            gazeTarget = null;
            Time.time = 0;
            Time.frameCount = 0;
            s_fixedTime = 0;
        }
    }
}
