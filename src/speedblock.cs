/*
 * Draws a speed block sprite in a fixed 40 by 94 box at a given position, showing a second texture
 * once it is marked highlighted. Init must run first because it loads both textures and sets the
 * drawn texture and bounds. Update applies the highlight and refreshes the bounds, and Draw
 * renders the result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace StuntFly
{
    class speedblock
    {
        Texture2D tex, htex, drawtex;
        Rectangle rect;
        public bool highlighted;
        Vector2 Pos;

        public void Init(ContentManager content, Vector2 pos)
        {
            tex = content.Load<Texture2D>("Items//speedblock0");
            htex = content.Load<Texture2D>("Items//speedblock1");
            drawtex = tex;
            Pos = pos;
            rect.X = (int)Pos.X;
            rect.Y = (int)Pos.Y;
            rect.Width = 40;
            rect.Height = 94;
        }

        public void Update()
        {
            // The highlight takes effect here rather than in Draw, so a flag set by other code
            // shows only after the next Update.
            if (highlighted)
            { drawtex = htex; }
            rect.X = (int)Pos.X;
            rect.Y = (int)Pos.Y;
            rect.Width = 40;
            rect.Height = 94;
        }

        public void Draw(SpriteBatch s)
        {
            // The texture is stretched to fill the 40 by 94 rectangle, whatever its own pixel
            // size.
            s.Draw(drawtex, rect, Color.White);
        }


    }
}
