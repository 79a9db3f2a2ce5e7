/*
 * An enemy that spawns at a random spot away from the player's fly, then loops between turning
 * toward the fly and charging along that heading, and flags the fly as dying when it gets close.
 * MosquitoInitialize must run before Update, since it loads the sprite sheet and sets the start
 * position. Update switches phase through go, with each phase lasting 100 updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace StuntFly
{
    class MosquitoEnemy : ActorAnimated
    {
        Texture2D tex;
        int go;
        SpriteFont f;
        Vector2 fmid;
        float dx, dy;
        float dxs, dys;
        float len;
        int counter;
        int counter2;

        public void MosquitoInitialize(ContentManager content, Random rand, ActorAnimated fly)
        {
            vx = 0.0f;
            vy = 0.0f;

            tex = content.Load<Texture2D>("Final//SpriteSheets//Skeeter_Sheet");
            f = content.Load<SpriteFont>("Fonts//Score");
            Init(10.0f, tex, 4, 5, new Vector2(200, 200), 0);
            animate = true;
            pos = new Vector2(300, 300);
            origin = new Vector2(128, 128);

            pos = new Vector2(MathHelper.Lerp(100.0f, 1900.0f, (float)rand.NextDouble()), MathHelper.Lerp(50.0f, 650.0f, (float)rand.NextDouble()));
            
            bool done = false;
            
            // Tries up to ten random positions and stops at the first one more than 600 units from
            // the fly; if none is that far, the tenth position is kept.
            for (int i = 0; !done && i < 10; i++)
            {
                pos.X = MathHelper.Lerp(100.0f, 1900.0f, (float)rand.NextDouble());
                pos.Y = MathHelper.Lerp(50.0f, 670.0f, (float)rand.NextDouble());

                float dfx = fly.pos.X - pos.X;
                float dfy = fly.pos.Y - pos.Y;

                float len = (float)Math.Sqrt(dfx * dfx + dfy * dfy);

                if (len > 600)
                {
                    done = true;
                }
            }
        }

        public override void Update (GameTime g, ref ActorAnimated fly)
        {
            if (alive)
            {
                mid.X = pos.X;
                mid.Y = pos.Y;

                fmid.X = fly.pos.X + fly.actorrect.Width / 2;
                fmid.Y = fly.pos.Y + fly.actorrect.Height / 2;

                dx = fmid.X - mid.X;
                dy = fmid.Y - mid.Y;

                dxs = dx * dx;
                dys = dy * dy;

                len = (float)Math.Sqrt(dxs + dys);

                // Aiming phase: the velocity is recomputed every update as the unit direction
                // times speed, but pos is not changed. For example, dx=300, dy=400 gives len=500,
                // so a speed of 10 gives vx=6 and vy=8.
                if (go == 0)
                {
                    counter++;

                    // Atan2 gives the angle to the fly, and a quarter turn is added to it.
                    ro = (float)Math.Atan2(dy, dx) + MathHelper.Pi / 2.0f;

                    vx = dx * (speed / len);
                    vy = dy * (speed / len);

                    if (counter >= 100)
                    {
                        go = 1;
                        counter = 0;
                    }
                }
                else if (go == 1)
                {
                    // Charge phase: the mosquito moves by the velocity frozen at the last aiming
                    // update, so it does not steer toward the fly.
                    counter2++;

                    pos.X += vx;
                    pos.Y += vy;

                    if (counter2 >= 100)
                    {
                        go = 0;
                        counter2 = 0;
                    }
                }

                // This check runs in both phases and uses len from before this update's move.
                if (len < 30)
                {
                    fly.dying = true;
                }


                base.Update(g, ref fly);
            }
        }

        public override void Draw (SpriteBatch s, Camera2D cam)
        {
            // Drawing is skipped once alive is false, matching Update.
            if (alive)
            {
                DrawInternal(s, Color.White, cam);
            }
        }

    }
}
