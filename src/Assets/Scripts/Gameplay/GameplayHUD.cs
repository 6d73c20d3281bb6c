/*
 * Drives the in-game HUD: it slides the power, strength and bounce upgrade buttons in and out with
 * iTween, shows the coin total and score, and runs the ball selection, new-ball, result and
 * settings panels. All progress lives in PlayerPrefs, with coins and upgrade costs as numeric
 * strings and levels as ints, so every purchase goes through UpgradeLevel and is followed by
 * refreshing labels and buttons. A rewarded-video offer lets one stat at a time be upgraded for
 * free at levels divisible by five, tracked by three sets of count, enabled and skipped fields.
 * After any upgrade or throw the checks run as count down, offer check, label reset, interactable
 * check, because each reads flags the step before writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayHUD : MonoBehaviour
{
	/// <summary>
	/// Shown and hidden together with the upgrade buttons by EnableButtons, and hidden while the
	/// ball selection screen is open.
	/// </summary>
	public GameObject _TapObj;
	public GameObject _BallSelectionScreen;
	public GameObject _ResultScreen;
	public GameObject _InstructionPanel;
	public GameObject _ballUnlockedPanel;
	public GameObject _ballUnlockedImage;

	public GameObject _TapInstructionImage;

	public Text _totalCoinsText;
	public Text _ScoreText;

	/// <summary>
	/// Children of each upgrade button are addressed by index: 0 is the level label, 2 the price
	/// label, 4 is shown at the level cap, 5 is shown while the button can't be used, and 6
	/// replaces the price while a video offer is open; child 1 is hidden at the cap.
	/// </summary>
	public Button _powerButtonObject;
	public Button _strengthButtonObject;
	public Button _bounceButtonObject;


	/// <summary>
	/// The count is set to 2 when an offer opens and loses one per OnDecreaseWatchVideoCount call;
	/// the offer closes when it reaches 0.
	/// </summary>
	private int _powerWatchVideoCount = 0;
	private int _strengthWatchVideoCount = 0;
	private int _bounceWatchVideoCount = 0;
	/// <summary>
	/// Enabled means the button upgrades by video instead of coins; OncheckWatchVideoButtonEnable
	/// opens an offer only when the other two are off, so at most one of these is true.
	/// </summary>
	private bool _powerWatchVideoEnabled = false;
	private bool _strengthWatchVideoEnabled = false;
	private bool _bounceWatchVideoEnabled = false;
	/// <summary>
	/// Skipped marks an offer that ran out unused and blocks a new offer for that stat until a coin
	/// purchase of that stat or a watched video clears it.
	/// </summary>
	private bool _powerWatchVideoSkipped = false;
	private bool _strengthWatchVideoSkipped = false;
	private bool _bounceWatchVideoSkipped = false;

	[Header("Settings panel")]
	[SerializeField]
	private GameObject _settingsPanel;
	[SerializeField]
	private GameObject _soundOnButton;
	[SerializeField]
	private GameObject _soundOffButton;
	[SerializeField]
	private GameObject _vibrateOnButton;
	[SerializeField]
	private GameObject _vibrateOffButton;

	/// <summary>
	/// Level checks use strict less-than, so power and strength stop at 130 and bounce at 60.
	/// </summary>
	private int powerMaxLevel = 130;
	private int strengthMaxLevel = 130;
	private int bounceMaxLevel = 60;

	private float _animationTime = 0.3f;//0.3 sec

	/// <summary>
	/// On a fresh save every level reads 0, and 0 % 5 == 0, so power gets a video offer at once and
	/// that offer blocks strength and bounce from getting one.
	/// </summary>
	void Start()
	{
		// The buttons slide in half a second after start; CancelInvoke in OnBallSelectionClicked
		// stops this if selection opens first.
		Invoke("EnableStartButtons", 0.5f);
		// 1 means the player has already tapped once (stored by OnTapClicked); a missing key reads
		// 0 and keeps the hint visible.
		if (PlayerPrefs.GetInt("ShowTapInstruction") == 1)
		{
			_TapInstructionImage.SetActive(false);
		}
		SetPowerText();
		SetStrengthText();
		SetBounceText();
		SetCoins();
		OncheckWatchVideoButtonEnable();
		OnResetWatchVideoButton();
		OnCheckButtonsEnableOrDisable();
		// SoundBoolean 1 means muted and 0, also what a missing key reads, means sound on; both
		// SoundHandler and the main camera's AudioSource are set so all audio follows. Any other
		// value leaves the buttons as placed in the scene.
		if (PlayerPrefs.GetInt("SoundBoolean") == 0)
		{
			_soundOnButton.gameObject.SetActive(true);
			SoundHandler.Instance.OnSoundMute(false);
			_soundOffButton.gameObject.SetActive(false);
			Camera.main.GetComponent<AudioSource>().mute = false;
		}
		if (PlayerPrefs.GetInt("SoundBoolean") == 1)
		{
			_soundOnButton.gameObject.SetActive(false);
			SoundHandler.Instance.OnSoundMute(true);
			_soundOffButton.gameObject.SetActive(true);
			Camera.main.GetComponent<AudioSource>().mute = true;
		}

		// Same 0/1 split as sound, but only the vibrate button pair is updated.
		if (PlayerPrefs.GetInt("VibrateBoolean") == 0)
		{
			_vibrateOnButton.gameObject.SetActive(true);
			_vibrateOffButton.gameObject.SetActive(false);
		}
		if (PlayerPrefs.GetInt("VibrateBoolean") == 1)
		{
			_vibrateOnButton.gameObject.SetActive(false);
			_vibrateOffButton.gameObject.SetActive(true);
		}
	}

	public void OnshowInstructionPage()
	{
		_InstructionPanel.SetActive(true);
	}

	public void CloseInstructionPage()
	{
		_InstructionPanel.SetActive(false);
	}
	void EnableStartButtons()
	{
		EnableButtons(true);
	}

	/// <summary>
	/// Tweens from the button's current anchoredPosition, so a reversal mid-slide starts where it
	/// is; true goes to x -146 and false to x 154 over _animationTime, with MovePowerUpgradeElement
	/// applying each step.
	/// </summary>
	void OnPowerUpgradeButtonEnabled(bool value)
	{
		if (value)
		{
			iTween.ValueTo(_powerButtonObject.transform.gameObject, iTween.Hash(
											   "from", _powerButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(-146, -98),
											   "time", _animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MovePowerUpgradeElement"
											  ));
		}
		else
		{
			iTween.ValueTo(_powerButtonObject.transform.gameObject, iTween.Hash(
											   "from", _powerButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(154, -98),
											   "time", _animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MovePowerUpgradeElement"
											  ));
		}
	}
	/// <summary>
	/// iTween calls this by the name given in "onupdate" on every tween step, so renaming it stops
	/// the animation.
	/// </summary>
	public void MovePowerUpgradeElement(Vector2 position)
	{
		_powerButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition = position;
	}

	/// <summary>
	/// Same tween as the power button, at y -221.5.
	/// </summary>
	void OnStrengthUpgradeButtonEnabled(bool value)
	{
		if (value)
		{
			iTween.ValueTo(_strengthButtonObject.transform.gameObject, iTween.Hash(
											   "from", _strengthButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(-146, -221.5f),
											   "time", _animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MoveStrengthUpgradeElement"
											  ));
		}
		else
		{
			iTween.ValueTo(_strengthButtonObject.transform.gameObject, iTween.Hash(
											   "from", _strengthButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(154, -221.5f),
											   "time",  _animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MoveStrengthUpgradeElement"
											  ));
		}
	}
	public void MoveStrengthUpgradeElement(Vector2 position)
	{
		_strengthButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition = position;
	}

	/// <summary>
	/// Same tween as the power button, at y -345.3.
	/// </summary>
	void OnBounceUpgradeButtonEnabled(bool value)
	{
		if (value)
		{
			iTween.ValueTo(_bounceButtonObject.transform.gameObject, iTween.Hash(
											   "from", _bounceButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(-146, -345.3f),
											   "time",_animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MoveBounceUpgradeElement"
											  ));
		}
		else
		{
			iTween.ValueTo(_bounceButtonObject.transform.gameObject, iTween.Hash(
											   "from", _bounceButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition,
											   "to", new Vector2(154, -345.3f),
											   "time", _animationTime,
											   "onupdatetarget", gameObject,
											   "onupdate", "MoveBounceUpgradeElement"
											  ));
		}
	}
	public void MoveBounceUpgradeElement(Vector2 position)
	{
		_bounceButtonObject.transform.gameObject.GetComponent<RectTransform>().anchoredPosition = position;
	}

	/// <summary>
	/// CancelInvoke stops every pending Invoke on this component: the delayed EnableStartButtons
	/// and any HideBallsPage left from closing the screen less than a second ago, which would
	/// otherwise deactivate the screen just reopened.
	/// </summary>
	public void OnBallSelectionClicked()
	{
		CancelInvoke();
		_TapObj.SetActive(false);
		_BallSelectionScreen.SetActive(true);

		// The panel's first child starts 1536 units below centre and slides up to zero.
		_BallSelectionScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, -1536, 0);
		iTween.ValueTo(_BallSelectionScreen.transform.GetChild(0).gameObject, iTween.Hash(
										   "from", _BallSelectionScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition,
										   "to", Vector3.zero,
										   "time", _animationTime,
										   "onupdatetarget", gameObject,
										   "onupdate", "MoveCallBackElement"
										  ));
	}

	/// <summary>
	/// Shared onupdate target for both the slide-in and the slide-out of the ball selection panel.
	/// </summary>
	public void MoveCallBackElement(Vector3 position)
	{
		_BallSelectionScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = position;
	}
	/// <summary>
	/// The slide-out takes 0.5 s but the screen is deactivated after 1 s, so it is already
	/// off-screen when hidden; the tap control comes back at once.
	/// </summary>
	public void BallSelectiobBackButtonClicked()
	{

		iTween.ValueTo(_BallSelectionScreen.transform.GetChild(0).gameObject, iTween.Hash(
										   "from", _BallSelectionScreen.transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition,
										   "to", new Vector3(0, -1536, 0),
										   "time", 0.5f,
										   "onupdatetarget", gameObject,
										   "onupdate", "MoveCallBackElement"
										  ));
		Invoke("HideBallsPage", 1f);

		_TapObj.SetActive(true);
	}
	public void HideBallsPage()
	{
		_BallSelectionScreen.SetActive(false);
	}

	// When player click a ball on the ball selection screen; only an unlocked ball can be selected
	public void OnBallButtonClicked(int ballNumber)
	{
		// Locked balls are ignored. A ball counts as unlocked only when BallUnlockN stores N
		// itself, e.g. BallUnlock1 = 1 as seeded by GameplayManager; a missing key reads 0.
		if (PlayerPrefs.GetInt("BallUnlock" + ballNumber) == ballNumber)
		{
			PlayerPrefs.SetInt("BallSelectedNumber", ballNumber);
			PlayerPrefs.Save();
			BallSelectiobBackButtonClicked();
		}
	}

	public void SetScore(int score)
	{
		_ScoreText.text = score + " m";
	}

	/// <summary>
	/// true shows the tap control and slides all three upgrade buttons to x -146; false hides it
	/// and slides them to x 154.
	/// </summary>
	public void EnableButtons(bool value)
	{
		_TapObj.SetActive(value);
		OnPowerUpgradeButtonEnabled(value);
		OnStrengthUpgradeButtonEnabled(value);
		OnBounceUpgradeButtonEnabled(value);
	}

	public void OnTapClicked()
	{

		// First tap ever: hides the hint and stores 1 so Start hides it on later runs.
		if (PlayerPrefs.GetInt("ShowTapInstruction") == 0)
		{
			_TapInstructionImage.SetActive(false);
			PlayerPrefs.SetInt("ShowTapInstruction", 1);
			PlayerPrefs.Save();
		}
		// Hides the tap control and slides the upgrade buttons out before BallManager starts the
		// throw.
		EnableButtons(false);
		BallManager.Instance.BallJump();
	}

	/// <summary>
	/// Below the cap it writes the level and cost; at the cap it hides the level, price and child
	/// 1, shows child 4 and makes the button non-interactable.
	/// </summary>
	public void SetPowerText()
	{
		if (PlayerPrefs.GetInt("PowerLevel") < powerMaxLevel)
		{
			_powerButtonObject.transform.GetChild(0).GetComponent<Text>().text = "Level:" + GetLevelNumber("PowerLevel");
			_powerButtonObject.transform.GetChild(2).GetComponent<Text>().text = "$" + PlayerPrefs.GetString("PowerValue");
		}
		else
		{
			_powerButtonObject.transform.GetChild(0).gameObject.SetActive(false);
			_powerButtonObject.transform.GetChild(1).gameObject.SetActive(false);
			_powerButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_powerButtonObject.transform.GetChild(4).gameObject.SetActive(true);
			_powerButtonObject.interactable = false;

		}
	}

	/// <summary>
	/// Same layout as SetPowerText, for strength.
	/// </summary>
	public void SetStrengthText()
	{
		if (PlayerPrefs.GetInt("StrengthLevel") < strengthMaxLevel)
		{
			_strengthButtonObject.transform.GetChild(0).GetComponent<Text>().text = "Level:" + GetLevelNumber("StrengthLevel");
			_strengthButtonObject.transform.GetChild(2).GetComponent<Text>().text = "$" + PlayerPrefs.GetString("StrengthValue");
		}
		else
		{
			_strengthButtonObject.transform.GetChild(0).gameObject.SetActive(false);
			_strengthButtonObject.transform.GetChild(1).gameObject.SetActive(false);
			_strengthButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_strengthButtonObject.transform.GetChild(4).gameObject.SetActive(true);
			_strengthButtonObject.interactable = false;
		}
	}

	/// <summary>
	/// Same layout as SetPowerText, for bounce.
	/// </summary>
	public void SetBounceText()
	{
		if (PlayerPrefs.GetInt("BounceLevel") < bounceMaxLevel)
		{
			_bounceButtonObject.transform.GetChild(0).GetComponent<Text>().text = "Level:" + GetLevelNumber("BounceLevel");
			_bounceButtonObject.transform.GetChild(2).GetComponent<Text>().text = "$" + PlayerPrefs.GetString("BounceValue");
		}
		else
		{
			_bounceButtonObject.transform.GetChild(0).gameObject.SetActive(false);
			_bounceButtonObject.transform.GetChild(1).gameObject.SetActive(false);
			_bounceButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_bounceButtonObject.transform.GetChild(4).gameObject.SetActive(true);
			_bounceButtonObject.interactable = false;
		}
	}

	public void SetCoins()
	{
		// TotalCoins is stored as a string, so the label shows it exactly as saved.
		_totalCoinsText.text = "$" + PlayerPrefs.GetString("TotalCoins");
	}

	public void OnCheckButtonsEnableOrDisable()
	{
		// long.Parse needs the numeric strings that GameplayManager.Awake seeds for a new player.
		long coinsValue = long.Parse(PlayerPrefs.GetString("TotalCoins"));
		// Usable when the coins cover the cost and the level is below the cap, or whenever the
		// video offer is open, since that upgrade is free. Child 5 shows exactly when it is not
		// usable; e.g. 105 coins against a cost of 110 with no offer leaves it disabled.
		if ((coinsValue >= long.Parse(PlayerPrefs.GetString("PowerValue")) && GetLevelNumber("PowerLevel") < powerMaxLevel) || _powerWatchVideoEnabled)
		{
			_powerButtonObject.interactable = true;
			_powerButtonObject.transform.GetChild(5).gameObject.SetActive(false);
		}
		else
		{
			_powerButtonObject.interactable = false;
			_powerButtonObject.transform.GetChild(5).gameObject.SetActive(true);
		}

		if ((coinsValue >= long.Parse(PlayerPrefs.GetString("StrengthValue")) && GetLevelNumber("StrengthLevel") < strengthMaxLevel) || _strengthWatchVideoEnabled)
		{
			_strengthButtonObject.interactable = true;
			_strengthButtonObject.transform.GetChild(5).gameObject.SetActive(false);
		}
		else
		{
			_strengthButtonObject.interactable = false;
			_strengthButtonObject.transform.GetChild(5).gameObject.SetActive(true);
		}

		if ((coinsValue >= long.Parse(PlayerPrefs.GetString("BounceValue")) && GetLevelNumber("BounceLevel") < bounceMaxLevel) || _bounceWatchVideoEnabled)
		{
			_bounceButtonObject.interactable = true;
			_bounceButtonObject.transform.GetChild(5).gameObject.SetActive(false);
		}
		else
		{
			_bounceButtonObject.interactable = false;
			_bounceButtonObject.transform.GetChild(5).gameObject.SetActive(true);
		}
	}

	// When player click the power upgrade button
	public void OnPowerButtonClicked()
	{
		SoundHandler.Instance.PlayUpgradeSound();
		// With an open offer it requests a rewarded video tagged "1" and the upgrade waits for
		// VideoAdsCallBack; otherwise it pays with coins, relying on OnCheckButtonsEnableOrDisable
		// having made the button interactable only when affordable.
		if (_powerWatchVideoEnabled && _powerWatchVideoCount > 0)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "1", VideoAdsCallBack);
		}
		else
		{
			UpgradeLevel("PowerValue", "PowerLevel", false);
			SetPowerText();
			SetCoins();
			// Cleared before the countdown so a later level that is a multiple of five can offer
			// power again; the four calls after it are the same refresh as
			// OnCheckLevelUpgradeWatchVideoButton.
			_powerWatchVideoSkipped = false;
			OnDecreaseWatchVideoCount();
			OncheckWatchVideoButtonEnable();
			OnResetWatchVideoButton();
			OnCheckButtonsEnableOrDisable();
		}
	}
	// When player click the strength upgrade button
	public void OnStrengthButtonClicked()
	{
		SoundHandler.Instance.PlayUpgradeSound();
		// Same flow as the power button, with request id "2".
		if (_strengthWatchVideoEnabled && _strengthWatchVideoCount > 0)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "2", VideoAdsCallBack);
		}
		else
		{
			UpgradeLevel("StrengthValue", "StrengthLevel", false);
			SetStrengthText();
			SetCoins();
			_strengthWatchVideoSkipped = false;
			OnDecreaseWatchVideoCount();
			OncheckWatchVideoButtonEnable();
			OnResetWatchVideoButton();
			OnCheckButtonsEnableOrDisable();
		}
	}
	// When player click the bounce upgrade button
	public void OnBounceButtonClicked()
	{
		SoundHandler.Instance.PlayUpgradeSound();
		// Same flow as the power button, with request id "3".
		if (_bounceWatchVideoEnabled && _bounceWatchVideoCount > 0)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "3", VideoAdsCallBack);
		}
		else
		{
			UpgradeLevel("BounceValue", "BounceLevel", false);
			SetBounceText();
			SetCoins();
			_bounceWatchVideoSkipped = false;
			OnDecreaseWatchVideoCount();
			OncheckWatchVideoButtonEnable();
			OnResetWatchVideoButton();
			OnCheckButtonsEnableOrDisable();
		}
	}

	/// <summary>
	/// The requested id names the stat the video was for ("1" power, "2" strength, "3" bounce, as
	/// sent by the click handlers). Only the status "true" grants the upgrade, without spending
	/// coins; any other status changes nothing, so the offer stays open with its count. After a
	/// grant the offer is fully cleared, with no countdown and no new offer check here.
	/// </summary>
	private void VideoAdsCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
	{
		if (receivedStatus == "true")
		{
			switch (requestedId)
			{
				case "1":
					UpgradeLevel("PowerValue", "PowerLevel", true);
					SetPowerText();
					SetCoins();
					_powerWatchVideoEnabled = false;
					_powerWatchVideoSkipped = false;
					_powerWatchVideoCount = 0;
					OnResetWatchVideoButton();
					OnCheckButtonsEnableOrDisable();
					break;
				case "2":
					UpgradeLevel("StrengthValue", "StrengthLevel", true);
					SetStrengthText();
					SetCoins();
					_strengthWatchVideoEnabled = false;
					_strengthWatchVideoSkipped = false;
					_strengthWatchVideoCount = 0;
					OnResetWatchVideoButton();
					OnCheckButtonsEnableOrDisable();
					break;
				case "3":
					UpgradeLevel("BounceValue", "BounceLevel", true);
					SetBounceText();
					SetCoins();
					_bounceWatchVideoEnabled = false;
					_bounceWatchVideoSkipped = false;
					_bounceWatchVideoCount = 0;
					OnResetWatchVideoButton();
					OnCheckButtonsEnableOrDisable();
					break;
			}
		}

	}

	/// <summary>
	/// Each count above 0 loses one; an open offer whose count is now 0 is closed and marked
	/// skipped. E.g. an offer opened with 2 survives the first call (2→1) and closes on the second.
	/// </summary>
	private void OnDecreaseWatchVideoCount()
	{
		if (_powerWatchVideoCount > 0)
		{
			_powerWatchVideoCount--;
		}
		if (!_powerWatchVideoSkipped && _powerWatchVideoEnabled && _powerWatchVideoCount == 0)
		{
			_powerWatchVideoCount = 0;
			_powerWatchVideoSkipped = true;
			_powerWatchVideoEnabled = false;
		}
		if (_strengthWatchVideoCount > 0)
		{
			_strengthWatchVideoCount--;
		}
		if (!_strengthWatchVideoSkipped && _strengthWatchVideoEnabled && _strengthWatchVideoCount == 0)
		{
			_strengthWatchVideoCount = 0;
			_strengthWatchVideoSkipped = true;
			_strengthWatchVideoEnabled = false;
		}
		if (_bounceWatchVideoCount > 0)
		{
			_bounceWatchVideoCount--;
		}
		if (!_bounceWatchVideoSkipped && _bounceWatchVideoEnabled && _bounceWatchVideoCount == 0)
		{
			_bounceWatchVideoCount = 0;
			_bounceWatchVideoSkipped = true;
			_bounceWatchVideoEnabled = false;
		}
	}

	/// <summary>
	/// Opens an offer for a stat whose level is a multiple of five and below its cap, with no
	/// count, no offer, no skipped mark, and no offer open on the other two. Stats are tried power,
	/// strength, bounce, so the first eligible wins: with power at 10 and strength at 15, only
	/// power gets one. The price label is swapped for child 6 and the count set to 2.
	/// </summary>
	private void OncheckWatchVideoButtonEnable()
	{
		if (GetLevelNumber("PowerLevel") % 5 == 0 && _powerWatchVideoCount == 0 && !_strengthWatchVideoEnabled && !_bounceWatchVideoEnabled && !_powerWatchVideoSkipped && !_powerWatchVideoEnabled && GetLevelNumber("PowerLevel") < powerMaxLevel)
		{
			_powerButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_powerButtonObject.transform.GetChild(6).gameObject.SetActive(true);
			_powerWatchVideoEnabled = true;
			_powerWatchVideoCount = 2;
		}
		if (GetLevelNumber("StrengthLevel") % 5 == 0 && _strengthWatchVideoCount == 0 && !_powerWatchVideoEnabled && !_bounceWatchVideoEnabled && !_strengthWatchVideoSkipped && !_strengthWatchVideoEnabled && GetLevelNumber("StrengthLevel") < strengthMaxLevel)
		{
			_strengthButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_strengthButtonObject.transform.GetChild(6).gameObject.SetActive(true);
			_strengthWatchVideoEnabled = true;
			_strengthWatchVideoCount = 2;
		}
		if (GetLevelNumber("BounceLevel") % 5 == 0 && _bounceWatchVideoCount == 0 && !_strengthWatchVideoEnabled && !_powerWatchVideoEnabled && !_bounceWatchVideoSkipped && !_bounceWatchVideoEnabled && GetLevelNumber("BounceLevel") < bounceMaxLevel)
		{
			_bounceButtonObject.transform.GetChild(2).gameObject.SetActive(false);
			_bounceButtonObject.transform.GetChild(6).gameObject.SetActive(true);
			_bounceWatchVideoEnabled = true;
			_bounceWatchVideoCount = 2;
		}
	}

	/// <summary>
	/// Restores the price label and hides child 6 for each stat with no count, no offer and a level
	/// below its cap; stats at the cap keep the layout set by the Set*Text methods.
	/// </summary>
	private void OnResetWatchVideoButton()
	{
		// While Upgrade power button new upgrade avalaible to purchase
		if (_powerWatchVideoCount == 0 && !_powerWatchVideoEnabled && GetLevelNumber("PowerLevel") < powerMaxLevel)
		{
			_powerButtonObject.transform.GetChild(2).gameObject.SetActive(true);
			_powerButtonObject.transform.GetChild(6).gameObject.SetActive(false);
		}

		// While upgrade strength button ,new upgrade is avalable to purchase
		if (_strengthWatchVideoCount == 0 && !_strengthWatchVideoEnabled && GetLevelNumber("StrengthLevel") < strengthMaxLevel)
		{
			_strengthButtonObject.transform.GetChild(2).gameObject.SetActive(true);
			_strengthButtonObject.transform.GetChild(6).gameObject.SetActive(false);
		}

		// While upgrade bounce button,new upgrade is avalable to purchase
		if (_bounceWatchVideoCount == 0 && !_bounceWatchVideoEnabled && GetLevelNumber("BounceLevel") < bounceMaxLevel)
		{
			_bounceButtonObject.transform.GetChild(2).gameObject.SetActive(true);
			_bounceButtonObject.transform.GetChild(6).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A missing level key reads 0, the starting level.
	/// </summary>
	private int GetLevelNumber(string keyLevel)
	{
		return PlayerPrefs.GetInt(keyLevel);
	}

	/// <summary>
	/// The same four-step refresh the coin purchases run, without buying; each call counts an open
	/// offer down by one.
	/// </summary>
	public void OnCheckLevelUpgradeWatchVideoButton()
	{
		OnDecreaseWatchVideoCount();
		OncheckWatchVideoButtonEnable();
		OnResetWatchVideoButton();
		OnCheckButtonsEnableOrDisable();
	}

	/// <summary>
	/// Rate applied to the cost: 10% below level 50, 5% from level 50 on.
	/// </summary>
	private int GetPercentageValue(string keyLevel)
	{
		int value = 10;
		if (PlayerPrefs.GetInt(keyLevel) >= 50)
		{
			value = 5;
		}
		else
		{
			value = 10;
		}
		return value;
	}

	/// <summary>
	/// The level is raised before the cost grows, so GetPercentageValue sees the new level. Growth
	/// is cost * rate / 100 in integer math: cost 100 at level 0 gives level 1 and cost 110; going
	/// from 49 to 50 already uses 5%, so 1000 becomes 1050; 115 at 10% adds 11, giving 126.
	/// </summary>
	private void UpgradeLevel(string keyValue, string keyLevel, bool isWatchVideo)
	{
		long coinsValue = long.Parse(PlayerPrefs.GetString("TotalCoins"));
		// When watch the video don't need to reduce the amount of coins
		if (!isWatchVideo)
		{
			coinsValue = coinsValue - long.Parse(PlayerPrefs.GetString(keyValue));
		}
		// Setting new amount of coins to PlayerPrefs
		PlayerPrefs.SetString("TotalCoins", coinsValue.ToString());
		// Increasing level number
		PlayerPrefs.SetInt(keyLevel, PlayerPrefs.GetInt(keyLevel) + 1);
		// Read after the coin deduction, which used the old cost.
		long levelValue = long.Parse(PlayerPrefs.GetString(keyValue));
		PlayerPrefs.SetString(keyValue, (levelValue + ((levelValue * GetPercentageValue(keyLevel)) / 100)).ToString());
		PlayerPrefs.Save();
	}

	public void NewBallUnlockedPanel()
	{
		_ballUnlockedPanel.gameObject.SetActive(true);
		// NewBallUnlockedIndex holds a ball number counted from 1, like the BallUnlockN keys.
		_ballUnlockedImage.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = BallManager.Instance._sprits[PlayerPrefs.GetInt("NewBallUnlockedIndex") - 1];// minus one index to array scale
	}

	public void OnEquipButtonClicked()
	{
		// Makes the new ball the selected one, clears the NewBallUnlocked flag, then continues to
		// game over.
		_ballUnlockedPanel.gameObject.SetActive(false);
		PlayerPrefs.SetInt("NewBallUnlocked", 0);
		PlayerPrefs.SetInt("BallSelectedNumber", PlayerPrefs.GetInt("NewBallUnlockedIndex"));
		BallManager.Instance.ShowGameOver();
	}
	public void OnCancelButtonClicked()
	{
		// Same as equipping, but keeps the currently selected ball.
		_ballUnlockedPanel.gameObject.SetActive(false);
		PlayerPrefs.SetInt("NewBallUnlocked", 0);
		BallManager.Instance.ShowGameOver();
	}

	// When player click the result screen's continue button: the throw's distance is added to the coins
	public void OnContinueButtonClicked()
	{
		// TempDist is an int added to the long total, then saved back as a string.
		long coinsValue = long.Parse(PlayerPrefs.GetString("TotalCoins")) + PlayerPrefs.GetInt("TempDist");
		PlayerPrefs.SetString("TotalCoins", coinsValue.ToString());
		PlayerPrefs.Save();
		SetCoins();
		// Closes the result popup and resets the ball for the next throw.
		BallManager.Instance.OnShowGameOverPopup(false);
		BallManager.Instance.ResetBall();
	}

	public void SettingsPanelButtonClicked()
	{
		_settingsPanel.SetActive(true);
	}

	// This function is called from sound buttons
	public void SoundOnOrOff(int index)
	{
		// 1 mutes and saves; any other index unmutes, matching the 0/1 meaning Start reads.
		if (index == 1)
		{
			PlayerPrefs.SetInt("SoundBoolean", 1);
			PlayerPrefs.Save();
			SoundHandler.Instance.OnSoundMute(true);
			_soundOnButton.gameObject.SetActive(false);
			_soundOffButton.gameObject.SetActive(true);
			Camera.main.GetComponent<AudioSource>().mute = true;
		}
		else
		{
			PlayerPrefs.SetInt("SoundBoolean", 0);
			PlayerPrefs.Save();
			SoundHandler.Instance.OnSoundMute(false);
			_soundOnButton.gameObject.SetActive(true);
			_soundOffButton.gameObject.SetActive(false);
			Camera.main.GetComponent<AudioSource>().mute = false;
		}
	}

	// This function is called from vibrate buttons
	public void VibrateOnOrOff(int index)
	{
		// Same 1/other split as SoundOnOrOff; only the saved flag and the button pair change.
		if (index == 1)
		{
			PlayerPrefs.SetInt("VibrateBoolean", 1);
			PlayerPrefs.Save();
			_vibrateOnButton.gameObject.SetActive(false);
			_vibrateOffButton.gameObject.SetActive(true);
		}
		else
		{
			PlayerPrefs.SetInt("VibrateBoolean", 0);
			PlayerPrefs.Save();
			_vibrateOnButton.gameObject.SetActive(true);
			_vibrateOffButton.gameObject.SetActive(false);
		}
	}

	//When click the Setting back button
	public void SettingsBackButton()
	{
		_settingsPanel.SetActive(false);
	}



}
