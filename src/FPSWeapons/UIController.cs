/*
 * Acts as the gameplay UI hub. On Awake it registers itself and the inventory panel with
 * GameController. On-screen buttons become flags on the player settings, and screens are switched
 * on and off by type. It also animates the weapon icon, shows the kill counter and a shield
 * countdown, and keeps cash and gold in PlayerPrefs. It runs the mission popup, whose Yes and No
 * buttons raise events that other components subscribe to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace FPSWeapons
{
	using Advertisements;
	public class UIController : MonoBehaviour 
	{
		#region CLASSES
		/// <summary>
		/// SetScreen toggles every entry whose type matches, so one type can cover several objects.
		/// </summary>
		[System.Serializable] public class MenuScreen
		{
			public enum Type{FPSHUD,SkyDiverHUD,Pause, GameComplete, GameFail,InventoryPanel};
			public string screenName; // REFERENCE
			public GameObject screen; // REFERENCE
			public Type screenType; // REFERENCE
		}

		/// <summary>
		/// ShowCustomPopUp indexes missionTypes by the integer it is given; MissionHandler passes
		/// the MissionType value.
		/// </summary>
		[System.Serializable] private class CustomPopUp
		{
			public GameObject mainObj;
			public Text titleText;
			public Text buttonText;
			public List<GameObject> missionTypes;
		}
		#endregion

		#region DELEGATES
		public delegate void CustomPopUpEvent();
		#endregion

		#region EVENTS
		public event CustomPopUpEvent CustomPopUpEventYes;
		public event CustomPopUpEvent CustomPopUpEventNO;
		#endregion
		private GameController.PlayerSettings playerSettings;
		public List<MenuScreen> menuScreens;
		private InventorySystem ivSystem;
		[SerializeField] private Loading loading;
		/// <summary>
		/// The icon flight ends when elapsed time times this value reaches 1; for example, 4 gives
		/// 0.25 s.
		/// </summary>
		[RangeAttribute(0.1f, 10.0f)]
		[SerializeField] private float IconSpeed = 2f;
		[SerializeField] private List<Sprite> iconSprites;
		[SerializeField] private Image iconImage;
		private int currentIconIndex = 0;
		private Vector3 startPos;
		private Vector3 endPos;
		private float animTempTime;
		/// <summary>
		/// Icon to put back once the flight ends.
		/// </summary>
		private int tempIconIndex;
		/// <summary>
		/// Resting position of the icon, captured in Start; each flight ends by snapping back to
		/// it.
		/// </summary>
		private Vector3 tempPosition;
		[SerializeField] private GameObject weaponIndicator;
		[SerializeField] private GameFailed missionFailed;
		[SerializeField] private MissionCompleted missionCompleted;
		[SerializeField] Text killCountText;
		[SerializeField] Text shieldTime;
		/// <summary>
		/// Total shield length in seconds. Extra shields add to it, and ShieldTime counts
		/// currentTime up to it.
		/// </summary>
		float maxShieldTime;
		float currentTime;
		bool isShieldON = false;
		[SerializeField] private CustomPopUp customPopup;
		[SerializeField] private Image crossHairImage;

		#region UNITY CALLBACKS
		private void Awake()
		{
			GameController.Instance.uiController = this;
			playerSettings = GameController.Instance.playerSettings;
			// Finds the InventoryPanel screen and publishes its InventorySystem. If several
			// entries have that type, the last one wins.
			for (int i =0 ; i < menuScreens.Count ; i++)
			{
				if(menuScreens[i].screen)
				{
					if(menuScreens[i].screenType.Equals(MenuScreen.Type.InventoryPanel))
					{
						ivSystem = menuScreens[i].screen.GetComponent<InventorySystem>();
						GameController.Instance.inventory = ivSystem;
					}
				}

			}
			SoundController.Instance.PlayMusic(SoundController.SoundType.GamePlay);
			AdsManager.Instance.HideBanner();

		}

		private void Start()
		{
			tempPosition = iconImage.transform.position;
			AdsManager.Instance.SetCanvas (gameObject);
			// Adds 1 to a counter stored under RemoveAdsPopUp each time this UI starts; the first
			// start stores 2, since the default is 1.
			PlayerPrefs.SetInt("RemoveAdsPopUp",PlayerPrefs.GetInt("RemoveAdsPopUp",1) + 1);
		}
		#endregion

		#region UI EVENTS
		public void OnGrenadeButton(bool isClick)
		{
			playerSettings.throwGrenade = isClick;
		}

		public void OnCrouchButton()
		{
			playerSettings.crouch = true;
		}
		public void OnAimButton()
		{
			// Unlike the other input handlers, this one toggles the aim flag on each press.
			playerSettings.aim = !playerSettings.aim;
		}

		public void OnFire1Button(bool isClick)
		{
			playerSettings.fire1 = isClick;
		}

		public void OnFire2Button(bool isClick)
		{
			playerSettings.fire2 = isClick;
		}

		public void OnJumpButton(bool isClick)
		{
			playerSettings.jump = isClick;
		}

		public void OnReloadButton(bool isClick)
		{
			playerSettings.reload = isClick;
		}
		public void OnWeaponsButton()
		{
			playerSettings.weapons = true;
		}

		/// <summary>
		/// After switching, the inventory panel animation is played again.
		/// </summary>
		public void SwitchWeapon(int weaponIndex)
		{
			GameController.Instance.SwitchWeapon(weaponIndex);
			OnInventoryButtonClick();
		}

		public void OnPausedButtonClick()
		{
			AdsManager.Instance.OnGamePause();
			SetScreen(MenuScreen.Type.Pause,true);
		}

		/// <summary>
		/// Plays a click on every call, so SetFPsHud and SetSkyDiverHud each play it twice.
		/// </summary>
		public void SetScreen(MenuScreen.Type _type, bool isActive)
		{
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			for (int i =0; i < menuScreens.Count; i++)
			{
				if(menuScreens[i].screenType.Equals(_type))
				{
					if(menuScreens[i].screen)
						menuScreens[i].screen.SetActive(isActive);
				}
			}
		}

		public void OnInventoryButtonClick()
		{
			ivSystem.PlayAnimation();
		}

		public void SetFPsHud()
		{
			SetScreen(MenuScreen.Type.FPSHUD, true);
			SetScreen(MenuScreen.Type.SkyDiverHUD, false);
		}

		public void SetSkyDiverHud()
		{
			SetScreen(MenuScreen.Type.FPSHUD, false);
			SetScreen(MenuScreen.Type.SkyDiverHUD, true);
		}

		public void LoadLevel(int index)
		{
			loading.gameObject.SetActive(true);
			loading.Level(index);
		}

		/// <summary>
		/// The sprite is swapped only when that slot holds one, and `index` must be within
		/// iconSprites. The indicator is then hidden if the current index is above 0.
		/// </summary>
		public void ChangeIcon(int index)
		{
			if(iconSprites[index])
			{
				currentIconIndex = index;
				iconImage.sprite = iconSprites [index];
			}
			HideWeaponIndicator ();
		}

		/// <summary>
		/// Remembers the current icon, shows icon `index` flying from startPos to targetPos, and
		/// AnimateIcon then restores the old icon at its resting position. Stopping by name first
		/// ends any flight already running.
		/// </summary>
		public void IconAnimation(Vector3 startPos,Vector3 targetPos,int index)
		{
			iconImage.gameObject.SetActive(true);
			tempIconIndex = currentIconIndex;
			this.startPos = startPos;
			this.endPos = targetPos;
			animTempTime = 0;
			ChangeIcon(index);
			StopCoroutine ("AnimateIcon");
			StartCoroutine ("AnimateIcon");
		}

		/// <summary>
		/// Runs one step per frame until t reaches 1, where Lerp clamps it; the position can still
		/// miss endPos by rounding, so it is not compared. Example: with IconSpeed 2, that takes
		/// about 0.5 s.
		/// </summary>
		IEnumerator AnimateIcon()
		{
			animTempTime += Time.deltaTime;
			iconImage.transform.position = Vector3.Lerp (startPos, endPos, animTempTime * IconSpeed);
			yield return null;
			if(animTempTime * IconSpeed < 1)
			{
				StopCoroutine ("AnimateIcon");
				StartCoroutine ("AnimateIcon");
			}
			else
			{
				iconImage.transform.position = tempPosition;
				ChangeIcon (tempIconIndex);
				StopCoroutine (AnimateIcon ());
			}
		}

		public void ShowWeaponIndicator()
		{
			// The indicator appears only while the icon index is 0; ChangeIcon hides it once a
			// higher index is set.
			if(currentIconIndex < 1 && weaponIndicator && !weaponIndicator.activeInHierarchy)
				weaponIndicator.SetActive(true);
		}

		private void HideWeaponIndicator()
		{
			if(currentIconIndex > 0 && weaponIndicator && weaponIndicator.activeInHierarchy)
				weaponIndicator.SetActive(false);
		}
		#endregion

		#region MENU MANAGEMENT
		public int GetTotalCash()
		{
			return PlayerPrefs.GetInt("TotalCash",100);
		}

		/// <summary>
		/// Adds to the stored total rather than replacing it. For example, a stored 100 plus 50
		/// stores 150, and a negative value subtracts.
		/// </summary>
		public void SetTotalCash(int cash)
		{
			int totalCash = GetTotalCash() + cash;
			PlayerPrefs.SetInt("TotalCash", totalCash);
		}

		public int GetTotalGold()
		{
			return PlayerPrefs.GetInt("TotalGold",10);
		}

		public void SetTotalGold(int gold)
		{
			int totalGold = GetTotalGold() + gold;
			PlayerPrefs.SetInt("TotalGold", totalGold);
		}

		public void MissionFailed(string msg)
		{
			AdsManager.Instance.OnGameFail();
			missionFailed.SetText(msg);
			missionFailed.gameObject.SetActive(true);
		}

		public void MissionCompleted()
		{
			AdsManager.Instance.OnGameComplete();
			missionCompleted.gameObject.SetActive(true);
		}
		#endregion

		public void ShowKillCount(int killed,int max)
		{
			if (killCountText) 
			{
				// Pads both counts to two digits, such as 03 / 10. The panel hides when they are
				// equal, which includes 00 / 00 between fights.
				killCountText.text = killed.ToString ("00") + " / " + max.ToString ("00");
			}
			else
				return;
			if(killed.Equals(max))
			{
				killCountText.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				killCountText.transform.parent.gameObject.SetActive(true);
			}

		}

		/// <summary>
		/// A running shield is extended rather than restarted. For example, a 10 s shield 4 s in,
		/// plus 5, leaves 11 s. Otherwise it switches player damage to MagicMode and starts the
		/// countdown. Either way, the inventory animation plays afterwards.
		/// </summary>
		public void ActivePlayerShield(float time)
		{
			if(isShieldON)
			{
				maxShieldTime += time;
			}
			else
			{
				GameController.Instance.playerController.damageType = playercontroller.DamageType.MagicMode;
				maxShieldTime = time;
				isShieldON = true;
				currentTime = 0f;
				shieldTime.gameObject.transform.parent.gameObject.SetActive(true);
				StopCoroutine (ShieldTime ());
				StartCoroutine (ShieldTime ());
			}
			OnInventoryButtonClick ();
		}

		/// <summary>
		/// Runs once per frame by restarting itself and shows the remaining time as minutes and
		/// seconds; 75.4 s left shows 01 : 15. When time runs out, damage returns to Normal and the
		/// panel hides.
		/// </summary>
		IEnumerator ShieldTime()
		{
			yield return null;
			currentTime += Time.deltaTime;
			System.TimeSpan mytime = System.TimeSpan.FromSeconds(maxShieldTime - currentTime) ;
			shieldTime.text = mytime.Minutes.ToString("00") + " : " + mytime.Seconds.ToString("00");
			if(currentTime < maxShieldTime)
			{
				StopCoroutine (ShieldTime ());
				StartCoroutine (ShieldTime ());
			}
			else
			{
				isShieldON = false;
				GameController.Instance.playerController.damageType = playercontroller.DamageType.Normal;
				shieldTime.gameObject.transform.parent.gameObject.SetActive(false);
				StopCoroutine (ShieldTime ());
			}
		}

		public void ShowCustomPopUp(string title, int index, string buttonTitle)
		{
			customPopup.mainObj.SetActive(true);
			// Every mission icon is hidden first, so only the one at `index` stays visible.
			foreach (GameObject gameObject in customPopup.missionTypes)
			{
				if(gameObject.activeInHierarchy)
					gameObject.SetActive(false);
			}
			customPopup.titleText.text = title;
			customPopup.buttonText.text = buttonTitle;
			customPopup.missionTypes [index].SetActive(true);
		}

		public void CutomPopUpYesButtonClick()
		{
			// Subscribers run before the popup hides. MissionHandler's handlers unsubscribe
			// themselves during this call.
			CustomPopUpEventYes();
			customPopup.mainObj.SetActive(false);
		}

		public void CutomPopUpNOButtonClick()
		{
			CustomPopUpEventNO();
		}

		public GameObject getCustomPopUp()
		{
			return customPopup.mainObj;
		}

		public void CrossHairColor(int currentMission)
		{
			// Only values above 15 change the color, and nothing here sets it back.
			if(currentMission > 15)
			{
				crossHairImage.color = Color.black;
			}
		}


	}
}
