// Stand-in for Unity's GUILayoutOption: a layout request such as ExpandWidth.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string m_Type;
        internal readonly object m_Value;

        internal GUILayoutOption(string type, object value)
        {
            m_Type = type;
            m_Value = value;
        }
    }
}
