/*
 * A toad riding a lily pad that sways sideways and bobs around a random spot, killing the fly when
 * their centres come within 75 px. Toadinitialize builds the pad as a separate non-controllable
 * ActorAnimated and places both. Update moves the pad along two sine waves, seats the toad on it,
 * and then runs Calculate_Distance, which turns the toad toward the fly. Draw renders the pad,
 * then the toad, and the tongue when the toad shows frame 1.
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
    ///<summary> This is the frog that lies on the lilypad and siimmers on the top. </summary>
    class ToadEnemy : ActorAnimated
    {
        ActorAnimated lilly;

        Texture2D Frogsheet, LilySheet;

        Rectangle deathrect;

        /// <summary>
        /// Phase angles. t grows 0.1 per update, giving a bob of about 63 updates, and z grows
        /// 0.005, giving a sway of about 1257 updates.
        /// </summary>
        float t,z;

        SoundEffect lick;

        Rectangle extratoung;

        Texture2D extoungtex;
        /// <summary>
        /// Base point of the pad's motion, copied from its starting rectangle.
        /// </summary>
        float y;
        float x;
        Rectangle bulb;
        Texture2D bulbtex;

        Random rand;
        Vector2 POS;

        float deltax;
        float deltay;
        float len;


        public void Toadinitialize(ContentManager content, ActorAnimated fly)
        {
            rand = new Random();
            Frogsheet = content.Load<Texture2D>("Final//SpriteSheets//FlyingToadSheet");
            LilySheet = content.Load<Texture2D>("Final//SpriteSheets//LilyPad_Sheet");
            //pass the sheet and the amount of frames with the time for each frame
            Init(0f, Frogsheet, 2, 100f, new Vector2(55,56)*2, 0);
            lilly = new ActorAnimated();
            extoungtex = content.Load<Texture2D>("Final//FlyingToad_Tongue");
            bulbtex = content.Load<Texture2D>("Final//FlyingToad_Tongue_End");
            lick = content.Load<SoundEffect>("Music//lick");
            lilly.Init(8f, LilySheet, 2, 50f, new Vector2(70,50)*2, 0);
            bool goodpos = false;
            // Ten tries for a spot more than 300 px from the fly. If none succeeds, the pad, the
            // toad and x, y all keep their default zeros, so the pad sways around the origin.
            for(int i = 0;!goodpos&&i<10;i++)
            {
                POS.X = MathHelper.Lerp(100, 1900, (float)rand.NextDouble());
                POS.Y = MathHelper.Lerp(50, 670, (float)rand.NextDouble());
                float dx = (fly.pos.X - POS.X);
                float dy = (fly.pos.Y - POS.Y);
                float dist = (float)Math.Sqrt(dx * dx + dy * dy);
                if (dist > 300)
                {
                    goodpos = true;
                }
            }
            if(goodpos)
            {
                lilly.pos = POS;
                lilly.actorrect.X = (int)POS.X;
                lilly.actorrect.Y = (int)POS.Y;
                pos.X = (lilly.pos.X) + 20;
                pos.Y = (lilly.pos.Y) - 10;
                y = lilly.actorrect.Y;
                x = lilly.actorrect.X;
            }
            // With animate false, base.Update never advances currentFrame, so the tongue shows
            // only if currentFrame is set from outside.
            animate = false;
        }

        public override void Update(GameTime gtime, ref ActorAnimated fly)
        {
            //makes it go in a serpentine manner.
            lilly.Update(gtime, ref fly);
            float oldx = lilly.pos.X;
           lilly.pos.Y = y + (float)(20 * Math.Sin(t));
            lilly.pos.X = x + (float)(400 * Math.Sin(z));
          

            
            // Both pieces face the pad's travel direction. Calculate_Distance later resets the
            // toad's facing toward the fly.
            if ((lilly.pos.X) >= oldx)
            {
                flipeffect = false;
                lilly.flipeffect = false;
            }
            else
            {
                flipeffect = true;
                lilly.flipeffect = true;
            }
            t += .1f;
            z += .005f;
            base.Update(gtime, ref fly);
            // The toad sits 20 px right of and 10 px above the pad. This runs after base.Update,
            // so the toad's actorrect holds the previous position.
            pos.X = (lilly.pos.X) + 20;
            pos.Y = (lilly.pos.Y) - 10;
            Calculate_Distance(ref fly);
        }

        public override void Calculate_Distance(ref ActorAnimated fly)
        {
            deltax = (fly.actorrect.X - (actorrect.X + actorrect.Width / 2) + fly.actorrect.Width / 2);
            deltay = (fly.actorrect.Y - (actorrect.Y + actorrect.Height / 2) + fly.actorrect.Height / 2);
            Double x2 = deltax * deltax;
            Double y2 = deltay * deltay;
            len = (float)Math.Sqrt(x2 + y2);
            // Below 20 px the velocity is left unchanged, which keeps speed/len away from tiny or
            // zero lengths.
            if (len > 20)
            {
                vx = deltax * (speed / len);
                vy = deltay * (speed / len);
            }
            //grab ya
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

        public override void Draw(SpriteBatch sprites, Camera2D cam)
        {
            // The pad is drawn first so the toad appears on top of it.
            lilly.DrawInternal(sprites, Color.White, cam);
            DrawInternal(sprites, Color.White, cam);
            if (currentFrame == 1)
            {
                sprites.Draw(extoungtex, extratoung, Color.White);
                if (flipeffect)
                {
                    sprites.Draw(bulbtex, bulb, null, Color.White, 0f, new Vector2(0, 0),
                        SpriteEffects.FlipHorizontally, 0f);
                }
                else
                {
                    sprites.Draw(bulbtex, bulb, Color.White);
                }
            }

        }
    }
}
