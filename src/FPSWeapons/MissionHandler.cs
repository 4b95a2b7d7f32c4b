/*
 * Runs a scripted list of missions in order. StartGame turns on the placeholder objects and either
 * switches to the skydiver setup or calls StartMission, which points the minimap at the player and
 * calls NextMission. Each NextMission call starts a coroutine that waits 1.5 s, takes the next
 * entry from `missions`, shows the popup for it and subscribes the matching handler to the popup's
 * Yes event. Pickup handlers spawn a pooled pickup at the nearest suitable placeholder. Enemy
 * handlers set a kill target, and EnemyKilled calls NextMission once kills reach it. A GameOver
 * entry marks the game over and completes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FPSWeapons
{
	public class MissionHandler : MonoBehaviour 
	{
		/// <summary>
		/// Inspector settings for the soldier-dropping helicopter; DropSoldiers copies them into
		/// metaData before each flight.
		/// </summary>
		[System.Serializable] public class AirCraft
		{
			public Transform startAirbase;
			public Transform endAirbase;
			public CurrentAirCraft metaData;
			public float speed = 10f;
		}

		/// <summary>
		/// Scene references shared by every mission step. Both lists fill at runtime as ShadowEnemy
		/// and ShadowPickUp components add themselves in Start. maxEnemies is the kill target of a
		/// SimpleEnemy mission, maxWaveEnemies caps how many spawned enemies are alive at once and
		/// is the soldier count of a HeliEnemy mission, and maxPlayerDistance is how near a
		/// placeholder must be to the player to spawn.
		/// </summary>
		[System.Serializable] public class Reference
		{
			public Transform startPos;	
			public List<ShadowEnemy> enemyShadow;
			public List<ShadowPickUp> shadowPickUp;
			public AirCraft aircraft;
			public LayerMask minMapLayers;
			public int maxEnemies = 3;
			public int maxWaveEnemies = 2;
			public float maxPlayerDistance = 10f;
		}

		[System.Serializable] public class SkyDiverMission
		{
			public bool isSkyDiverMission;
			public Transform heliTargetPoint;
			public GameObject skyDiver_Helicopter_Camera;
			public LayerMask minMapLayers;
		}

		/// <summary>
		/// CurrentMission passes each value's integer form as the icon index into the popup's
		/// missionTypes list, so that list must follow this order (PickWeapon 0 through GameOver
		/// 5).
		/// </summary>
		public enum MissionType
		{
			PickWeapon,PickHealth,PickShield,HeliEnemy,SimpleEnemy,GameOver
		}

		[SerializeField] private GameObject shadowObjectParent;
		public Reference refObjects;
		/// <summary>
		/// Kills toward the current target; reset to 0 when the target is reached, unlike
		/// totalKilledEnemies, which counts for the whole game.
		/// </summary>
		[SerializeField]private int killedEnemies = 0;
		[SerializeField]private int totalKilledEnemies =0;
		/// <summary>
		/// Current kill target; it is 0 while no fight is running.
		/// </summary>
		[SerializeField]private int maxEnemies = 0;
		/// <summary>
		/// Enemies spawned or dropped but not yet killed.
		/// </summary>
		[SerializeField]private int alertEnemies = 0;
		public SkyDiverMission skyDiverMission;
		[SerializeField] private List<MissionType> missions;
		/// <summary>
		/// Index of the next entry to run. Each CurrentMission run reads one entry further, so the
		/// list is expected to end with GameOver.
		/// </summary>
		private int currentIndex = 0;
		[HideInInspector] public MissionType currentMissionType = MissionType.PickWeapon;
		private Transform playerTrans;
		private float playerDistance = 0f;
		private GameObject obj;

		#region UNITY CALLBACKS

		private void Awake()
		{
			// The player's transform is cached once; every pickup and enemy search measures its
			// distances from it.
			playerTrans = GameController.Instance.getPlayer().transform;
		}

		#endregion

		#region RUN TIME
		public void StartGame()
		{
			GameController.Instance.isGameOver = false;
			shadowObjectParent.SetActive(true);
			// Both counts are still 0 here, and ShowKillCount hides the counter panel when killed
			// equals max.
			UpdateKillCount ();
			// In a skydiver level no mission step is started here.
			if(skyDiverMission.isSkyDiverMission)
			{
				SetSkyDiverMission(true);
			}
			else
			{
				StartMission();
			}
		}

		public void StartMission()
		{
			GameController.Instance.minMap.SetTarget(GameController.Instance.playerController.gameObject);
			GameController.Instance.minMap.SetLayerMask(refObjects.minMapLayers);
			NextMission ();
		}
		public void EnemyKilled()
		{

			// Each death moves one enemy from the alert count to the kill counts.
			alertEnemies--;
			killedEnemies++;
			totalKilledEnemies++;
			// Waves never spawn past the target, so no kill comes after it to advance a mission.
			if(killedEnemies >= maxEnemies)
			{
				// The chained assignment copies the 0 into all three counters. Example: with
				// target 3, the third kill makes killed 3, the counters reset to 0, the next step
				// is queued, and the counter then shows 00 / 00 and hides itself.
				alertEnemies = 0;
				killedEnemies = maxEnemies = alertEnemies;
				NextMission ();
			}
			UpdateKillCount ();
		}

		private void UpdateKillCount()
		{
			GameController.Instance.uiController.ShowKillCount (killedEnemies, maxEnemies);
		}

		public int getTotalEnemiesKilled()
		{
			return totalKilledEnemies;
		}

		/// <summary>
		/// Takes a pooled helicopter at the start airbase and fills metaData with the target,
		/// route, speed and `index` as the soldier count. It then assigns metaData to the
		/// helicopter, activates it and calls Attack.
		/// </summary>
		public void DropSoldiers(int index,Transform attackTransform)
		{
			AircraftController helicopter = PoolingManager.Instance.getPoolPrefab(PoolObjectType.Helicopter,refObjects.aircraft.startAirbase.position,refObjects.aircraft.startAirbase.localRotation).GetComponent<AircraftController>();
			if(helicopter)
			{
				refObjects.aircraft.metaData.attackTransform = attackTransform;
				refObjects.aircraft.metaData.weapon = AircraftWeapons.Soldiers;
				refObjects.aircraft.metaData.startAirbase = refObjects.aircraft.startAirbase;
				refObjects.aircraft.metaData.endAirbase = refObjects.aircraft.endAirbase;
				refObjects.aircraft.metaData.Speed = refObjects.aircraft.speed;
				refObjects.aircraft.metaData.maxSoldier = index;
				helicopter.metaData = refObjects.aircraft.metaData;
				helicopter.gameObject.SetActive(true);
				helicopter.Attack();
			}
		}

		/// <summary>
		/// Hides the FPS rig and shows the helicopter camera. It also adds the rig to SkyDiver's
		/// activation, rotation and position lists and switches the minimap layers. Passing false
		/// does nothing.
		/// </summary>
		private void SetSkyDiverMission(bool isTrue)
		{
			if(isTrue)
			{
				GameController.Instance.uiController.SetSkyDiverHud ();
				GameController.Instance.MainFPS.SetActive(!isTrue);
				skyDiverMission.skyDiver_Helicopter_Camera.SetActive(isTrue);
				SkyDiver.SkyDiver.Instance.ActiveOrDeactiveObjs.Add(GameController.Instance.MainFPS);
				SkyDiver.SkyDiver.Instance.RotationObjects.Add(GameController.Instance.MainFPS.transform);
				SkyDiver.SkyDiver.Instance.PostionObjects.Add(GameController.Instance.MainFPS.transform);
				GameController.Instance.minMap.SetLayerMask(skyDiverMission.minMapLayers);
			}
		}

		/// <summary>
		/// Each call schedules one step of the mission list after a 1.5 s delay.
		/// </summary>
		public void NextMission()
		{
			StopCoroutine (CurrentMission ());
			StartCoroutine (CurrentMission ());
		}

		#endregion
		IEnumerator CurrentMission()
		{
			yield return new WaitForSeconds(1.5f);
			// The entry is read before the index is advanced, so each run consumes one entry.
			currentMissionType = missions[currentIndex];
			currentIndex++;
			switch (currentMissionType)
			{
			// Each handler stays subscribed to the popup's Yes event until it runs, and then
			// removes itself.
			case MissionType.PickWeapon :
				{
					GameController.Instance.uiController.CustomPopUpEventYes+= PickWeapon;
					GameController.Instance.uiController.ShowCustomPopUp("Pick Weapon", currentMissionType.GetHashCode(), "WEAPON");
					break;
				}
			case MissionType.PickShield :
				{
					GameController.Instance.uiController.CustomPopUpEventYes+= PickUpShield;
					GameController.Instance.uiController.ShowCustomPopUp("Shield", currentMissionType.GetHashCode(), "SHIELD");
					break;
				}
			case MissionType.PickHealth :
				{
					GameController.Instance.uiController.CustomPopUpEventYes+= PickHealth;
					GameController.Instance.uiController.ShowCustomPopUp("Health", currentMissionType.GetHashCode(), "HEALTH");
					break;
				}	
			case MissionType.SimpleEnemy :
				{
					GameController.Instance.uiController.CustomPopUpEventYes+= SimpleEnemy;
					GameController.Instance.uiController.ShowCustomPopUp("Enemies", currentMissionType.GetHashCode(), "ENEMY");
					break;
				}	
			case MissionType.HeliEnemy :
				{
					GameController.Instance.uiController.CustomPopUpEventYes+= HelicopterEnemy;
					GameController.Instance.uiController.ShowCustomPopUp("Helicopter", currentMissionType.GetHashCode(), "COMMANDO");
					break;
				}	
			case MissionType.GameOver :
				{
					GameController.Instance.isGameOver = true;
					GameController.Instance.MissionCompleted();
					break;
				}
			default :
				{
					GameController.Instance.isGameOver = true;
					GameController.Instance.MissionCompleted();
					break;
				}
			}
			// The GameOver and default branches both mark the game over and complete it, without
			// showing a popup.
			StopCoroutine(CurrentMission());
		}
		#region Pickup Icons
		/// <summary>
		/// Picks the nearest active placeholder whose type is neither Health nor Shield and closer
		/// than 1000 units. For example, weapon placeholders at 40 and 25 units yield the 25-unit
		/// one. The placeholder is hidden and a pooled pickup of its type is spawned in its place.
		/// If none qualifies, the first list entry is used instead, with type Carbine whatever its
		/// own type; the list needs at least one entry for this.
		/// </summary>
		private void PickWeapon()
		{
			GameObject obj = null;
			InventoryType objType = InventoryType.Carbine;
			float pickDist = 1000f;
			for (int i = 0; i < refObjects.shadowPickUp.Count; i++)
			{
				if (refObjects.shadowPickUp [i] != null && refObjects.shadowPickUp [i].gameObject.activeInHierarchy && !refObjects.shadowPickUp [i].PickUpType.Equals (InventoryType.Health) && !refObjects.shadowPickUp [i].PickUpType.Equals (InventoryType.Shield) && Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position) < pickDist)
				{
					obj = refObjects.shadowPickUp [i].gameObject;
					objType = refObjects.shadowPickUp [i].PickUpType;
					pickDist = Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position);
				}
			}
			GameObject pickObj = null;
			if(obj)
			{
				// Once hidden, the placeholder drops out of later searches, which accept only
				// active objects.
				obj.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,obj.transform.position,obj.transform.localRotation);
			}
			else
			{
				refObjects.shadowPickUp[0].gameObject.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,refObjects.shadowPickUp[0].transform.position,refObjects.shadowPickUp[0].transform.localRotation);
			}
			pickObj.SetActive(true);
			ExtraPickUp ePickUp = pickObj.GetComponent<ExtraPickUp>();
			if(ePickUp)
			{
				ePickUp.ShowPickUp(objType);
			}
			GameController.Instance.uiController.CustomPopUpEventYes-= PickWeapon;
		}

		/// <summary>
		/// Same search as PickWeapon, but only Health placeholders qualify. The fallback spawns a
		/// Health pickup at the first list entry.
		/// </summary>
		private void PickHealth()
		{
			GameObject obj = null;
			InventoryType objType = InventoryType.Health;
			float pickDist = 1000f;
			for (int i = 0; i < refObjects.shadowPickUp.Count; i++)
			{
				if (refObjects.shadowPickUp [i] != null && refObjects.shadowPickUp [i].gameObject.activeInHierarchy && refObjects.shadowPickUp [i].PickUpType.Equals (InventoryType.Health) && Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position) < pickDist)
				{
					obj = refObjects.shadowPickUp [i].gameObject;
					// Logs the previous best distance, not the new one.
					print (pickDist + "Distance");
					objType = refObjects.shadowPickUp [i].PickUpType;
					pickDist = Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position);
				}
			}
			GameObject pickObj = null;
			if(obj)
			{
				obj.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,obj.transform.position,obj.transform.localRotation);
			}
			else
			{
				refObjects.shadowPickUp[0].gameObject.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,refObjects.shadowPickUp[0].transform.position,refObjects.shadowPickUp[0].transform.localRotation);
			}
			pickObj.SetActive(true);
			ExtraPickUp ePickUp = pickObj.GetComponent<ExtraPickUp>();
			if(ePickUp)
			{
				ePickUp.ShowPickUp(objType);
			}
			GameController.Instance.uiController.CustomPopUpEventYes-= PickHealth;
		}

		/// <summary>
		/// Same search as PickWeapon, but only Shield placeholders qualify. The fallback spawns a
		/// Shield pickup at the first list entry.
		/// </summary>
		private void PickUpShield()
		{
			GameObject obj = null;
			InventoryType objType = InventoryType.Shield;
			float pickDist = 1000f;
			for (int i = 0; i < refObjects.shadowPickUp.Count; i++)
			{
				if (refObjects.shadowPickUp [i] != null && refObjects.shadowPickUp [i].gameObject.activeInHierarchy && refObjects.shadowPickUp [i].PickUpType.Equals (InventoryType.Shield) && Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position) < pickDist)
				{
					obj = refObjects.shadowPickUp [i].gameObject;
					objType = refObjects.shadowPickUp [i].PickUpType;
					pickDist = Vector3.Distance (playerTrans.position, refObjects.shadowPickUp [i].transform.position);
				}
			}
			GameObject pickObj = null;
			if(obj)
			{
				obj.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,obj.transform.position,obj.transform.localRotation);
			}
			else
			{
				refObjects.shadowPickUp[0].gameObject.SetActive(false);
				pickObj = PoolingManager.Instance.getPoolPrefab(PoolObjectType.PickUp,refObjects.shadowPickUp[0].transform.position,refObjects.shadowPickUp[0].transform.localRotation);
			}
			pickObj.SetActive(true);
			ExtraPickUp ePickUp = pickObj.GetComponent<ExtraPickUp>();
			if(ePickUp)
			{
				ePickUp.ShowPickUp(objType);
			}
			GameController.Instance.uiController.CustomPopUpEventYes-= PickUpShield;
		}

		#endregion

		#region ENEMIES
		/// <summary>
		/// maxEnemies is set after the coroutine starts, but EnemyWaves waits one frame before its
		/// first check, so it sees the new target.
		/// </summary>
		private void SimpleEnemy()
		{
			StopCoroutine (EnemyWaves());
			StartCoroutine (EnemyWaves());
			maxEnemies = refObjects.maxEnemies;
			UpdateKillCount ();
			GameController.Instance.uiController.ShowWeaponIndicator ();
			GameController.Instance.uiController.CustomPopUpEventYes-= SimpleEnemy;
		}

		/// <summary>
		/// Loops by restarting itself. After one frame, each pass walks the active Enemy
		/// placeholders. It spawns a pooled enemy at each one within maxPlayerDistance while fewer
		/// than maxWaveEnemies are alert and alert plus killed is still under the target, and waits
		/// 0.5 s after each spawn. Example: with target 3 and wave cap 2, two enemies spawn and the
		/// third spawns only after one of them dies. When alert plus killed reaches the target, or
		/// the target is reset to 0, every inactive placeholder is shown again and the loop ends.
		/// </summary>
		private IEnumerator EnemyWaves()
		{
			yield return null;
			if(alertEnemies + killedEnemies < maxEnemies)
			{
				for (int i = 0; i < refObjects.enemyShadow.Count; i++)
				{
					if (refObjects.enemyShadow [i] != null && refObjects.enemyShadow [i].gameObject.activeInHierarchy && refObjects.enemyShadow [i].shadowType.Equals (PoolObjectType.Enemy)) 
					{
						playerDistance = Vector3.Distance(playerTrans.position, refObjects.enemyShadow [i].transform.position);
						if (playerDistance <= refObjects.maxPlayerDistance && alertEnemies < refObjects.maxWaveEnemies && alertEnemies + killedEnemies < maxEnemies) 
						{
							// Hiding the used placeholder keeps it from spawning again until the
							// wave ends.
							refObjects.enemyShadow [i].gameObject.SetActive (false);
							alertEnemies++;
							obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.Enemy, refObjects.enemyShadow [i].transform.position, refObjects.enemyShadow [i].transform.localRotation);
							obj.SetActive (true);
							yield return new WaitForSeconds (0.5f);
						}
					}
				}
				StopCoroutine (EnemyWaves ());
				StartCoroutine (EnemyWaves ());
			}
			else
			{
				foreach (ShadowEnemy obj in refObjects.enemyShadow) 
				{
					if (obj != null && !obj.gameObject.activeInHierarchy) 
					{
						obj.gameObject.SetActive (true);
					}
				}
				StopCoroutine (EnemyWaves ());
			}
		}

		/// <summary>
		/// Sets the kill target to maxWaveEnemies and sends one helicopter with that many soldiers.
		/// It aims at the nearest Helicopter placeholder closer than 1000 units; unlike the other
		/// searches, this one does not require the placeholder to be active. If there is no such
		/// placeholder, the next mission is queued at once.
		/// </summary>
		private void HelicopterEnemy()
		{
			maxEnemies = refObjects.maxWaveEnemies;
			UpdateKillCount ();
			GameObject obj = null;
			PoolObjectType objType = PoolObjectType.Helicopter;
			float enemyDist = 1000f;
			for (int i = 0; i < refObjects.enemyShadow.Count; i++)
			{
				if (refObjects.enemyShadow [i] != null && refObjects.enemyShadow [i].shadowType.Equals (PoolObjectType.Helicopter) && Vector3.Distance (playerTrans.position, refObjects.enemyShadow [i].transform.position) < enemyDist)
				{
					obj = refObjects.enemyShadow [i].gameObject;
					objType = refObjects.enemyShadow [i].shadowType;
					enemyDist = Vector3.Distance (playerTrans.position, refObjects.enemyShadow [i].transform.position);
				}
			}
			if(obj)
			{
				// All soldiers count as alert from the start, so each EnemyKilled call lowers the
				// count toward 0.
				alertEnemies = maxEnemies;
				DropSoldiers (maxEnemies, obj.transform);
			}
			else
				NextMission ();
			GameController.Instance.uiController.ShowWeaponIndicator ();
			GameController.Instance.uiController.CustomPopUpEventYes-= HelicopterEnemy;
		}
		#endregion
	}
}
