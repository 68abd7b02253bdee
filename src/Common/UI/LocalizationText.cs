using UnityEngine.UI;

namespace Common.UI
{
    /// <summary>
    /// A Text whose content the game sets from the string table.
    /// </summary>
    public class LocalizationText : Text
    {
    }
}
