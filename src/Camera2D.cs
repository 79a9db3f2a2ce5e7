/*
 * Maps world coordinates onto a fixed 1280 by 720 view. A point is offset by the camera position,
 * then scaled by the view size divided by the size field, so size is the world area shown on
 * screen. init must set a non-zero size before any projection, or the float division gives
 * infinite or NaN results.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace StuntFly
{
    public class Camera2D
    {
        float view_width=1280;
        float view_height=720;
          public Vector2 pos;
          public Vector2 size;
          public void init(Vector2 startpos,Vector2 S)
          {
              size = S;
              pos = startpos;
          }
          /// <summary>
          /// Example: with pos (100, 0) and size (640, 360), world point (420, 180) maps to
          /// (320/640*1280, 180/360*720) = (640, 360), the centre of the view.
          /// </summary>
          public void Project_Point(Vector2 sprite_pos, ref Vector2 screen_pos)
           {
               //project universal coordinate into local usable coords
               screen_pos.X = ((sprite_pos.X - pos.X) / size.X) * view_width;
               screen_pos.Y = ((sprite_pos.Y - pos.Y) / size.Y) * view_height;
           }
           public float Project_X(float sprite_x)
           {
               return ((sprite_x - pos.X) / size.X) * view_width;
           
           }
           public float Project_Y(float sprite_y)
           {
               return ((sprite_y - pos.Y) / size.Y) * view_height;
           }
           /// <summary>
           /// Projects the top-left and bottom-right corners separately and subtracts them, so
           /// width and height scale with the zoom. Truncating each corner to int can make the
           /// result differ by a pixel from the exact scaled size.
           /// </summary>
           public void Project_Rect(Rectangle sprite_rect,float paralax,ref Rectangle screen_rect)
           {
               screen_rect.X = (int)Project_X(sprite_rect.X);
                screen_rect.Y = (int)Project_Y(sprite_rect.Y);
                float right = Project_X(sprite_rect.X + sprite_rect.Width);
                float bottom = Project_Y(sprite_rect.Y + sprite_rect.Height);
                screen_rect.Width = (int)(right - screen_rect.X);
                screen_rect.Height = (int)(bottom - screen_rect.Y);
           }
           public Camera2D()
           { }
    }
}
