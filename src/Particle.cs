/*
 * Represents one particle for weather, smoke, fire, explosion, bullet or custom projectile
 * effects. One of two initializers sets its type, texture and rectangle size, a random position
 * inside the given X and Y ranges, and a random velocity. The velocity is picked either per axis
 * or as a random direction times a random speed. Each Update moves the particle by its velocity
 * and grows, fades or shrinks it by type. Update clears trulyalive once the lifetime passes and
 * the type's end condition holds, or once size or alpha reach zero. The custom type also curves
 * downward under a growing vertical speed and marks the first living actor it hits as dying. draw
 * projects through Camera2D and draws only live particles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StuntFly
{
    public class Particle
    {
        ParticleType ptype;
        public enum ParticleType
        {
            snow,
            rain,
            bullet,
            smoke,
            fire,
            splosion,
            custom,
            
        }
        public float ang;
        public Texture2D tex;
        public float Wait;
        /// <summary>
        /// Counts Update calls while alive; once it exceeds lifetime the particle is dying.
        /// </summary>
        public float lifetimer;
        public float lifetime;
        public bool dying;
        public Vector2 pos;
        Vector2 Min_MaxX;
        Vector2 Min_MaxY;
        public Vector2 Speed;
        public Rectangle rect;
        /// <summary>
        /// The real liveness flag; dying only means the lifetime has passed.
        /// </summary>
        public bool trulyalive=true;
        Rectangle screenrect;
        /// <summary>
        /// Alpha for smoke, held at 255 until dying, then lowered by 5 per Update, so it reaches 0
        /// after 51 dying calls.
        /// </summary>
        int A = 255;
        Vector2 orig;
        Color SmokeColor;
        /// <summary>
        /// Ranges are (min, max) pairs packed into a Vector2. A gamepad, if passed, sets ang from
        /// the right thumbstick with Y negated, because stick Y points up while screen Y grows
        /// downward. speedbul is the launch speed and is read only for the custom type.
        /// </summary>
        public void initialize(ParticleType type, ContentManager content, float life, Vector2 min_maxX, Vector2 min_maxY, Vector2 min_maxSpeedx,Vector2 min_maxSpeedy, float wait, Random rand, GamePadState? gpad = null, int speedbul = 0)//weird emittion
        {
            pos=new Vector2(-5000,-500000);
            Wait = wait;
            orig = new Vector2();
            lifetime = life;
            SmokeColor = new Color(255, 255, 255, A);
           if(gpad!=null)
              ang = (float)-Math.Atan2(((GamePadState)gpad).ThumbSticks.Right.Y, ((GamePadState)gpad).ThumbSticks.Right.X);
            

            ptype = type;
            Min_MaxX = min_maxX;
            Min_MaxY = min_maxY;
            rect.X = -6000; rect.Y = -60000; rect.Width = 20; rect.Height = 20;
            // Each component is picked uniformly between its min and max; for example, a range (2,
            // 6) with a random 0.25 gives 3.
            Speed.X = MathHelper.Lerp(min_maxSpeedx.X, min_maxSpeedx.Y, (float)rand.NextDouble());
            Speed.Y = MathHelper.Lerp(min_maxSpeedy.X, min_maxSpeedy.Y, (float)rand.NextDouble());
            pos.X = MathHelper.Lerp(Min_MaxX.X, Min_MaxX.Y, (float)rand.NextDouble());
            pos.Y = MathHelper.Lerp(Min_MaxY.X, Min_MaxY.Y, (float)rand.NextDouble());
            if (ptype == ParticleType.smoke)
            { tex = content.Load<Texture2D>("Particles//smoke"); }
            if (ptype == ParticleType.rain)
            {
                tex = content.Load<Texture2D>("Particles//rain");
            }
            if (ptype == ParticleType.snow)
            {
                tex = content.Load<Texture2D>("Particles//snow");
            }
            if (ptype == ParticleType.fire)
            {
                tex = content.Load<Texture2D>("Particles//Fire");
            }
            if (ptype == ParticleType.bullet)
            {
                tex = content.Load<Texture2D>("Particles//bullet");
            }
            if (ptype == ParticleType.splosion)
            {
                tex = content.Load<Texture2D>("Particles//fire");
                rect.Width = 50; rect.Height = 50;
            }
            // Replaces the random velocity with speedbul along ang, plus 1 downward. For example,
            // ang 0 and speedbul 10 give (10, 1).
            if (ptype == ParticleType.custom)
            {
                rect.Width = 100; rect.Height = 50;
                Speed.X = (float)(Math.Cos(ang) * speedbul);
                Speed.Y = (float)(Math.Sin(ang) * speedbul);
                Speed.Y += 1;
            }
        }
        /// <summary>
        /// Picks a random direction and, separately, a speed between minSpeed and maxSpeed, so
        /// particles spread out from their start in all directions. It does not handle the custom
        /// type.
        /// </summary>
        public void initializeNormalize(ParticleType type, ContentManager content, float life, Vector2 min_maxX, Vector2 min_maxY, float minSpeed, float maxSpeed, float wait, Random rand)
        {
            Wait = wait;
            lifetime = life;
            SmokeColor = new Color(255, 255, 255, A);
            Vector2 Random = new Vector2();



            ptype = type;
            Min_MaxX = min_maxX;
            Min_MaxY = min_maxY;
            rect.X = -2000; rect.Y = -2000; rect.Width = 20; rect.Height = 20;
            Random.X = MathHelper.Lerp(-1, 1, (float)rand.NextDouble());
            Random.Y = MathHelper.Lerp(-1, 1, (float)rand.NextDouble());
            // After normalizing, the lerped factor becomes the whole speed; for example, factor 5
            // along (0.6, 0.8) gives a velocity of (3, 4).
            Random.Normalize();
            float factor = MathHelper.Lerp(minSpeed, maxSpeed, (float)rand.NextDouble());
            Speed.X = factor * Random.X;
            Speed.Y = factor * Random.Y;
            pos.X = MathHelper.Lerp(Min_MaxX.X, Min_MaxX.Y, (float)rand.NextDouble());
            pos.Y = MathHelper.Lerp(Min_MaxY.X, Min_MaxY.Y, (float)rand.NextDouble());
            if (ptype == ParticleType.smoke)
            { tex = content.Load<Texture2D>("Particles//smoke"); }
            if (ptype == ParticleType.rain)
            {
                tex = content.Load<Texture2D>("Particles//rain");
            }
            if (ptype == ParticleType.snow)
            {
                tex = content.Load<Texture2D>("Particles//snow");
            }
            if (ptype == ParticleType.fire)
            {
                tex = content.Load<Texture2D>("Particles//fire");
            }
            if (ptype == ParticleType.bullet)
            {//bullet
                tex = content.Load<Texture2D>("Particles//bullet");
            }
            if (ptype == ParticleType.splosion)
            {//boom
                tex = content.Load<Texture2D>("Particles//fire");
                rect.Width = 50; rect.Height = 50;
            }
        }
        public void Update(GameTime gtime,List<ActorAnimated> t)
        {//move
            if (trulyalive)
            { SmokeColor.A = (byte)A;
                lifetimer++;
                if (ptype == ParticleType.bullet)
                {
                    rect.Width = 20;
                    rect.Height = 20;
                }
                if (ptype == ParticleType.rain)
                {
                    rect.Width = 5;
                    rect.Height = 20;

                }
                if (ptype == ParticleType.snow)
                {
                    rect.Width = 7;
                    rect.Height = 7;

                }
                // Smoke grows by one pixel each way per call until dying, then stops growing and
                // fades instead.
                if (ptype == ParticleType.smoke)
                {
                    if (!dying)
                    {
                        A = 255;

                        rect.Width++;
                        rect.Height++;
                    }
                    else
                    {
                        A = A - 5;
                    }
                }

                if (ptype == ParticleType.fire)
                {
                    rect.Width = rect.Width;
                    rect.Height = rect.Height;
                }

                // Explosion particles start at 50 and shrink by 4 per call, so both sides drop
                // below zero on the 13th call, where the size check after this block ends them.
                if (ptype == ParticleType.splosion)
                {
                    rect.Width = rect.Width - 4;
                    rect.Height = rect.Height - 4;
                }
                  

                    pos.X = pos.X + Speed.X;


                    pos.Y = pos.Y + Speed.Y;

                
               

                rect.Y = (int)pos.Y; rect.X = (int)pos.X;

                // Recomputed every call from the counter. For example, lifetime 30 makes the 31st
                // Update the first dying one.
                if (lifetimer > lifetime)
                {
                    dying = true;
                }
                else
                { dying = false; }
                if (dying)
                {
                    // Rain, snow, fire and bullets neither fade nor shrink, so they end here.
                    if ((rect.Width == 0 && rect.Height == 0)||A<=0 || ptype == ParticleType.rain || ptype == ParticleType.snow || ptype == ParticleType.fire || ptype == ParticleType.bullet)
                    {
                        trulyalive = false;
                    }
                }

                // Custom particles end as soon as the lifetime passes, regardless of size or
                // alpha.
                if (ptype == ParticleType.custom && lifetimer>lifetime)
                {
                    trulyalive = false;
                }
            }
            // This check runs even when trulyalive is false: a zero size or zero alpha ends the
            // particle.
            if ((rect.Width <= 0 && rect.Height <= 0) || A <= 0)
            {
                trulyalive = false;
            }
            // tex must be non-null here. The custom type never loads a texture in initialize, so
            // the caller has to assign it.
            orig.X = tex.Width / 2;
            orig.Y = tex.Height / 2;
            if (ptype == ParticleType.custom)
            {
           
                 // The drawing angle follows the velocity, so the projectile points along its arc,
                 // and adding 0.1 each call bends the arc downward.
                 ang = (float)Math.Atan2(Speed.Y, Speed.X);
                Speed.Y += 0.1f;
   
                foreach (ActorAnimated a in t)
                {
                    if (trulyalive && a.alive)
                    {
                        // Tests the centre point of rect. The first hit clears trulyalive, so one
                        // projectile marks at most one actor as dying.
                        if (a.actorrect.Contains(rect.Width/2 + rect.X, rect.Height/2 + rect.Y))
                        {
                            a.dying = true;
                            trulyalive = false;
                        }
                    }
                }
            }
        }
        public void draw(SpriteBatch sprites, Camera2D cam)
        {
            
           // The rectangle is projected even for dead particles.
           cam.Project_Rect(rect, 0, ref screenrect);
            // Smoke uses SmokeColor so its alpha fade shows; custom particles are drawn rotated by
            // ang about the texture centre.
            if (trulyalive)
            {
                if (ptype == ParticleType.smoke)
                {
                    sprites.Draw(tex, screenrect, SmokeColor);
                }
                if (ptype == ParticleType.snow || ptype == ParticleType.rain || ptype == ParticleType.bullet)
                {
                    sprites.Draw(tex, screenrect, Color.White);
                }
                if (ptype == ParticleType.fire)
                {
                    sprites.Draw(tex, screenrect, Color.White);
                }
                if (ptype == ParticleType.splosion)
                {
                    sprites.Draw(tex, screenrect, Color.White);
                }
                if (ptype == ParticleType.custom)
                {
                    sprites.Draw(tex, screenrect, null, Color.White, ang, orig, SpriteEffects.None, 0);
                }
            }
        }
    }
}
