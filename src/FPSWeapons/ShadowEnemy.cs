/*
 * Adds itself on Start to the current mission handler's enemy placeholder list.
 */
using UnityEngine;

namespace FPSWeapons
{
	public class ShadowEnemy : MonoBehaviour 
	{
		public PoolObjectType shadowType;

		#region UNITY CALLBACKS
		private void Start()
		{
			GameController.Instance.currentMissionHandler.refObjects.enemyShadow.Add(this);
		}
		#endregion
	}
}
