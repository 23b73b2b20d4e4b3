// Stand-in for Unity's UnityEngine.UI.Text: no font rendering, sizes estimated from the text length.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    longest = System.Math.Max(longest, line.Length);
                }
                return longest * 14 * 0.5f; // default font size 14, a character about half as wide
            }
        }
    }
}
