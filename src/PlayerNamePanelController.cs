/*
 * Profile panel for the nickname, avatar and sound settings. Start builds eight avatar tiles and
 * wires the music and sound switches to AudioPlayer. It then selects the player's avatar, or tile
 * 1 when none is set. A tile click returns as E_SELECT_AVATAR and only moves the local selection.
 * Nothing is saved until OnSubmit sends the nickname, the avatar id and the gold and angel totals,
 * and PlayerModel changes only on a successful reply.
 */
using Common.Base;
using Common.Event;
using Common.Project;
using Common.UI;
using msg;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNamePanelController : MonoBehaviour
{
    public GameObject AvatarContainer;
    public InputField NicknameText;
    public Button BindingButton;
    public Text BindingAccountText;
    public Text BindingLabelText;
    public BindingAccountPanelController BindingController;
    public SwitchController MusicSwitch;
    public SwitchController AudioSwitch;

    PlayerAvatarItemController[] mAvatarItems;
    int mAvatarId;
	// Use this for initialization
	void Start ()
    {
        Messenger.AddListener<int>(EventType.E_SELECT_AVATAR, OnSelectAvatar);

        MusicSwitch.SwitchCallback = OnMusicSwitch;
        AudioSwitch.SwitchCallback = OnAudioSwitch;

        // Tile i (1 to 8) goes to slot i-1, matching the avatar ids and the "avatar_{i}" textures.
        mAvatarItems = new PlayerAvatarItemController[8];
        //init avatars
        for (int i = 1; i <= 8; i++ )
        {
            GameObject item = Instantiate(ResourceLoader.LoadResource<GameObject>("UI/avatar_item", true));
            item.GetComponent<PlayerAvatarItemController>().Init(i, false);
            item.transform.SetParent(AvatarContainer.transform);
            item.transform.localScale = Vector3.one;
            mAvatarItems[i - 1] = item.GetComponent<PlayerAvatarItemController>();
        }

        mAvatarId = PlayerModel.GetInstance().avatarId;
        if(mAvatarId <= 0)
        {
            // An unset avatar (0 or less) becomes 1, which is also what OnSubmit would send.
            OnSelectAvatar(1);
        }

        UpdateUI();

        MusicSwitch.SetSwitch(MonoSingleton<AudioPlayer>.GetInstance().enableMusic);
        AudioSwitch.SetSwitch(MonoSingleton<AudioPlayer>.GetInstance().enableAudio);

        if (!string.IsNullOrEmpty(PlayerModel.GetInstance().nickname))
        {
            // Once a nickname exists the field is locked, so this panel sets the nickname only
            // once.
            NicknameText.interactable = false;
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<int>(EventType.E_SELECT_AVATAR, OnSelectAvatar);
    }

    void OnSelectAvatar(int id)
    {
        mAvatarId = id;
        UpdateUI();
    }

    void OnMusicSwitch(bool open)
    {
        MonoSingleton<AudioPlayer>.GetInstance().enableMusic = open;
        // Only turning music on calls StartBGM; turning it off just clears the flag.
        if(open)
        {
            MonoSingleton<AudioPlayer>.GetInstance().StartBGM();
        }
    }

    void OnAudioSwitch(bool open)
    {
        MonoSingleton<AudioPlayer>.GetInstance().enableAudio = open;
    }

    void UpdateUI()
    {
        //update avatars
        foreach(PlayerAvatarItemController item in mAvatarItems)
        {
            // All tiles are cleared first, so at most one shows as selected.
            item.selected = false;
        }

        if(mAvatarId>0)
        {
            // mAvatarId must be 1 to 8 here; a value above 8 would index past the eight tiles.
            mAvatarItems[mAvatarId - 1].selected = true;
        }else
        {
            mAvatarItems[0].selected = true;
        }

        if(!string.IsNullOrEmpty(PlayerModel.GetInstance().nickname))
        {
            NicknameText.text = PlayerModel.GetInstance().nickname;
        }

        //update account
        if (string.IsNullOrEmpty(PlayerModel.GetInstance().playerName))
        {
            BindingButton.gameObject.SetActive(true);
            BindingLabelText.gameObject.SetActive(false);
            BindingAccountText.gameObject.SetActive(false);
        }
        else
        {
            BindingButton.gameObject.SetActive(false);
            BindingLabelText.gameObject.SetActive(true);
            BindingAccountText.gameObject.SetActive(true);
            BindingAccountText.text = PlayerModel.GetInstance().playerName;
        }

        //隐藏绑定微信按钮
        BindingButton.gameObject.SetActive(false);
        // These lines run after the branch above, so the binding button and account texts end
        // hidden whatever playerName holds.
        BindingLabelText.gameObject.SetActive(false);
        BindingAccountText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void OnBinding()
    {
        BindingController.gameObject.SetActive(true);
    }

    public void OnSubmit()
    {
        if(!PlayerModel.GetInstance().IsLogin())
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("check_network_first"));
            return;
        }

        // Example: an empty field or one with 17 characters is rejected, and 1 to 16 pass; Length
        // counts UTF-16 code units.
        if (NicknameText.text.Length > 16 || NicknameText.text.Length < 1)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("nickname_1_16_char"));
            return;
        }

        c2s_update_player_info request = new c2s_update_player_info();
        request.player_id = PlayerModel.GetInstance().id;
        request.session = PlayerModel.GetInstance().session;
        request.nickname = NicknameText.text;
        request.coin = AllMoney.GetInstance().GetAllGold();
        request.angle = AllMoney.GetInstance().GetAllAngel();
        request.avatar_id = mAvatarId;
        MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_update_player_info>((int)ID.ID_c2s_update_player_info, request, OnResponse);
    }

    void OnResponse(NetPackage package)
    {
        s2c_update_player_info data = package.GetProtoData<s2c_update_player_info>();

        // Only these three states are handled; any other reply shows nothing and changes nothing.
        if(data.state==(int)ErrorCode.ECE_SUCCESS)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("set_player_info_success"));
            PlayerModel.GetInstance().nickname = data.nickname;
            // The model takes the values returned by the server, not the field contents.
            PlayerModel.GetInstance().avatarId = data.avatar_id;
        }
        else if(data.state==(int)ErrorCode.ECE_NICKNAME_REPEATED)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("nick_repeat"));
        }else if(data.state == (int)ErrorCode.ECE_NICKNAME_ILLEGAL)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("nick_not_legal"));
        }
    }

}
