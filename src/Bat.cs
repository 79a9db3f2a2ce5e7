/*
 * A bat that spawns at a random spot away from the fly and homes in on it for a fixed number of
 * updates while kept inside the playfield. After that it keeps its last heading until it passes
 * beyond a margin around the playfield, and then it dies. Update counts the life down, runs the
 * base animation and ends with Calculate_Distance. That method recomputes the velocity toward the
 * fly, flags the fly as dying when close and turns the bat to face it. Do_Move adds that velocity
 * to the position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace StuntFly
{
    ///<summary> This class creates the Bat with a toad on their </summary>
    class Bat : ActorAnimated
    {
        Texture2D Batsheet;
        int lifetimer = 200; //they get out of the screen after three seconds
        public Vector2 Pstate;

        double deltax, deltay, len;

        public void Batinitialize(ContentManager content, Random rand, ActorAnimated fly)
        {
            Batsheet = content.Load<Texture2D>("Final//SpriteSheets//Bat_Sheet");
            Init(6f, Batsheet, 4, 30f, new Vector2(100, 100), 0);
            actorrect.Width = 100;
            actorrect.Height = 100;
            bool goodpos = false;
            // Up to ten random tries for a spot more than 600 px from the fly; if every try fails,
            // the tenth position is kept.
            for (int i = 0; !goodpos && i < 10; i++)
            {
                pos.X = MathHelper.Lerp(100, 1900, (float)rand.NextDouble());
                pos.Y = MathHelper.Lerp(50, 670, (float)rand.NextDouble());
                float dx = (fly.pos.X - pos.X);
                float dy = (fly.pos.Y - pos.Y);
                float dist = (float)Math.Sqrt(dx * dx + dy * dy);
                if (dist > 600)
                {
                    goodpos = true;
                }
            }


        }

        public override void Update(GameTime gtime, ref ActorAnimated fly)
        {
            lifetimer--;
            if (lifetimer > 0)
            {
                Clamp();
            }
            // Once the life runs out, Clamp stops and the bat dies only after leaving 100 px past
            // the left or top edge, or passing X 2000 or Y 820.
            if (lifetimer <= 0)
            {
                //make it leave the screen
                if (pos.X + actorrect.Width < -100)
                {
                    alive = false;
                }
                if (pos.X > 2000)
                {
                    alive = false;
                }
                if (pos.Y + actorrect.Height < -100)
                {
                    alive = false;
                }
                if (pos.Y > 820)
                {
                    alive = false;
                }
            }
            Pstate = pos;
            base.Update(gtime, ref fly);
            animate = true;
            // actorrect becomes 200×200 after base.Update, so Clamp and the distance check use
            // that size, not the 100×100 set in Batinitialize.
            actorrect.Width = 200;
            actorrect.Height = 200;
            Calculate_Distance(ref fly);
        }


        public override void Calculate_Distance(ref ActorAnimated fly)
        {
            // deltax and deltay run from the bat's centre to the fly's centre.
            deltax = (fly.actorrect.X - (actorrect.X + actorrect.Width / 2) + fly.actorrect.Width / 2);
            deltay = (fly.actorrect.Y - (actorrect.Y + actorrect.Height / 2) + fly.actorrect.Height / 2);
            double x2 = deltax * deltax;
            double y2 = deltay * deltay;
            len = Math.Sqrt(x2 + y2);
            // With speed 6 and a delta of (300, 400), len is 500, giving vx 3.6 and vy 4.8, which
            // Do_Move truncates to 3 and 4. After the life ends, vx and vy keep their last values.
            if (lifetimer > 0)
            {
                if (len > 5)
                {
                    vx = (float)deltax * (speed / (float)len);
                    vy = (float)deltay * (speed / (float)len);
                }
            }
            if (len < 75f)
            {
                fly.dying = true;
            }

            if (deltax < 0)
            {
                flipeffect = true;
            }
            else
            {
                flipeffect = false;
            }
        }
        public override void Do_Move()
        {
            pos.X += (int)vx;
            pos.Y += (int)vy;
        }

    }
}
