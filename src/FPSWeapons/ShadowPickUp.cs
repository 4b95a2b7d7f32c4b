/*
 * Adds itself on Start to the current mission handler's pickup list.
 */
using UnityEngine;

namespace FPSWeapons
{
	public class ShadowPickUp : MonoBehaviour 
	{
		public InventoryType PickUpType;
		private void Start()
		{
			GameController.Instance.currentMissionHandler.refObjects.shadowPickUp.Add(this);
		}
	}
}
