/*
 * One avatar tile in the profile panel. Init loads "Textures/avatar_{index}" and records the
 * index. A click only broadcasts E_SELECT_AVATAR with that index; the owning panel sets the
 * highlight through the selected property.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Project;
using Common.Event;

public class PlayerAvatarItemController : MonoBehaviour
{
    public Image AvatarImage;
    public Image AvatarBack;

    int mIndex;
    bool mSelected;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init(int index, bool selected)
    {
        string path = string.Format("Textures/avatar_{0}", index);
        AvatarImage.sprite = ResourceLoader.LoadResource<Sprite>(path, false);

        mIndex = index;
        mSelected = selected;
        UpdateUI();
    }

    public void OnClick()
    {
        Messenger.Broadcast<int>(EventType.E_SELECT_AVATAR, mIndex);
    }

    public bool selected
    {
        get
        {
            return mSelected;
        }
        set
        {
            mSelected = value;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        if(mSelected)
        {
            AvatarBack.color = new Color(1, 1, 1, 1);
        }else
        {
            // Unselected tiles keep their back image but fade it to 20% opacity.
            AvatarBack.color = new Color(1, 1, 1, 0.2f);
        }
    }
}
