/*
 * A shield that either stays at a fixed screen rectangle or, in game mode, follows an actor,
 * destroys nearby actors and wears out. Init does not set alive, which starts false, so nothing is
 * drawn, counted down or followed until a caller sets it. In game mode each live Update kills
 * every listed actor whose middle is within 200 px, revives the followed actor, counts down time
 * and moves onto that actor's middle. Its rotation is recomputed every update to face a fixed moon
 * point and is used only when drawing in game mode.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace StuntFly
{
    class Shield
    {
        float rotation;
        public int time = 300;
        public Rectangle rect;
        Texture2D tex;
        public Vector2 POS;
        public bool alive;
        bool Game;
        Rectangle screenrect;

        Vector2 origin, moon = new Vector2(1481,233);
        Vector2 distfrommoon; 

        public void Init(ContentManager content, bool game, Vector2 startpos)
        {
            Game = game;
            POS = startpos;
            rect.X = (int)POS.X;
            rect.Y = (int)POS.Y;
            if (Game)
            {
                rect.Width = 280;
                rect.Height = 280;
            }
            else
            {
                rect.Width = 100;
                rect.Height = 100;
            }
            tex = content.Load<Texture2D>("Items//Shield");
        }

        /// <summary>
        /// In game mode the kill checks, the countdown and the following all need alive.
        /// </summary>
        public void Update(ActorAnimated follow, List<ActorAnimated> act)
        {
            distfrommoon.X = moon.X - POS.X;
            distfrommoon.Y = moon.Y - POS.Y; 

            // rect is taken from POS before POS jumps to the followed actor, so it trails by one
            // update.
            rect.X = (int)POS.X;
            rect.Y = (int)POS.Y;
            if (Game && alive)
            {
                float len;
                float deltax;
                float deltay;
                foreach (ActorAnimated a in act)
                {
                    deltax = a.middle.X - POS.X;
                    deltay = a.middle.Y - POS.Y;
                    len = (float)(Math.Sqrt(deltax*deltax +deltay*deltay));
                    if (len < 200)
                    {
                        a.dying = true;
                        follow.alive = true;
                        follow.dying = false;
                    }
                }
            }
            // The swapped Atan2 arguments measure the angle from the Y axis. A moon straight above
            // gives Atan2(0, negative) = π and a rotation of 0, while a moon to the right gives
            // π/2, so the texture's top faces the moon.
            rotation = (float)-Math.Atan2(distfrommoon.X, distfrommoon.Y) + MathHelper.Pi;

            origin.X = tex.Width / 2;
            origin.Y = tex.Height / 2;

            if (Game)
            {
                if (alive)
                {
                    time--;
                    POS.X = follow.middle.X;
                    POS.Y = follow.middle.Y;
                }
                if (time <= 0)
                {
                    alive = false;
                }
            }
            rotation += 0.01f;

            if (rotation > MathHelper.TwoPi)
            {
                rotation -= MathHelper.TwoPi;
            }
        }

        public void Draw(SpriteBatch sprites, Camera2D cam)
        {
            if (alive)
            {
                if (Game)
                {
                    cam.Project_Rect(rect, 0, ref screenrect);
                    sprites.Draw(tex, screenrect, null, Color.White, rotation, origin, SpriteEffects.None, 0f);
                }
                else
                {
                    // origin is the texture centre, so rect's X and Y mark where that centre
                    // lands; in game mode that point is the followed actor's middle.
                    sprites.Draw(tex, rect, null, Color.White, 0f, origin, SpriteEffects.None, 0f);
                }
            }
        }


    }
}
