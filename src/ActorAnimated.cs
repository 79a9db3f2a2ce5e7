/*
 * Holds a sprite-sheet actor's position, collision rectangle and animation state, and serves as
 * the base for Bat, Monkey and ToadEnemy. Init must run first. It stores the sheet, the frame
 * count and the frame interval that Update uses to step through frames laid out in one horizontal
 * row, and it sets the 2000×720 playfield that Clamp keeps the actor inside. Each Update advances
 * the frame, copies pos into actorrect and, for a controllable actor, moves pos from the gamepad
 * stick or the arrow keys. Draw projects actorrect through the camera, while zerocamdraw draws
 * actorrect directly in screen space. Subclasses override Update, Calculate_Distance and Do_Move
 * to steer themselves.
 */
#region Using Statements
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
    /// <summary>
    /// Animated sprite actor
    /// </summary>
    public class ActorAnimated
    {
        //classes to support controller and boundries
        public PlayerIndex controllingPlayer;


        //what stops when player dies
        public bool alive = true;
        
        
        //which animation frame
        int frameCount;
        /// <summary>
        /// Column of the sheet being shown, kept in 0..frameCount-1 by the wrap in Update.
        /// </summary>
        public int currentFrame;
        /// <summary>
        /// timer collects elapsed milliseconds and is compared with interval, the milliseconds each
        /// frame stays on screen.
        /// </summary>
        float timer, interval;
        Rectangle source;
        public bool animate=true;
        /// <summary>
        /// Whole-sheet size; each frame is totalsheetwidth/frameCount wide and the full sheet
        /// height.
        /// </summary>
        float totalsheetwidth, totalsheetheight;
        public Texture2D SpriteSheet;

        //is this a shielded actor
        public int shielded;
        //is the actor dying 
        public bool dying;

        public float speed;
        public Vector2 origin = new Vector2(0, 0);

        //collision
        public Rectangle actorrect;
        /// <summary>
        /// Top-left corner in world space; Update copies it, truncated to int, into actorrect.
        /// </summary>
        public Vector2 pos;

        /// <summary>
        /// is it moved by you
        /// </summary>
        public bool controlable;
        //flipe it 
        public bool flipeffect;

        Color drawcolor;
        Rectangle screenrect;

        //AI stuff
        public float vx, vy;
        public Vector2 mid;
        /// <summary>
        /// Rotation in radians passed to every Draw call; with origin at (0,0) the sprite turns
        /// about its top-left corner.
        /// </summary>
        public float ro;

        /// <summary>
        /// Used only as a bounds holder for Clamp.
        /// </summary>
        Viewport playfield;

        /// <summary>
        /// Centre of the actor, recomputed from pos and actorrect's size in each live Update;
        /// Shield measures distances from it.
        /// </summary>
        public Vector2 middle;
        public bool ex;

        /// <summary>
        /// c picks control: 0 leaves the actor AI-driven, 1 lets Update move it from input, and any
        /// other value leaves controlable unchanged. frame must be at least 1 because Update
        /// divides the sheet width by it.
        /// </summary>
        public void Init(float s, Texture2D sheet, int frame, float timebetweenframes, Vector2 rectsize, int c)
        {
            playfield = new Viewport();
            actorrect.Width = (int)rectsize.X;
            actorrect.Height = (int)rectsize.Y;
            SpriteSheet = sheet;
            playfield.Width = 2000;
            playfield.Height = 720;
            drawcolor = new Color(255, 255, 255, 255);
            totalsheetwidth = sheet.Width;
            totalsheetheight = sheet.Height;
            speed = s;
            if (c == 0)
            {
                controlable = false;
            }
            else if (c == 1)
            {
                controlable = true;
            }
            interval = timebetweenframes;
            frameCount = frame;
        }

        //Allows you to stay in the camera frame
        public void Clamp()
        {
            // Each edge uses actorrect's size, so pos is treated as the top-left corner and the
            // whole rectangle is kept inside TitleSafeArea.
            if (pos.X < playfield.TitleSafeArea.Left)
            {
                pos.X = playfield.TitleSafeArea.Left;
            }
            if (pos.X + actorrect.Width > playfield.TitleSafeArea.Right)
            {
                pos.X = playfield.TitleSafeArea.Right - actorrect.Width;
            }
            if (pos.Y < playfield.TitleSafeArea.Top)
            {
                pos.Y = playfield.TitleSafeArea.Top;
            }
            if (pos.Y + actorrect.Height > playfield.TitleSafeArea.Bottom)
            {
                pos.Y = playfield.TitleSafeArea.Bottom - actorrect.Height;
            }
        }


        /// <summary>
        /// The color argument is ignored; drawcolor (opaque white) is always used.
        /// </summary>
        public void DrawInternal(SpriteBatch sprites, Color color, Camera2D camera)
        {
            if (alive)
            {
                // The projected rectangle is rebuilt on every draw, so camera movement takes
                // effect at once.
                camera.Project_Rect(actorrect, 0f, ref screenrect);
                if (flipeffect)
                {
                    sprites.Draw(SpriteSheet, screenrect, source, drawcolor,
                        ro, origin, SpriteEffects.FlipHorizontally, 1.0f);
                }
                else
                {
                    sprites.Draw(SpriteSheet, screenrect, source, drawcolor,
                        ro, origin, SpriteEffects.None, 1.0f);
                }
            }
        }


        public virtual void Update(GameTime time, ref ActorAnimated fly)
        {
            if (alive)
            {
                // Half-sizes use integer division, so a width of 55 adds 27, not 27.5.
                middle.X = (actorrect.Width / 2) + pos.X;
                middle.Y = (actorrect.Height / 2) + pos.Y;

                GamePadState state = GamePad.GetState(controllingPlayer);
                KeyboardState istate = Keyboard.GetState();

                timer += (float)time.ElapsedGameTime.TotalMilliseconds;

                //jumps at certains intervals for the animation
                if (timer > interval)
                {
                    if (animate)
                    {
                        currentFrame++;
                    }
                    // Setting timer to 0 drops any overshoot. With interval 30, a timer of 34
                    // restarts at 0, not 4.
                    if (currentFrame > frameCount - 1)    
                    {
                        currentFrame = 0;
                    }
                    timer = 0;
                }

                // For a 400-wide sheet with 4 frames and currentFrame 2, source becomes (200, 0,
                // 100, sheet height).
                source = new Rectangle(currentFrame * ((int)totalsheetwidth / frameCount),
                0, ((int)totalsheetwidth / frameCount), (int)totalsheetheight);



                // actorrect is set before the movement below, so the collision rectangle trails
                // pos by this update's movement.
                actorrect.X = (int)pos.X;
                actorrect.Y = (int)pos.Y;

                if (controlable)
                {
                    pos.X += state.ThumbSticks.Left.X * speed;
                    // Stick Y is positive when pushed up, but screen Y grows downward, so the
                    // vertical term uses -speed.
                    pos.Y += state.ThumbSticks.Left.Y * -speed;
                }

                if (controlable)
                {
                    // Keys are read only when no gamepad is connected for controllingPlayer. speed
                    // is truncated to int, so a speed of 2.5 moves 2 pixels per update.
                    if (state.IsConnected == false)
                    {
                        if (istate.IsKeyDown(Keys.Right))
                        {
                            pos.X += (int)speed;
                        }
                        //arrow keys
                        if (istate.IsKeyDown(Keys.Left))
                        {
                            pos.X -= (int)speed;
                        }
                        //move up
                        if (istate.IsKeyDown(Keys.Up))
                        {
                            pos.Y -= (int)speed;
                        }
                        //make him go down
                        if (istate.IsKeyDown(Keys.Down))
                        {
                            pos.Y += (int)speed;
                        }
                    }
                    else
                    {
                        //if there is a gamepad
                        actorrect.X = (int)pos.X;
                        actorrect.Y = (int)pos.Y;
                        pos.X += state.ThumbSticks.Left.X * speed;
                        pos.Y += state.ThumbSticks.Left.Y * -speed;
                        // Facing follows the sign of the stick's X. Exactly 0 leaves the last
                        // facing in place.
                        if (state.ThumbSticks.Left.X < 0)
                        {
                            flipeffect = true;
                        }
                        if (state.ThumbSticks.Left.X > 0)
                        {
                            flipeffect = false;
                        }
                    }
                }
            }
        }

        //calculate the distance between the fly and you
        public virtual void Calculate_Distance(ref ActorAnimated fly)
        {

        }

        public virtual void Draw(SpriteBatch sprites, Camera2D camera)
        {
            DrawInternal(sprites, Color.White, camera);
        }



        /// <summary>
        /// Draws actorrect as screen coordinates with no camera projection, using the source frame
        /// set by the last Update.
        /// </summary>
        public void zerocamdraw(SpriteBatch sprites)
        {
            if (alive)
            {
                if (flipeffect)
                {
                    sprites.Draw(SpriteSheet, actorrect, source, Color.White,
                    ro, origin, SpriteEffects.FlipHorizontally, 1.0f);
                }
                else
                {
                    sprites.Draw(SpriteSheet, actorrect, source, Color.White,
                        ro, origin, SpriteEffects.None, 1.0f);
                }
                    
            }
        }
        /// <summary>
        /// Empty in the base class. Bat overrides it to add vx and vy to pos.
        /// </summary>
        public virtual void Do_Move()
        {
        
            
        }

    }
}
