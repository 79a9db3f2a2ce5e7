/*
 * Draws a street-light pole with a glow above it. initialize places the 30×210 pole. Update
 * centres the 400×200 light on the pole and lifts it 100 px above the pole's top; for example, a
 * pole at X 500 gives a light at X 315.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace StuntFly
{
    class Lighting
    {
        private enum lighttype { street };

        Texture2D pole, light;
        Rectangle polerect;
        Rectangle lightrect;
        Vector2 Position;
        public void initialize(ContentManager content, Vector2 pos)
        {

            pole = content.Load<Texture2D>("Final//lightpole");
            light = content.Load<Texture2D>("Final//additivelight");
            lightrect.Width = 400;
            lightrect.Height = 200;
            polerect.Width = 30;
            polerect.Height = 210;
            Position = pos;
          
            polerect.X = (int)pos.X;
            polerect.Y = (int)pos.Y;

     
        }

        public void Update()
        {
            // Centres the 400-wide light over the 30-wide pole rect.
            lightrect.X = polerect.X - (lightrect.Width / 2) + (polerect.Width / 2);
            lightrect.Y = polerect.Y - 100; 
        }

        public void Draw(SpriteBatch sprites)
        {
            // Draw opens and closes its own batches, so no other Begin may be active. The additive
            // batch makes the light brighten whatever is already drawn.
            sprites.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            sprites.Draw(pole, polerect, Color.White);
            sprites.End();
            sprites.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            sprites.Draw(light, lightrect, Color.White);
            sprites.End();
        }


    }

}
