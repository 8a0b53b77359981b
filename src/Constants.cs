/*
 * Physics layer indices used by Player and Weapon; CanJump turns them into bitmasks, so Platform
 * 10 becomes 1 << 10.
 */
using UnityEngine;

public static class Constants
{
	public static class Layers
	{
		public const int PlayerFeet = 8;
		public const int Player = 9;
		public const int Platform = 10;
		public const int Enemy = 11;
		public const int Object = 12;
		public const int Hand = 13;
		public const int Weapon = 14;
		public const int WeaponRising = 15;
	}
}
