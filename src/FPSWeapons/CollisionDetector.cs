/*
 * Reports a mission failure when the trigger it enters is tagged GameOver. It then disables the
 * other collider and, if that object has an ExtraPickUp, calls Picked on it.
 */
using UnityEngine;

namespace FPSWeapons
{
	public class CollisionDetector : MonoBehaviour 
	{

		#region UNITY CALLBACKS

		private void Start()
		{
		}

		#endregion

		void OnTriggerEnter(Collider col)
		{
			if(col.gameObject.tag == "GameOver")
			{
				GameController.Instance.MissionFailed("Don't go out side the boundry line");
			}
			if(col.gameObject) 
			{
				col.enabled = false;
				CollisionAction (col.GetComponent<Collider> ());
			}
		}

		void CollisionAction(Collider collider)
		{
			ExtraPickUp epu = collider.gameObject.GetComponent<ExtraPickUp> ();
			if(epu)
			{
				epu.Picked();
			}
		}
	}
}
