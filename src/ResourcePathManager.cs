/*
 * Both path conversions return an empty string, whatever path is given.
 */
using UnityEngine;

public class ResourcePathManager
{
    public static string PathToABName(string path)
    {
        return string.Empty;
    }

    public static string PathToEditorPath(string path)
    {
        return string.Empty;
    }
}
