using UnityEngine;
using System.Collections.Generic;

namespace FPSWeapons
{
	/// <summary>
	/// Pools of scene objects; an inactive object is free to hand out.
	/// </summary>
	public class PoolingManager : MonoBehaviour 
	{
		[System.Serializable] public class Pool
		{
			public PoolObjectType type;
			public List<GameObject> objects;
		}

		private static PoolingManager _instance;
		public static PoolingManager Instance
		{
			get
			{
				if(!_instance)
				{
					_instance = FindObjectOfType<PoolingManager>();
				}
				return _instance;
			}
		}
		[SerializeField] private List<Pool> pools;

		/// <summary>
		/// Places a free object of that type and hands it out still inactive, for the caller to turn
		/// on. Null when all are in use.
		/// </summary>
		public GameObject getPoolPrefab(PoolObjectType type, Vector3 position, Quaternion rotation)
		{
			foreach (Pool pool in pools)
			{
				if(!pool.type.Equals(type))
					continue;
				foreach (GameObject obj in pool.objects)
				{
					if(!obj.activeSelf)
					{
						obj.transform.position = position;
						obj.transform.rotation = rotation;
						return obj;
					}
				}
			}
			return null;
		}
	}
}
