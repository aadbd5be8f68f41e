/*
 * A sprite that moves at a fixed velocity, ages by the elapsed time each update, marks itself for
 * deletion once its age passes its lifetime, and blends its tint across a list of colours over
 * that lifetime. The colours come from a named entry in the shared Palettes table, or from the
 * particle's own cpalette when palette is "custom".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClusterStorm
{
	class Particle : Sprite
	{
		public static Dictionary<string, Color[]> Palettes = new Dictionary<string, Color[]>()
		{
			{"default", new Color[]{Color.White}},
		};
		public Color[] cpalette;
		public string palette = "default";
		public float lifetime;
		protected float age = 0;

		public Particle(Game game, string texture, Vector2 position, Vector2 velocity, float lifetime)
			:base(game, texture, position)
		{
			this.lifetime = lifetime;
			this.velocity = velocity;
		}

		public Particle(Game game, string texture, Vector2 position, Vector2 velocity, float lifetime, Color tintstart, Color tintend)
			:base(game, texture, position)
		{
			this.lifetime = lifetime;
			this.velocity = velocity;
			this.palette = "custom";
			this.cpalette = new Color[] { tintstart, tintend };
			this.tint = tintstart;
		}

		public Particle(Game game, string texture, Vector2 position, Vector2 velocity, float lifetime, Color[] palette)
			: base(game, texture, position)
		{
			this.lifetime = lifetime;
			this.velocity = velocity;
			this.palette = "custom";
			this.cpalette = palette;
			// The array must hold at least one colour, since the first one becomes the starting
			// tint.
			this.tint = palette[0];
		}

		public Particle(Game game, string texture, Vector2 position, Vector2 velocity, float lifetime, string palette)
			:base(game, texture, position)
		{
			this.lifetime = lifetime;
			this.velocity = velocity;
			this.palette = palette;
			// Indexing the dictionary throws if the name is not a key in Palettes.
			this.tint = Particle.Palettes[palette][0];
		}

		public override void  Update(float elapsed)
		{
			base.Update(elapsed);

			age += elapsed;
			if (age > lifetime)
			{
				delete = true;
				return;
			}
			Color[] p;
			if (palette == "custom")
			{
				p = cpalette;
			}
			else
			{
				p = Particle.Palettes[palette];
			}

			if (p.Length > 1)
			{
				// Each pair of neighbouring colours gets an equal share of the lifetime. For
				// example, three colours over a lifetime of 2 give dt = 1, so at age 1.5 i is 1
				// and f is 0.5, halfway from p[1] to p[2].
				float dt = lifetime / (p.Length - 1);
				// Math.Min stops i from going past the last pair, so p[i + 1] stays inside the
				// array.
				int i = (int)Math.Min(p.Length - 2, (age
					/ dt));
				float f = 1 - (dt - age % dt) / dt;
				tint = new Color(Vector4.Lerp(p[i].ToVector4(),
					p[i + 1].ToVector4(), f));
			}
		}
	}
}
