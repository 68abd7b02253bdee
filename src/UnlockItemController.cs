using UnityEngine;
using UnityEngine.UI;
using Common.Project;

/// <summary>
/// One row in the unlock list: the business (or all businesses), the unlock, the level that
/// reaches it, and a mark once reached.
/// </summary>
public class UnlockItemController : MonoBehaviour
{
    public Text TName;
    public Text TContext;
    public Text TLevel;
    public GameObject TReached;

    public void Init(UnlockData data)
    {
        TName.text = LocalizationManager.GetInstance().GetString(data.name);
        TContext.text = LocalizationManager.GetInstance().GetString(data.context);
        TLevel.text = data.unlockLevel.ToString();
        TReached.SetActive(data.unlock);
    }
}
