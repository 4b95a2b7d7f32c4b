using UnityEngine;

namespace FPSWeapons
{
	/// <summary>
	/// The player; MagicMode damage is on while a shield runs.
	/// </summary>
	public class playercontroller : MonoBehaviour 
	{
		public enum DamageType {Normal,MagicMode};
		public DamageType damageType = DamageType.Normal;
	}
}
