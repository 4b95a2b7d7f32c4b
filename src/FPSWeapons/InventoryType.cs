namespace FPSWeapons
{
	/// <summary>
	/// The store sells the first four, and its cards and the menu models follow this order.
	/// </summary>
	public enum InventoryType
	{
		Carbine,Pistol,Shotgun,Sniper,Health,Shield
	}
}
