/*
 * A player sprite that owns two companion sprites, a halo and a score ring, which follow its
 * position. Each Update advances all three sprites, then moves both companions onto the player's
 * position and sizes the ring by progress toward scoretarget. Both Draw overloads copy the
 * position onto the companions again and then draw the halo, the player and the ring, in that
 * order.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClusterStorm
{
	class Player : Sprite, IDisposable
	{
		public float rumblewallbouncetime = 0.2f;
		public float rumblebullethittime = 0.2f;
		public float rumbleshiphittime = 0.5f;
		public float rumbledeathtime = 1f;
		public float rumbletime;
		public float cooldown;
		public int score;
		public bool dead;
		public float respawnwait;
		public int gun;
		public int health = 100;
		public int scoretarget = 2000;
		public Vector2 initialposition = Vector2.Zero;
		public int damage = 100;

		public Sprite halo;
		public Sprite scorering;

		public Player(Game game, string texture, Vector2 position)
			: base(game, texture, position)
		{
			this.initialposition = position;
			halo = new Sprite(game, "playerhalo64", position);
			scorering = new Sprite(game, "playerscore32", position);
			scorering.scale = 1;
			scorering.tint = Color.Black;
		}

		public override void  Update(float elapsed)
		{
			base.Update(elapsed);
			halo.Update(elapsed);
			scorering.Update(elapsed);

			halo.position = position;
			scorering.position = position;
			// The ring's scale is the score's share of scoretarget, capped at 1; for example, 1000
			// of 2000 gives 0.5, and 3000 gives 1.
			scorering.scale = Math.Min((float)score / scoretarget, 1);

			scorering.roationspeed = 60;
		}

		public override void  Draw()
		{
			halo.position = position;
			scorering.position = position;
			halo.Draw();
			base.Draw();
			scorering.Draw();
		}

		public override void  Draw(SpriteBatch sb)
		{
			halo.position = position;
			scorering.position = position;
			halo.Draw(sb);
			base.Draw(sb);
			scorering.Draw(sb);
		}
	}
}
