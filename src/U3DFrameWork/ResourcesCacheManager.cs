using System.Collections.Generic;
using UnityEngine;

namespace U3DFrameWork
{
    /// <summary>
    /// Loads prefabs through Resources once, keeps them by path, and makes live copies of them.
    /// </summary>
    public class ResourcesCacheManager
    {
        private static ResourcesCacheManager m_instance;

        private readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

        public static ResourcesCacheManager instance()
        {
            if (m_instance == null)
            {
                m_instance = new ResourcesCacheManager();
            }
            return m_instance;
        }

        /// <summary>
        /// A new copy of the prefab path + name, named after it; null when there is no such prefab.
        /// </summary>
        public GameObject CreateWithGameObject(string path, string name)
        {
            string key = path + name;
            Object prefab;
            if (!m_cache.TryGetValue(key, out prefab) || prefab == null)
            {
                prefab = Resources.Load(key);
                m_cache[key] = prefab;
            }
            if (prefab == null)
            {
                Debug.LogError("ResourcesCacheManager:: no prefab " + key);
                return null;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = name;
            return go;
        }
    }
}
