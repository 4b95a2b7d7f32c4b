using UnityEngine;
using System.Collections.Generic;

namespace FPSWeapons
{
	/// <summary>
	/// A pooled pickup that shows the model of its kind and gives it to the player on touch.
	/// </summary>
	public class ExtraPickUp : MonoBehaviour 
	{
		/// <summary>
		/// One model per InventoryType, in the enum's order.
		/// </summary>
		[SerializeField] private List<GameObject> models;
		[SerializeField] private float shieldSeconds = 30f;
		private InventoryType pickUpType;

		public void ShowPickUp(InventoryType type)
		{
			pickUpType = type;
			for (int i = 0; i < models.Count; i++)
			{
				models[i].SetActive(i == (int)type);
			}
			// The collision detector turns the collider off on touch, so a reused pickup needs it back.
			GetComponent<Collider>().enabled = true;
		}

		/// <summary>
		/// A weapon becomes the player's (icon index is the type's value + 1, since 0 is the empty
		/// hand), a shield runs for shieldSeconds; health has nothing to restore here. Then the
		/// pickup returns to the pool and the next mission comes.
		/// </summary>
		public void Picked()
		{
			if(pickUpType.Equals(InventoryType.Shield))
			{
				GameController.Instance.uiController.ActivePlayerShield(shieldSeconds);
			}
			else if(!pickUpType.Equals(InventoryType.Health))
			{
				GameController.Instance.SwitchWeapon((int)pickUpType + 1);
			}
			gameObject.SetActive(false);
			GameController.Instance.currentMissionHandler.NextMission();
		}
	}
}
