/*
 * A Particle that also records which player it belongs to and a damage value, five unless changed.
 */
using Microsoft.Xna.Framework;

namespace ClusterStorm
{
	class Bullet : Particle
	{
		public PlayerIndex player;
		public int damage = 5;

		public Bullet(Game game, PlayerIndex player, string texture, Vector2 position, Vector2 velocity, float lifetime, string pallete)
			:base(game, texture, position, velocity, lifetime, pallete)
		{
			this.player = player;
		}
	}
}
