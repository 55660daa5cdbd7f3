// Stand-in for Unity's TextMesh: the text and its look (nothing is drawn).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "Hello World";
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private int m_FontSize;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }
}
