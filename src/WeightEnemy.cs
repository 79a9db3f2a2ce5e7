/*
 * Implements a falling obstacle built on ActorAnimated. WeightInitialize loads the texture and
 * sets the start position. While alive, each Update adds 0.05 to the fall speed, moves the weight
 * down, runs the base update, and sets the fly's dying flag when the weight overlaps it from
 * above. The weight sets its own dying flag once its bottom passes 720, and Draw draws it only
 * while alive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace StuntFly
{
    class WeightEnemy : ActorAnimated
    {
        Texture2D Texture;
        float acc;
        SpriteFont f;
        List<ActorAnimated> A;
        public void WeightInitialize(ContentManager content, List<ActorAnimated> a, ActorAnimated fly,float x)//well dangit if this isnt a collideable obstacle
        {
            A = a;//create it,
            f = content.Load<SpriteFont>("Fonts//Score");
            Texture = content.Load<Texture2D>("weight");
            SpriteSheet = Texture;
            Init(6,Texture, 1, 0, new Vector2(150, 150), FRAME.width);
            // pos.X is copied from actorrect and then replaced by x, so only the starting Y of
            // -500 comes from these fixed values.
            actorrect.X = 500; actorrect.Y = -500; pos.X = actorrect.X; pos.Y = actorrect.Y; pos.X = x;
        }
        /// <summary>
        /// Fall speed per Update, starting at 0.4 and rising by 0.05 each call, so after 20 calls
        /// it is 1.4.
        /// </summary>
        float vel = 0.4f;
        public override void Update(GameTime gt, ref ActorAnimated fly)
        {
            if (alive)
            {
                acc = 0.05f;
                vel += acc;
                pos.Y += vel;
                base.Update(gt, ref fly);
                // A hit needs the weight's bottom below the fly's top, the fly's pos.X strictly
                // inside the weight's horizontal span, and the weight's top above the fly's pos.Y.
                if (actorrect.Bottom - fly.actorrect.Top > 0 && actorrect.X + actorrect.Width > fly.pos.X && actorrect.X < fly.pos.X && actorrect.Y<fly.pos.Y)//when you hit him
                {
                    fly.dying = true;//you are dead
                }
                if (actorrect.Bottom > 720)
                {
                    dying = true;//kills it
                }
            }
        }
        public override void Draw(SpriteBatch sprites, Camera2D cam)
        {
            if (alive)
            {
                DrawInternal(sprites, Color.White, cam);
            }
        }
    }
}
