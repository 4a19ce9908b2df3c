// Stand-in for the engine (UnityEngine): Resources, answering with the assets the host registered under a path.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> registered = new List<(string, Object)>();

        public static T Load<T>(string path) where T : Object => registered.Where(r => r.path == path).Select(r => r.asset).OfType<T>().FirstOrDefault();
        public static T[] LoadAll<T>(string path) where T : Object =>
            registered.Where(r => path == "" || r.path == path || r.path.StartsWith(path.TrimEnd('/') + "/")).Select(r => r.asset).OfType<T>().ToArray();
    }
}
