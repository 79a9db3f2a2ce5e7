/*
 * Holds a bomb that stays inactive until Spawn arms it with a 50-tick fuse. While live, each
 * Update counts the fuse down and optionally spins the bomb. The bomb ends by setting dead and
 * explode, either when the fuse runs out or, in camera mode, when it touches a living enemy. In
 * camera mode the explode flag also marks every living enemy within 500 units as not alive.
 * Initialize must run before Update or Draw, because it loads the texture that Update reads for
 * the draw origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StuntFly
{
    class Bomb
    {
        /// <summary>
        /// Starts true, so an initialized bomb is neither updated as live nor drawn until Spawn
        /// clears it.
        /// </summary>
        public bool dead=true;//by deFULT
        /// <summary>
        /// Spawn arms the bomb only while this is true and then sets it false, so later Spawn calls
        /// are ignored until it is set back to true.
        /// </summary>
        public bool spawnable=true;//can be spanwed by a gun
        Texture2D Bombtex;///texture
        public Rectangle Bombrect;//what it spawns from
        public Vector2 Pos;//position
        Rectangle screenrect;
        bool Cam;//ismoving
        bool Rotate;//does it rotate
        public float rotatevalue;//rotate what value
        /// <summary>
        /// Spawn sets this to 50 and Update lowers it by one per call while the bomb is live.
        /// </summary>
        public float explodetimer;//timer
        /// <summary>
        /// Set together with dead when the fuse ends or an enemy is touched. Nothing in this class
        /// clears it.
        /// </summary>
        public bool explode;//exploding bomb
        /// <summary>
        /// Leaves the bomb dead with a fixed 50 by 50 rectangle. The rotate flag turns on spinning
        /// in Update; the cam flag selects camera projection in Draw and enables the enemy checks
        /// in Update.
        /// </summary>
        public void Initialize(ContentManager content, Vector2 pos, bool rotate, bool cam)//construct it
        {
            Pos = pos;//constructor etc.
            Rotate = rotate; 
            dead = true;
            Cam = cam;
             Bombtex = content.Load<Texture2D>("Items//Bomb");
            Bombrect = new Rectangle((int)pos.X, (int)pos.Y, 50, 50);
        }
        /// <summary>
        /// Pos takes SpawnPoint at once, but Bombrect only follows at the end of the next Update.
        /// </summary>
        public void Spawn(Vector2 SpawnPoint, ContentManager content)//the gun spawns it
        {
            if (spawnable)
            {
                Pos = SpawnPoint;//spawns
                dead = false;
                spawnable = false;
                explodetimer = 50;
            }
        }
        Vector2 origin;
        public void Update(List<ActorAnimated> enemylist)//motherfucking updates
        {
            if (!dead)
            {//bombs are updaate
                if (explodetimer > 0)
                {
                    explodetimer--;//timer
                    dead = false;
                    if (Rotate)
                    { rotatevalue += 0.15f; }
                }
                else if (explodetimer <= 0)//killed by timer
                {
                    dead = true;
                    explode = true;

                }

                // The enemy checks run only in camera mode; without it the bomb can only expire by
                // its timer.
                if (Cam)
                {
                    foreach (ActorAnimated a in enemylist)//checks against enemies for collideing
                    {
                        // Uses Bombrect as left by the previous Update, since the rectangle is
                        // synced to Pos only at the end of this method.
                        if (a.alive && a.actorrect.Intersects(Bombrect))
                        {
                            explode = true;//explode upon collision
                            dead = true;
                        }
                    }
                    float cx, cy, cxpow, cypow, Dis;
                    if (Cam)
                    {
                        foreach (ActorAnimated t in enemylist)
                        {
                            if (t.alive)
                            {//checks if they are close to the bomb
                                // explode can become true in this same call, from the timer branch
                                // or the collision loop above, so the blast lands on the tick the
                                // bomb dies.
                                if (explode)
                                {
                                    cx = Bombrect.X - t.actorrect.X;
                                    cy = Bombrect.Y - t.actorrect.Y;
                                    cxpow = cx * cx;
                                    cypow = cy * cy;
                                    // Distance between the top-left corners of the two rectangles.
                                    // For example, offsets of 300 and 400 give exactly 500, which
                                    // is not below 500, so that enemy survives.
                                    Dis = (float)Math.Sqrt(cxpow + cypow);
                                    if (Dis < 500)
                                    {//kills the enemy
                                        t.alive = false;
                                    }
                                }
                            }
                        }
                    

                    }
                }
            }
            // Runs whether or not the bomb is dead, so Pos drifts 2 units right and 2 down on
            // every call and the rectangle follows it.
            Pos.Y += 2;
         Pos.X += 2;//moves it
            Bombrect.X = (int)Pos.X;
            Bombrect.Y = (int)Pos.Y;
            // The texture centre is used as the rotation origin that Draw passes, so the sprite
            // spins about its middle.
            origin.X = Bombtex.Width / 2;
            origin.Y = Bombtex.Height / 2;//origins
        }
        public void Draw(SpriteBatch sprites, Camera2D cam)//fucking draws it
        {//whether it draws with the cam and so forth
            // In camera mode the world rectangle is projected to screen space first; otherwise
            // Bombrect is drawn as screen coordinates directly.
            if (Cam)
            {
                if (!dead)
                {
                    cam.Project_Rect(Bombrect, 0, ref screenrect);
                    sprites.Draw(Bombtex, screenrect, null, Color.White, rotatevalue,origin,SpriteEffects.None, 0);
                }
            }
            else 
            {
                if (!dead)
                {
                   sprites.Draw(Bombtex, Bombrect, null, Color.White, rotatevalue, origin, SpriteEffects.None, 0);
                }
            }
        }   
    }
}
