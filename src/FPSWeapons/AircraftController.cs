using UnityEngine;
using System.Collections;

namespace FPSWeapons
{
	/// <summary>
	/// A pooled helicopter: flies one attack run as its metaData says, then returns to the pool.
	/// </summary>
	public class AircraftController : MonoBehaviour 
	{
		[HideInInspector] public CurrentAirCraft metaData;

		public void Attack()
		{
			StartCoroutine(AttackRun());
		}

		/// <summary>
		/// Flies to attackTransform, drops maxSoldier soldiers there when armed with Soldiers, then
		/// flies on to endAirbase.
		/// </summary>
		IEnumerator AttackRun()
		{
			while(!FlyTowards(metaData.attackTransform.position))
				yield return null;
			if(metaData.weapon.Equals(AircraftWeapons.Soldiers))
			{
				for (int i = 0; i < metaData.maxSoldier; i++)
				{
					GameObject soldier = PoolingManager.Instance.getPoolPrefab(PoolObjectType.Enemy, transform.position, transform.rotation);
					if(soldier)
						soldier.SetActive(true);
				}
			}
			while(!FlyTowards(metaData.endAirbase.position))
				yield return null;
			gameObject.SetActive(false);
		}

		private bool FlyTowards(Vector3 target)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, metaData.Speed * Time.deltaTime);
			return transform.position.Equals(target);
		}
	}
}
