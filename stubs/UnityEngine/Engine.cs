// Stand-in for the Unity engine: the host's side, which owns the scene, the frames and the quit request.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static string active, pending;
        public static bool quit;
    }
}
