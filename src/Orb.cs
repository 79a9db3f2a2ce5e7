/*
 * Implements a 30 by 30 collectible orb. While the target is 100 or more units away, the orb bobs
 * up and down on a sine wave around its starting height. Once the target is closer, the orb moves
 * toward it by about 14 units per Update. When it starts an Update within 30 units, it adds one to
 * the score passed by reference, plays a sound and marks itself dead. Draw uses camera projection
 * when initialized for the game, and raw coordinates otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace StuntFly
{
    class Orb
    {//Orbs for use, make em, move em etc
        public Rectangle Orbrect;
        Texture2D Orbtexture;
        Rectangle dest;
        SoundEffect bloop;
        Rectangle screenrect;
        public bool dead;
        enum type { points, baby_fly }
        Rectangle topmark;
        Rectangle bottommark;
        bool game;
        /// <summary>
        /// Starting Y, the centre line of the sine bob.
        /// </summary>
        int y;
        /// <summary>
        /// Phase of the bob, advanced by 0.05 on each Update while the target is out of range.
        /// </summary>
        double t;
       
        public void Initialize(ContentManager content, Vector2 pos, bool gamed)
        {
            game = gamed;
            Orbrect.X = (int)( pos.X);
            Orbrect.Y = (int)(pos.Y);
            Orbrect.Width = 30;
            Orbrect.Height = 30;//dimensions
            Orbtexture = content.Load<Texture2D>("Final//neworb");
            bloop = content.Load<SoundEffect>("Music//bloop");
            topmark.X = Orbrect.X;
            topmark.Y = Orbrect.Y - 60;
                bottommark.Y=Orbrect.Y+Orbrect.Height + 60;
                bottommark.X = Orbrect.X;
                y = Orbrect.Y;
        }
        float speed = 14;
        public void Update(Rectangle target, ref int score)//update it
        {
            if (!dead)
            {
                dest = target;

                // Measures from the orb's centre to the target's centre. For example, a target at
                // X 200 with width 40 and an orb at X 100 give 200 - 115 + 20 = 105.
                double dx = dest.X - (Orbrect.X + Orbrect.Width / 2) + dest.Width / 2;//diff x and y
                double dy = dest.Y - (Orbrect.Y + Orbrect.Height / 2) + dest.Height / 2;
                double dxpow = dx * dx;
                double dypow = dy * dy;
                double Dis = Math.Sqrt(dxpow + dypow);
                if (Dis < 100)//movement towards the dest
                {

                    // Scaling by speed over distance gives a step about 14 long toward the target.
                    // For example, dx 30 and dy 40 (distance 50) give 8.4 and 11.2, truncated to 8
                    // and 11.
                    float MoveX = (float)(dx) * (speed / (float)(Dis));
                    float MoveY = (float)(dy) * (speed / (float)(Dis));
                    Orbrect.X += (int)MoveX;
                    Orbrect.Y += (int)MoveY;
                }
                else//sin function
                {
                    // Sets Y outright from the start height, so the orb swings between y - 20 and
                    // y + 20.
                    Orbrect.Y = (int)(y + 20 * (Math.Sin(t)));//moving up snd down
                    t += 0.05f;
                }
                
                // Uses the distance measured before this call's move, so an orb that steps into
                // range is collected on the following Update.
                if (Dis < 30)//if in range collect the orb
                {
                    score++;// checks if it hit
                    dead = true;
                    bloop.Play(0.5f, 0, 0);//nice sound
                }
                

            }
        }
        void scoref(int number)
        {
            number++;
        }
        public void Draw(SpriteBatch sprites, Camera2D cam)
        {
            if (!dead)
            {
                if (game)
                {
                    cam.Project_Rect(Orbrect, 0, ref screenrect);//tis a fucking camera
                    sprites.Draw(Orbtexture, screenrect, Color.White);
                }
                else
                {
                    sprites.Draw(Orbtexture, Orbrect, Color.White);
                }
            }

        }
       }
}
