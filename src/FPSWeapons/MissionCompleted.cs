using UnityEngine;
using UnityEngine.UI;

namespace FPSWeapons
{
	public class MissionCompleted : MonoBehaviour 
	{
		[SerializeField] private int rewardCash = 500;
		[SerializeField] private int rewardGold = 5;
		[SerializeField] private Text killsText;

		#region UNITY CALLBACKS
		/// <summary>
		/// When shown: opens the mission after the current one, pays the reward and shows the kills.
		/// </summary>
		private void OnEnable()
		{
			int nextMission = PlayerPrefs.GetInt("CurrentMission",1) + 1;
			if(nextMission > PlayerPrefs.GetInt("UnlockedMission",1))
			{
				PlayerPrefs.SetInt("UnlockedMission", nextMission);
			}
			GameController.Instance.uiController.SetTotalCash(rewardCash);
			GameController.Instance.uiController.SetTotalGold(rewardGold);
			killsText.text = GameController.Instance.currentMissionHandler.getTotalEnemiesKilled().ToString();
		}
		#endregion
	}
}
