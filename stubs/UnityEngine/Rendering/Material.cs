// Stand-in for Unity's UnityEngine.Material (engine not available here; nothing is rendered): keeps its properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Scales are kept, but this stub has no GetTextureScale to read them back, unlike Unity's
        /// Material.
        /// </summary>
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
    }
}
