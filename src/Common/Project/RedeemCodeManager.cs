/*
 * Drives a redeem-code panel. OnRedeemCode sends the typed code with the player's id and session
 * to the server, and the response handler credits gold gifts and shows the server's message. Each
 * time the panel is enabled it loads a notice image, first from the app's bundled files and, if
 * that fails, from NoticeImageDownloadURL, writing the downloaded copy to disk on Android and iOS.
 */
using Common.Base;
using Common.UI;
using msg;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Project{
    public class RedeemCodeManager:MonoBehaviour
    {
        public string NoticeImageName;
        public string NoticeImageDownloadURL;
        public InputField RedeemCodeInput;
        public Image NoticeImage;
        void Start()
        {
        
        }
        public void OnRedeemCode()
        {
            string code = RedeemCodeInput.text;
            c2s_redeem_code req = new c2s_redeem_code();
            req.player_id = PlayerModel.GetInstance().id;
            req.session = PlayerModel.GetInstance().session;
            req.code = code;
            // The reply arrives later through OnRedeemCodeResponse; nothing here waits for it.
            ShortConnectManager.GetInstance().Send(eCODE.C2S_REDEEM_CODE, req, OnRedeemCodeResponse);
        }
        private void OnRedeemCodeResponse(NetPackage pkg)
        {
            s2c_redeem_code res = pkg.GetProtoData<s2c_redeem_code>();
            // State 1 is handled as success; any other state only shows the message.
            if (res.state == 1)
            {
                foreach (redeem_gift gift in res.gifts)
                {
                    // Only gifts of type 1 are credited, as gold tagged "redeem"; other gift types
                    // are ignored here.
                    if (gift.type == 1)
                    {
                        AllMoney.GetInstance().AddGold(gift.count,"redeem");
                    }
                }
                MessageBoxController.ShowMessage(res.msg);
            }
            else
            {
                MessageBoxController.ShowMessage(res.msg);
            }
        }
        public void OnClose()
        {
            gameObject.SetActive(false);
        }
        void OnEnable()
        {
            // Runs on every enable, so reopening the panel loads the image again.
            StartCoroutine(LoadImage());
        }
        IEnumerator LoadImage()
        {
            string url = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                url = "jar:file://" + Application.dataPath + "!/assets/" + NoticeImageName;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = "file://" + Application.dataPath + "/Raw/" + NoticeImageName;
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                url = "file://" + Application.dataPath + "/StreamingAssets/" + NoticeImageName;
            }
            else
            {
                url = Application.dataPath + "/StreamingAssets/" + NoticeImageName;
            }
            WWW loader = new WWW(url);
            yield return loader;
            if(loader != null && string.IsNullOrEmpty(loader.error))
            {
                Texture2D t = loader.texture;
                if (t != null)
                {
                    // The sprite covers the whole texture, and the pivot (0.5, 0.5) centers it.
                    Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                    NoticeImage.sprite = s;
                }
            }
            else
            {
                // The remote copy is fetched only when the local load reported an error.
                loader = new WWW(NoticeImageDownloadURL);
                yield return loader;
                if (loader != null && string.IsNullOrEmpty(loader.error))
                {
                    Texture2D t = loader.texture;
                    if (t != null)
                    {
                        Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                        NoticeImage.sprite = s;
                        if (Application.platform == RuntimePlatform.Android
                            || Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            // Saves the downloaded texture as PNG to the same path string the
                            // local attempt used.
                            byte[] bytes = t.EncodeToPNG();
                            System.IO.File.WriteAllBytes(url, bytes);
                        }
                    }
                }
            }
        }

        void Update()
        {
        
        }
    }
}
