/*
 * Moves and draws a sprite from a texture registered by name, shared by all sprites. Textures must
 * be added before a sprite naming them is built. Update advances position by velocity and rotation
 * by degrees a second, both times elapsed. Draw(sb) needs the caller's Begin/End; Draw() uses the
 * sprite's own lazily made batch, which Dispose frees.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClusterStorm
{
	class Sprite : IDisposable
	{
		static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public Vector2 position;
		public Vector2 velocity;
		public Color tint = Color.White;
		public float scale = 1;
		public float rotation;
		public float roationspeed; // degrees a second
		public bool delete;

		Game game;
		Texture2D texture;
		SpriteBatch batch;

		public static void AddTexture(string name, Texture2D texture)
		{
			textures[name] = texture;
		}

		public Sprite(Game game, string texture, Vector2 position)
		{
			this.game = game;
			// an unregistered name throws KeyNotFoundException.
			this.texture = textures[texture];
			this.position = position;
		}

		public virtual void Update(float elapsed)
		{
			position += velocity * elapsed;
			rotation += MathHelper.ToRadians(roationspeed) * elapsed;
		}

		public virtual void Draw(SpriteBatch sb)
		{
			DrawOwn(sb);
		}

		// only this sprite, not what a subclass draws with it
		void DrawOwn(SpriteBatch sb)
		{
			// origin at the texture's centre, so position, rotation and scale all act about the
			// centre.
			sb.Draw(texture, position, null, tint, rotation,
				new Vector2(texture.Width / 2f, texture.Height / 2f), scale, SpriteEffects.None, 0);
		}

		public virtual void Draw()
		{
			if (batch == null)
			{
				batch = new SpriteBatch(game.GraphicsDevice);
			}
			batch.Begin();
			DrawOwn(batch);
			batch.End();
		}

		public void Dispose()
		{
			if (batch != null)
			{
				batch.Dispose();
				batch = null;
			}
		}
	}
}
