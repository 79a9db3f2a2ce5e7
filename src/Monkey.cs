/*
 * A monkey swinging on a vine around a fixed pivot above the playfield. While alive, each update
 * moves it further along a circle, kills the fly when their rectangles overlap, and plays a scream
 * once each time it swings far to the right. While not alive it is parked at the circle's starting
 * angle. Draw renders the monkey, then the vine from the pivot, turned to follow the swing.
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
    class Monkey : ActorAnimated
    {

        Texture2D tex;
        public float ang;
        private float radius = 1800f;
        Vector2 center;

        float wait;

        int whichdirection;

        SpriteFont f;
        Rectangle vinerect;
        Texture2D vinetex;
        Rectangle screenrect;

        SoundEffect oooohaha;

        public void MonkeyInitialize(ContentManager content)
        {
            oooohaha = content.Load<SoundEffect>("Music//MonkeyScream");
            f = content.Load<SpriteFont>("Fonts//Score");
            actorrect = new Rectangle(-200, -200, 300, 300); //put it off the screen
            tex = content.Load<Texture2D>("Final//SpriteSheets//monkey");
            vinetex = content.Load<Texture2D>("vine");
            //single frame with the tex in it.
            Init(2.0f, tex, 1, 0, new Vector2(actorrect.Width, actorrect.Height), 0);
            pos.X = actorrect.X;
            pos.Y = actorrect.Y;
            // With this centre and radius 1800, ang 0 puts pos at (2800, -1500) and ang π/2 at
            // (1000, 300).
            center = new Vector2(1000, -1500);
            wait = 1;
        }
        public override void Update(GameTime gt, ref ActorAnimated fly)
        {
            if (!alive)
            {
                ang = 0;
                pos.X = (float)(center.X + (radius) * Math.Cos(ang));
                pos.Y = (float)(center.Y + (radius) * Math.Sin(ang));
            }

            if (alive)
            {
                whichdirection = 1;
                ang += .01f;
                if (ang > MathHelper.TwoPi)
                {
                    ang -= MathHelper.TwoPi;
                }
                pos.X = (float)(center.X + (radius) * Math.Cos(ang));
                pos.Y = (float)(center.Y + (radius) * Math.Sin(ang));
                // actorrect here still holds the previous update's position, because base.Update
                // refreshes it only at the end.
                if (actorrect.Intersects(fly.actorrect))
                {
                    //if he hits you he kills you
                    fly.dying = true;
                }
                if (whichdirection == 0)
                {
                    flipeffect = true;
                }
                else
                {
                    flipeffect = false;
                }

                vinerect.X = (int)(center.X);
                vinerect.Y = (int)(center.Y);
                //if he gets on the right of the screen

                if (pos.X >= 2500)
                {
                    // wait rearms the scream: it plays once when pos.X reaches 2500 and again only
                    // after pos.X has dropped back below.
                    if (wait == 1)
                    {
                        oooohaha.Play();
                        wait = 0;
                    }
                }
                else
                {
                    wait = 1;
                }
                vinerect.Width = 20;
                vinerect.Height = 1900;
            }
            base.Update(gt, ref fly);
        }

        public override void Draw(SpriteBatch sprites, Camera2D cam)
        {
            DrawInternal(sprites, Color.White, cam);
            cam.Project_Rect(vinerect, 0, ref screenrect);

            // A rectangle whose 1900-pixel length runs along +Y points at angle ang only after
            // turning by ang − π/2, so the vine reaches from the pivot toward the monkey.
            sprites.Draw(vinetex, screenrect, null, Color.White, ang - MathHelper.PiOver2-.01f,
                       new Vector2(0, 0), SpriteEffects.None, 0);
        }

    }
}
