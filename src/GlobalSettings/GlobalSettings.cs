/*
 * Gathers the tag strings and physics layer numbers the game compares against into compile-time
 * constants, so each check uses one shared name rather than a repeated literal.
 */
namespace GlobalSettings
{
	public static class Tags
	{
		public const string Player = "Player";
		public const string Obstacle = "tObstacle";
		public const string Ground = "tGround";
		public const string FlyTrigger = "tFly";
		public const string CustomPath = "tPath";
		public const string SkinnyTrigger = "tSkinny";
		public const string CornerTrigger = "tTurn";
		public const string PowerUp = "tPowerUp";
		public const string BananaCar = "tBananaCar";
		public const string Banana = "tBanana";
	}

	public static class Layers
	{
		/// <summary>
		/// Each layer name has its own index, running from 8 through 15 with no two names sharing a
		/// value.
		/// </summary>
		public const int Invisible = 8;
		public const int Obstacle = 9;
		public const int Player = 10;
		public const int Banana = 11;
		public const int Item = 12;
		public const int Ground = 13;
		public const int Trigger = 14;
		public const int lGuiLayer = 15;
	}
}
