using UnityEngine;
using UnityEngine.SceneManagement;

namespace FPSWeapons
{
	/// <summary>
	/// Starts the gameplay scene and joins its parts: the UI, the player, the mini map and the loaded
	/// map's MissionHandler.
	/// </summary>
	public class GameController : MonoBehaviour 
	{
		/// <summary>
		/// What the HUD buttons ask of the player.
		/// </summary>
		[System.Serializable] public class PlayerSettings
		{
			public bool throwGrenade;
			public bool crouch;
			public bool aim;
			public bool fire1;
			public bool fire2;
			public bool jump;
			public bool reload;
			public bool weapons;
		}

		private static GameController _instance;
		public static GameController Instance
		{
			get
			{
				if(!_instance)
				{
					_instance = FindObjectOfType<GameController>();
				}
				return _instance;
			}
		}
		public PlayerSettings playerSettings = new PlayerSettings();
		public playercontroller playerController;
		public GameObject MainFPS;
		public MiniMap minMap;
		[HideInInspector] public UIController uiController;
		[HideInInspector] public InventorySystem inventory;
		[HideInInspector] public bool isGameOver;
		[HideInInspector] public MissionHandler currentMissionHandler;

		#region UNITY CALLBACKS
		/// <summary>
		/// The map loads beside this scene, so its MissionHandler is only found here, not in Awake.
		/// </summary>
		private void Start()
		{
			currentMissionHandler = FindObjectOfType<MissionHandler>();
			uiController.CrossHairColor(PlayerPrefs.GetInt("CurrentMission",1));
			uiController.SetFPsHud();
			currentMissionHandler.StartGame();
		}
		#endregion

		public GameObject getPlayer()
		{
			return playerController.gameObject;
		}

		public void MissionFailed(string msg)
		{
			isGameOver = true;
			uiController.MissionFailed(msg);
		}

		public void MissionCompleted()
		{
			uiController.MissionCompleted();
		}

		/// <summary>
		/// Icon 0 is the empty hand, then one per InventoryType in its order.
		/// </summary>
		public void SwitchWeapon(int index)
		{
			uiController.ChangeIcon(index);
		}

		/// <summary>
		/// Loads the mission again as the menu does: missions above 15 are on map 3, the rest on map 2.
		/// </summary>
		public void OnLoadLevelAditive()
		{
			uiController.LoadLevel(1);
			SceneManager.LoadScene(PlayerPrefs.GetInt("CurrentMission",1) > 15 ? 3 : 2, LoadSceneMode.Additive);
		}
	}
}
