/*
 * Implements a menu or store button whose type picks its textures in Initialize. Update highlights
 * it when the selection index equals its menu number, or, for store buttons, when the passed menu
 * vector equals pos. Store buttons also handle purchases. When bought is true and the money passed
 * by reference covers the cost, Update subtracts the cost. It then either marks the item done
 * (one-time items) or clears bought so the item can be bought again. Draw tints the button and
 * cost text blue when affordable, red when not, and adds a green overlay once the item is done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace StuntFly
{
    class Button
    {
        /// <summary>
        /// Index this button answers to; Update highlights it when the corr argument equals this
        /// value.
        /// </summary>
        int menuitem;
        public Texture2D tex;
        public Texture2D addtex;
        Texture2D highlighttex;
        Rectangle size;
        /// <summary>
        /// A 60 by 60 box centred on size, where store buttons draw addtex.
        /// </summary>
        Rectangle Addsize;
        public bool highlighted;
        public int cost;
        /// <summary>
        /// Set once a one-time purchase completes. It stops further charges and makes Draw add the
        /// green overlay.
        /// </summary>
        public bool done;
        SpriteFont cfont;
        public bool buyable;
        public bool bought;
        Vector2 MENVECT;
        public Vector2 pos;
        /// <summary>
        /// Chooses between a one-time purchase, which ends in done, and a repeatable one, which
        /// resets bought after each charge.
        /// </summary>
        public bool onebuy;
        /// <summary>
        /// Pixel size of the cost text, used to centre that text under the button.
        /// </summary>
        Vector2 costwid;
        int LeftRight;
        Buttontype btype;
        public enum Buttontype {Play, Gotostore,Arrow, Quit, Retry,Store }
        Vector2 old;
        /// <summary>
        /// Copy of the money last passed to Update; Draw reads it to pick the cost colour.
        /// </summary>
        int Money;
        public string Description;
        /// <summary>
        /// A null price makes the cost 0. Store buttons take addtex from the public field rather
        /// than loading it here.
        /// </summary>
        public void Initialize(ContentManager content, Buttontype type, int number, Rectangle dimensions, int lr, int? price, Vector2 menvect, string description)//creates buttons
        {
            Description = description;
            MENVECT = menvect;
            cfont = content.Load<SpriteFont>("Fonts//Costf");
            if (price == null)//if there is no cost then it is 0
            {
                cost = 0;
            }
            else
            {
                cost = (int)price;
            }
            LeftRight = lr;
            btype = type;//button type
            menuitem = number;//corresponding number of the menu
            size = dimensions;//where the size is
            // The type checks are separate ifs. Arrow buttons load textures only when lr is 1.
            if (btype == Buttontype.Play)
            {
                tex = content.Load<Texture2D>("Final//Buttons//PlayButton_00");
                highlighttex = content.Load<Texture2D>("Final//Buttons//PlayButton_01");
                addtex = null;
            }
            if (btype == Buttontype.Gotostore)
            {
                tex = content.Load<Texture2D>("Final//Buttons//StoreButton_00");
                highlighttex = content.Load<Texture2D>("Final//Buttons//StoreButton_01");
                addtex = null;
            }
            if (btype == Buttontype.Arrow && lr == 1)
            {
                tex = content.Load<Texture2D>("RightArrow2");
                highlighttex = content.Load<Texture2D>("RightHighlight");
                addtex = null;
            }
            if (btype == Buttontype.Quit)
            {
                tex = content.Load<Texture2D>("Final//Buttons//QuitButton_00");
                highlighttex = content.Load<Texture2D>("Final//Buttons//QuitButton_01");
                addtex = null;
            }
            if (btype == Buttontype.Retry)
            {
                tex = content.Load<Texture2D>("Final//Buttons//RetryButton_00");
                highlighttex = content.Load<Texture2D>("Final//Buttons//RetryButton_01");
                addtex = null;
            }
            if (btype == Buttontype.Store)
            {
                // Store buttons use the same texture for both states, so the highlight shows only
                // through the tints in Draw.
                tex = content.Load<Texture2D>("Final//Buttons//StoreButton10b");
                highlighttex = content.Load<Texture2D>("Final//Buttons//StoreButton10b");
                // Centres the 60-pixel box on the button. For a button at X 100 with width 200,
                // Addsize.X is 100 + 100 - 30 = 170.
                Addsize.Height = 60;
                Addsize.Width = 60;
                Addsize.X = size.X + size.Width / 2 - Addsize.Width / 2;
                Addsize.Y = size.Y + size.Height / 2 - Addsize.Height / 2;

            }
                // Measured once here, so a cost changed later keeps the old text width for
                // centring.
                costwid=cfont.MeasureString(cost.ToString());
            old.X = size.Width;
            old.Y = size.Height;
            
        }
        public void Update(int corr, ref int money, Vector2 menvect, ref string ChangingString)//checks for whether the item is highlighted, and a bunch of other stuff in the store
        {
            MENVECT = menvect;
       
          
            // Recomputed on every Update from size, keeping the box centred if size has changed.
            Addsize.Height = 60;
            Addsize.Width = 60;
            Addsize.X = size.X + size.Width / 2 - Addsize.Width / 2;
            Addsize.Y = size.Y + size.Height / 2 - Addsize.Height / 2;
            // For non-store buttons corr alone decides; store buttons can still be highlighted by
            // the vector check below.
            if (corr == menuitem)//highlighted
            {
                highlighted = true;
            }
            else
            {
                highlighted = false;
            }
            Money = money;
            if (btype ==Buttontype.Store)//store ISssaues (ie what to do when you click on a store item)
            {
                // Requires exact vector equality with pos. On a match, the description string
                // passed by reference is replaced with this item's text.
                if (MENVECT == pos)
                {
                    highlighted = true;
                    ChangingString = Description;
                }
                // Once done, money is no longer compared or charged.
                if (done == false)
                {
                    if (Money >= cost)
                    {
                        buyable = true;
                    }
                    else
                    {
                        buyable = false;
                    }
                    // A charge needs both bought and enough money; for example, money 100 and cost
                    // 40 leaves 60. If money is short, bought stays true and the charge happens on
                    // a later Update once the money suffices.
                    if (buyable && bought)
                    {
                        if (onebuy)
                        {
                            money -= cost;
                            done = true;
                        }
                        else
                        {

                            money -= cost;
                            // Clearing bought makes a repeatable item charge once per purchase
                            // rather than on every Update.
                            bought = false;
                            done = false;
                        }
                    }
                }
                
            }
        }
        public void Draw(SpriteBatch sprites)//draws a button
        {//highlighted
            // The highlighted branch draws the highlight texture and, for store items, overlays it
            // again tinted blue or red by affordability.
            if (highlighted == true)
            {
                sprites.Draw(highlighttex, size, Color.White);
                if (btype == Buttontype.Store)
                {
                    if (done == false)
                    {
                        // Uses Money from the last Update, so the colour reflects the money as it
                        // was on that call.
                        if (Money >= cost)
                        {
                            // Centres the cost text horizontally just below the button's bottom
                            // edge.
                            sprites.DrawString(cfont, cost.ToString(), new Vector2(size.X + size.Width / 2 - costwid.X / 2, size.Y + size.Height), Color.Blue);
                            sprites.Draw(highlighttex, size, Color.Blue);
                        }
                        else
                        {
                            sprites.DrawString(cfont, cost.ToString(), new Vector2(size.X + size.Width / 2 - costwid.X / 2, size.Y + size.Height), Color.Red);
                            sprites.Draw(highlighttex, size, Color.Red);
                        }
                    }
                    sprites.Draw(addtex, Addsize, Color.White);
                }
            }
            else//not highlighted
            {
                sprites.Draw(tex, size, Color.White);
               
                if (btype == Buttontype.Store)
                {
                    
                    // Draws the plain texture a second time with a yellow tint over the white copy
                    // just drawn.
                    sprites.Draw(tex, size, Color.Yellow);
                   sprites.Draw(addtex, Addsize, Color.White);
                    if (done == false)
                    {
                        if (Money >= cost)
                        {
                            sprites.DrawString(cfont, cost.ToString(), new Vector2(size.X + size.Width / 2 - costwid.X / 2, size.Y + size.Height), Color.Blue);
                        }
                        else
                        {
                            sprites.DrawString(cfont, cost.ToString(), new Vector2(size.X + size.Width / 2 - costwid.X / 2, size.Y + size.Height), Color.Red);
                        }
                    }
                }
            }
            // Drawn after the other branches, so a done button ends with the green tint on top,
            // plus a white copy over that while highlighted.
            if (done == true)    
            {
                sprites.Draw(tex, size, Color.Green);//if its done then draw a green version of it
                sprites.Draw(addtex, Addsize, Color.White); if (highlighted)
                {
                    sprites.Draw(tex, size, Color.White); sprites.Draw(addtex, Addsize, Color.White);//if its hilighted then add the white version too
                }
            }
        }
    }
}
