using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common.Project;

/// <summary>
/// Shows the unlocks a level-up has just reached. Each level-up that reaches some gives one
/// panel; panels wait in a queue and the next one shows when the current one is closed.
/// </summary>
public class UnlockShowCanvasController : MonoSingleton<UnlockShowCanvasController>
{
    public Text UnlockText;

    Queue<string> mUnlockTexts = new Queue<string>();

    // The shown panel is drawn each frame, so unlocks added before this object woke are drawn
    // once it wakes.
    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (mUnlockTexts.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        UnlockText.text = mUnlockTexts.Peek();
    }

    public void AddUnlockDatas(List<UnlockData> datas)
    {
        // Most level-ups reach no unlock and show nothing.
        if (datas.Count == 0)
        {
            return;
        }

        StringBuilder text = new StringBuilder();
        foreach (UnlockData data in datas)
        {
            if (text.Length > 0)
            {
                text.Append("\n");
            }
            text.Append(Singleton<LocalizationManager>.GetInstance().GetString(data.name));
            text.Append(": ");
            text.Append(Singleton<LocalizationManager>.GetInstance().GetString(data.context));
        }
        mUnlockTexts.Enqueue(text.ToString());
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        mUnlockTexts.Dequeue();
        Refresh();
    }
}
