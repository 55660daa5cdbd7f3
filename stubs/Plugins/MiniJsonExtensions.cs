// Stand-in for the MiniJSON plug-in's string extensions.
using System.Collections;

public static class MiniJsonExtensions
{
    /// <summary>
    /// The JSON object in the string as a Hashtable; null when the text is not a JSON object.
    /// </summary>
    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
