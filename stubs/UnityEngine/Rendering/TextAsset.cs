// Stand-in for Unity's UnityEngine.TextAsset (engine not available here).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }
}
