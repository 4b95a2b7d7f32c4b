using UnityEngine;

namespace FPSWeapons
{
	public enum AircraftWeapons
	{
		Soldiers
	}

	/// <summary>
	/// One attack run: where the aircraft starts, attacks and ends, how fast it flies and what it drops.
	/// </summary>
	[System.Serializable] public class CurrentAirCraft
	{
		public Transform attackTransform;
		public AircraftWeapons weapon;
		public Transform startAirbase;
		public Transform endAirbase;
		public float Speed;
		public int maxSoldier;
	}
}
