using UnityEngine;

namespace FPSWeapons
{
	/// <summary>
	/// Top-down camera that follows a target from above and shows only the layers it is given.
	/// </summary>
	public class MiniMap : MonoBehaviour 
	{
		[SerializeField] private Camera miniMapCamera;
		[SerializeField] private float height = 50f;
		private Transform target;

		#region UNITY CALLBACKS
		private void Update()
		{
			if(target)
			{
				miniMapCamera.transform.position = target.position + new Vector3(0f, height, 0f);
			}
		}
		#endregion

		public void SetTarget(GameObject targetObject)
		{
			target = targetObject.transform;
		}

		public void SetLayerMask(LayerMask layers)
		{
			miniMapCamera.cullingMask = layers;
		}
	}
}
