/*
 * Checks the account-binding form before saving it. OnSubmit tests the user name, then the
 * password characters, then the password length, then whether the two passwords match. The first
 * failure shows a localized message and stops. Only when every check passes are the name and first
 * password written to the PlayerModel singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.UI;
using msg;
using Common.Base;
using Common.Project;
using System.Text.RegularExpressions;

public class BindingAccountPanelController : MonoBehaviour {

    public InputField PlayerName;
    public InputField Password1;
    public InputField Password2;

    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    public void OnSubmit()
    {
        string userName = PlayerName.text;

        Regex regEmail = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
        // This also matches an empty string, so the Length < 8 test is what rejects empty or short
        // numbers. For example, "1234567" fails.
        Regex regPhone = new Regex(@"^[0-9]*$");
        Regex regPassword = new Regex(@"^[A-Za-z0-9]+$");

        if (!regEmail.IsMatch(userName))
        {
            if (!regPhone.IsMatch(userName) || userName.Length < 8)
            {
                MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("email_or_phone_only"));
                return;
            }
        }

        if (!regPassword.IsMatch(Password1.text))
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("password_char_number_only"));
            return;
        }

        // The allowed range is 3 to 16 characters inclusive. An empty password has already failed
        // the character check above.
        if (Password1.text.Length < 3 || Password1.text.Length > 16)
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("password_more_than_3"));
            return;
        }

        if (Password1.text != Password2.text)
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("password_not_match"));
            return;
        }

        // The name is stored exactly as typed, including any surrounding spaces that the email
        // pattern allowed.
        Singleton<PlayerModel>.GetInstance().playerName = userName;
        Singleton<PlayerModel>.GetInstance().password = Password1.text;
    }
}
