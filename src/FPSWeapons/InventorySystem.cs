using UnityEngine;

namespace FPSWeapons
{
	public class InventorySystem : MonoBehaviour 
	{
		private Animator anim;

		/// <summary>
		/// Opens the panel when closed and closes it when open, through the Animator's "Open" bool.
		/// </summary>
		public void PlayAnimation()
		{
			if(!anim)
			{
				anim = GetComponent<Animator>();
			}
			anim.SetBool("Open", !anim.GetBool("Open"));
		}
	}
}
