// Stand-in for Unity's UnityEngine.Resources (engine not available here): the host registers the assets a Resources folder would hold.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) && asset ? asset : null;

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(typeof(T)))
                return g.GetComponent(typeof(T)) as T;
            return asset as T;
        }

        // A registered GameObject becomes an asset (a prefab): not in the scene, its scripts get no messages.
        public static void Register(string path, Object asset) // host/test only
        {
            assets[path] = asset;
            if (asset is GameObject g)
            {
                g.assetRoot = true;
                g.UpdateRunning();
            }
        }

        public static void Clear() // host/test only
        {
            assets.Clear();
        }
    }
}
