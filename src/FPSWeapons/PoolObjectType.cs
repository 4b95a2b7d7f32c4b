/*
 * Kinds of pooled object; PoolingManager hands out objects by matching kind.
 */
namespace FPSWeapons
{
	public enum PoolObjectType
	{
		Enemy,Helicopter,PickUp
	}
}
