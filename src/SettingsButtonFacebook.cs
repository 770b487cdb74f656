/*
 * Settings button that logs the player in to or out of Facebook and mirrors the login state in its
 * animator and label. While enabled, it listens for the SDK's init and login events to refresh
 * itself. Nothing changes until FB.IsInitialized is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class SettingsButtonFacebook : MonoBehaviour{
	private Animator anim;
	private Text textButton;

    public Image image;
    public Sprite fbLogin;
    public Sprite fbLogout;

    public Text buttonText;

    void OnEnable () {
		anim = gameObject.transform.GetComponent<Animator>();
	
		// Uses the first child Text found as the label; AdjustText is called on it after every
		// change.
		textButton = gameObject.transform.GetComponentsInChildren<Text> ()[0];

		EventManager.StartListening ("FacebookLoginComplete", OnLoginComplete);
		EventManager.StartListening ("FacebookInitComplete", OnInitComplete);

		UpdateButtonStatus ();
	}

	/// <summary>
	/// Logging out updates the label at once. A login attempt leaves the label alone until
	/// FacebookLoginComplete triggers UpdateButtonStatus.
	/// </summary>
	private void ToggleDelayed(){
        
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn)
            {
                FacebookController.Instance.CallLogout();

                anim.SetTrigger("Normal");
                textButton.text = MyboxLocaleController.Instance.Translate("connect");
            }
            else
            {
                FacebookController.Instance.CallLogin();
            }
        }

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();
	}

	public void Toggle () {
        SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("ToggleDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	void OnDisable(){
		EventManager.StopListening ("FacebookLoginComplete", OnLoginComplete);
		EventManager.StopListening ("FacebookInitComplete", OnInitComplete);
	}

	void OnLoginComplete (GameEventArg evt){
		UpdateButtonStatus ();
	}
	void OnInitComplete (GameEventArg evt){
		UpdateButtonStatus ();
	}

	/// <summary>
	/// The Pressed state means logged in and the label offers logout; Normal offers connect.
	/// </summary>
	private void UpdateButtonStatus(){

        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn)
            {
                anim.SetTrigger("Pressed");
                textButton.text = MyboxLocaleController.Instance.Translate("logout");
            }
            else
            {
                anim.SetTrigger("Normal");
                textButton.text = MyboxLocaleController.Instance.Translate("connect");
            }
        }

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();
	}



}
