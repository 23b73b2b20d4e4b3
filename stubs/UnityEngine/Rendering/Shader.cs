// Stand-in for Unity's UnityEngine.Shader (engine not available here; nothing is rendered): a named handle.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s) || s == null)
            {
                shaders[name] = s = new Shader { name = name };
            }
            return s;
        }
    }
}
