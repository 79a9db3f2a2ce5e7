/*
 * Runs a single-player arcade game on XNA. A fly collects orbs for credits and survives waves of
 * enemies that start at set times, and between runs the credits buy bombs, shields, gun and speed
 * upgrades, hats and face decorations in a store. Each frame, Update turns raw gamepad and mouse
 * state into one-frame release flags and stick "clicks", then passes control to the update method
 * for the current gamemode. Draw checks the same field and calls the matching draw method. All
 * screens share the score, the inventory lists, the particle pools and the edge flags held as
 * fields, so the flags must be computed before the screen update and the "last frame" copies
 * stored after it. Until some controller presses Start, only the splash screen updates.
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
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor so that the 1280x720 back-buffer size set there is in place
        /// when the graphics device is made.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Starts fully transparent; FlashStart rewrites only the alpha byte each frame, so the
        /// prompt pulses while the colour channels stay white.
        /// </summary>
        Color PressStartColor = new Color(255, 255, 255, 0);
        SoundEffect explodesound;

        /// <summary>
        /// Right-stick X for the current frame; DrawGame flips the gun vertically when it is
        /// negative.
        /// </summary>
        float gpadx;

        /// <summary>
        /// Any screen sets rumbleactivate to ask for one vibration pulse; Rumble counts rumbletime
        /// up while the flag is set and clears both when the pulse ends.
        /// </summary>
        bool rumbleactivate;
        int rumbletime;

        /// <summary>
        /// The store handles no input until this counts down to zero, and every other screen puts
        /// it back to 3. From 3, the store's first two frames do nothing and the third runs (3→2,
        /// 2→1, 1→0).
        /// </summary>
        int storecounter;


        GamePadState gpad;
        /// <summary>
        /// Frame counter for FlashStart that wraps from 101 back to 0, so one pulse lasts about 101
        /// frames.
        /// </summary>
        int startcounter;
        int A;
        Rectangle PressStart;
        Texture2D PressStartTexture;
        /// <summary>
        /// Stays false until Start is pressed on any of the four pads. While false, only the splash
        /// screen updates and Draw shows the pulsing prompt.
        /// </summary>
        bool StartPressed;



        /// <summary>
        /// Selection passed to QuittoMenu.Update: UpdateGame sets it to 0 when pausing and a stick
        /// click down sets it to 1.
        /// </summary>
        int pauseitem;

        /// <summary>
        /// When true, Update revives FLY at the top of every frame, before any screen logic runs.
        /// </summary>
        bool invinciblemode;

        /// <summary>
        /// Values of gamemode (3 is not used). Update tests them with separate ifs in the order
        /// menu, game, store, credits, pause, so a screen that switches to a later-tested mode has
        /// that mode's update run in the same frame. For example, Play chosen in UpdateMenu also
        /// runs UpdateGame once before Update returns.
        /// </summary>
        const int splash = 0;
        const int menu = 1;
        const int game = 2;
        const int store = 4;
        const int pause = 5;
        const int credits = 6;

        Rectangle inventrect;
        Texture2D invent;

        Button QuittoMenu;
        int pausescore;

        /// <summary>
        /// Frames between shots while the right stick is held, and the speed handed to each bullet
        /// particle. Both are overwritten from guntype by UpdateStore and again, with different
        /// numbers, by UpdateGame.
        /// </summary>
        int bulletinterval = 50;
        int bulletspeed = 7;

        /// <summary>
        /// Each flag turns on once ACTUALLIVETIME passes its threshold in InitializeEnemies, stays
        /// on for the rest of the run, and is cleared only by RESET_GAME.
        /// </summary>
        bool startbats;
        bool startfrogs;
        bool startmosquitoes;
        bool startmonkey;
        bool startweights;

        /// <summary>
        /// Per-type frame counters: spawncounter for bats (a spawn every 100 frames), spawncounter2
        /// for weights (40), spawncounter3 for frogs (500) and spawncounter4 for mosquitoes (75).
        /// </summary>
        int spawncounter;
        int spawncounter2;
        int spawncounter3;
        int spawncounter4;

        string trial;

        /// <summary>
        /// Pixels the hat moves left when the fly is drawn flipped, so the mirrored hat still sits
        /// over the head.
        /// </summary>
        int xoffset_hat = 25;

        /// <summary>
        /// Gun tier from 0 (none owned) to 3; Gun raises it by one per purchase and stops at 3.
        /// </summary>
        int guntype;
        /// <summary>
        /// Rotation centre for the gun sprite, taken from the pistol texture's size for every tier.
        /// </summary>
        Vector2 gunorigin;
        bool gunbought;
        /// <summary>
        /// Gun rotation in radians, recomputed every game frame from the right stick.
        /// </summary>
        float ang;

        /// <summary>
        /// Milliseconds survived in the current run; ACTUALLIVETIME is the same value in seconds.
        /// </summary>
        float livetime;
        int maxorbs = 150;

        /// <summary>
        /// counts tallies DeadScreen(2) calls, and show says whether the trial prompt is open.
        /// Together they keep the A press that opens the prompt from also closing it.
        /// </summary>
        int counts;
        bool show;

        /// <summary>
        /// Five markers drawn in the upgrade row. speedcount is the number of speed upgrades bought
        /// (0 to 4) and picks which marker is highlighted.
        /// </summary>
        speedblock[] blocks;
        int speedstop;
        int speedcount;

        int actdying;

        int currentw;
        /// <summary>
        /// Frames the right stick has been held since the last shot; it keeps its count when the
        /// stick is released.
        /// </summary>
        int shootwait;
        /// <summary>
        /// Counts initorbs calls since the last batch of three orbs.
        /// </summary>
        int orbcounter;
        /// <summary>
        /// Bullet texture that replaces the pooled bullet texture once the top gun tier is owned.
        /// </summary>
        Texture2D goorocket;

        /// <summary>
        /// Reused buffer for the right stick; only its length is checked.
        /// </summary>
        Vector2 Thumbstick_Right = new Vector2();
        /// <summary>
        /// Enemies spawned since the last RESET_GAME; this class only increments and clears it.
        /// </summary>
        int MaxEnemyCount;



        /// <summary>
        /// Store grid layout: 80x80 buttons with a 100-pixel pitch starting at x=350, on rows at
        /// y=170, 270, 370 and 470. These rows are rows 1 to 4 of menuitemvec.
        /// </summary>
        int storebwidth = 80;
        int storebheight = 80;

        /// <summary>
        /// Direction of the camera pan that plays while the fly is dying: 0 moves right and 1 moves
        /// left, flipping at each end of the 2000-pixel backdrop.
        /// </summary>
        int CameraMoveLeftRight;

        int BeginX = 350;

        int itemy = 170;
        int upgradey = 270;
        int haty = 370;
        int facey = 470;

        Monkey m1;

        /// <summary>
        /// Frames since the fly started dying; at 100 the fly is marked not alive and the die menu
        /// appears.
        /// </summary>
        int DieMenuWaitTime;
        
        /// <summary>
        /// Inventory icons that appear in the store's balance box and in the in-game HUD.
        /// </summary>
        Orb menuOrb;
        Rectangle bbox;
        Texture2D bboxtex;

        Shield Menushield;
        Bomb menubomb;

        /// <summary>
        /// Store panel; bbox, menuOrb and the icon positions are derived from it in Initialize.
        /// </summary>
        Rectangle storeback = new Rectangle(40, 50, 1200, 600);
        Texture2D storebacktex;

        string Items = "Items:";
        string Upgrades = "Upgrades:";
        string Hats = "Hats:";
        string Faces = "Extras:";

        Texture2D SPlus;
        Texture2D SBomb;
        Texture2D SShield;
        Texture2D SMuscle;
        Texture2D SCrown;
        Texture2D SMowhawk;
        Texture2D SCowboyHat;
        Texture2D SSombrero;
        Texture2D SClownHair;
        Texture2D SAfro;
        Texture2D SStash;
        Texture2D STooth;
        Texture2D STattoo;
        Texture2D SRing;
        Texture2D SGlasses;

        Texture2D BGlasses;
        Texture2D BStash;
        Texture2D BTooth;
        Texture2D BRing;
        Texture2D BTatto;

        Texture2D SGun;
        Texture2D SGun2;
        Texture2D SGun3;
        Texture2D CurrentGun;
        Texture2D CurrentStoreIconGun;
        Rectangle Gunrect;
        Rectangle InventGunRect;

        Texture2D SSpeedBoost;

        /// <summary>
        /// Face decorations that are worn. Unlike the single hat, any number can be on at once, and
        /// the preview and the in-game fly both draw them.
        /// </summary>
        bool tatt = false;
        bool stash = false;
        bool tooth = false;
        bool glasses = false;
        bool ring = false;

        /// <summary>
        /// Hat and face prices are read only when the store buttons are created in Initialize, so
        /// later changes to these fields do not reach the buttons.
        /// </summary>
        int CowboyCost = 70;
        int MowhawkCost = 100;
        int AfroCost = 130;
        int ClownCost = 170;
        int SombreroCost = 200;
        int CrownCost = 375;

        int TattooCost = 100;
        int StashCost = 150;
        int ToothCost = 200;
        int GlassesCost = 450;
        int RingCost = 650;

        /// <summary>
        /// bombcost and shieldcost stay fixed, while guncost and speedcost are recomputed by Gun,
        /// speed and UpdateStore and copied onto buttons 13 and 2 each store frame.
        /// </summary>
        int bombcost = 100;
        int shieldcost = 125;
        int guncost = 350;
        int speedcost = 200;

        /// <summary>
        /// One generator shared by orb placement, snow, explosions, bats and mosquitoes.
        /// </summary>
        static Random rand;
        
        /// <summary>
        /// World-to-screen camera; its X offset runs from 0 to 720 across the 2000-wide world, plus
        /// any shake.
        /// </summary>
        Camera2D cam;
        Rectangle splashrect = new Rectangle(147, 195, 987, 330);
        Color splashcolor = new Color(255, 255, 255, 255);
        /// <summary>
        /// Size and position are set in Initialize; the die menu, its buttons and the trial prompt
        /// are all laid out from it.
        /// </summary>
        Rectangle DieMenu = new Rectangle(0,0,0,0);
        Rectangle creditsrect = new Rectangle(40, 50, 1200, 600);
        Rectangle pauserect = new Rectangle(340, 110, 600, 600);

        /// <summary>
        /// Shake state. A duration of 0 means no shake has ever started. Remaining counts down by
        /// 1/30 each game frame and scales the offsets, so they fade linearly to zero.
        /// </summary>
        float g_CameraShakeDuration = 0;
        float g_CameraShakeRemaining = 0;
        float g_CameraShakeIntensity;
        float g_CameraShakeDx = 0;
        float g_CameraShakeDy = 0;

        /// <summary>
        /// Stays 0 while the splash fades in, counts frames while the logo is fully lit, and at 100
        /// starts the fade-out.
        /// </summary>
        int splashcounter;

        Texture2D splashscreen;

        Rectangle Ycredrect = new Rectangle(120, 450, 266, 46);

        Rectangle Aequiprect = new Rectangle(100, 75, 221, 38);
        Rectangle Xunequiprect = new Rectangle(100, 130, 221, 38);

        Song music;
        SoundEffect swoosh;
        SoundEffect purchase;
        SoundEffect shooteffect;

        SpriteFont Descriptfont;
        SpriteFont scoref;
         
        /// <summary>
        /// Text of the highlighted store item, written by Button.Update through ref and drawn under
        /// the store grid.
        /// </summary>
        string Description;

        
        /// <summary>
        /// Main-menu selection, wrapped to 1..3 and matched against the index each menu button was
        /// given.
        /// </summary>
        int menuitem = 1;
        /// <summary>
        /// Die-menu selection, wrapped to 1..2: 1 is ReTry and 2 is Quit.
        /// </summary>
        int Diemenuitem = 1;


        Texture2D flytex;
        Texture2D back;
        Texture2D Logo;
        Texture2D Diemen;
        Texture2D sun;

        /// <summary>
        /// The world is 2000x720; the camera pans across it and the orb spawn range fits inside it.
        /// </summary>
        Rectangle backrect;
       
        Rectangle sunrect;
        /// <summary>
        /// Store cursor as (column, row), both starting at 1. UpdateStore wraps it to the row
        /// widths 2, 2, 6 and 5. It is also passed to every Button.Update, including the menu and
        /// die-menu buttons.
        /// </summary>
        Vector2 menuitemvec = new Vector2(1f,1f);
        /// <summary>
        /// Fixed by the first pad that presses Start; all later input, vibration and sign-in checks
        /// use it.
        /// </summary>
        PlayerIndex controllingPlayer;

        /// <summary>
        /// Starts at 0, the splash screen.
        /// </summary>
        int gamemode;

        Texture2D Creditstex;
        Texture2D Pausetex;

        Rectangle Controller;
        Texture2D Controllertex;
        Texture2D Ycred;
        Texture2D Xbuy;
        Rectangle Xbuyrect;

        Texture2D Aequip;
        Texture2D Xunequip;

        Button PlayButton;
        Button StoreButton;
        Button PlayButton2; 
        Button Quit;
        Button ReTry;
        Button Exit;

        /// <summary>
        /// Sixteen slots, but only indices 0 to 14 are created and every loop stops at 14. Index 13
        /// is the gun, placed at grid (1,2), and index 14 is the ring.
        /// </summary>
        Button[] storebuttons;

        int storemenuitem;

        /// <summary>
        /// Live game objects. bombs and shields double as the player's inventory: their counts are
        /// shown as "xN", and the first entry is the one used. Entries are removed at the end of
        /// UpdateGame once finished.
        /// </summary>
        List<Orb> orblist;
        List<ActorAnimated> enemies;
        List<Bomb> bombs;
        List<Shield> shields;

        /// <summary>
        /// FLY is the player. previewfly is a non-animating copy shown in the store with the
        /// equipped hat and face items.
        /// </summary>
        ActorAnimated FLY;
        ActorAnimated previewfly;

        /// <summary>
        /// Hatrect's 100x80 size comes from Initialize, and UpdateGame moves it each frame.
        /// Facerect covers the fly's whole sprite.
        /// </summary>
        Rectangle Hatrect;
        Rectangle Facerect;

        /// <summary>
        /// Store-preview equivalents of the hat and face rectangles, refreshed each store frame
        /// from the in-game ones.
        /// </summary>
        Rectangle PreviewHatrect;
        Texture2D PreviewHatTexcur;
       
        /// <summary>
        /// A null hat texture means no hat. The hat textures are compared by reference to choose
        /// the offset and the draw order.
        /// </summary>
        Texture2D HatTexCur;
        Texture2D FaceTexCur;
        Texture2D PreviewFaceTexcur;
        Rectangle PreviewFacerec = new Rectangle(0,0,100,100);

        /// <summary>
        /// Fixed pools reused as ring buffers. NextSnow, Nextsplode and nextenergy are the write
        /// heads, so pool size caps how many of each can be on screen.
        /// </summary>
        Particle[] snow;
        Particle[] explosion;
        Particle[] energywave;

        /// <summary>
        /// Frames since pausing; it gates Start-to-resume.
        /// </summary>
        int pausecounter;
        int NextSnow;
        int Nextsplode;
        /// <summary>
        /// Pool sizes: 800 snow flakes and 1000 explosion particles.
        /// </summary>
        int totalparticles = 800;
        int totalsplode = 1000;
        int score;
        /// <summary>
        /// Life handed to every explosion particle; this class never assigns it.
        /// </summary>
        int splodelife;
        /// <summary>
        /// Write head into the 50-slot bullet pool.
        /// </summary>
        int nextenergy;

        int totalbullets = 50;
        int maxenergy = 50;
        /// <summary>
        /// Seconds survived, shown on the HUD and die menu and compared against the enemy start
        /// times.
        /// </summary>
        float ACTUALLIVETIME;

        /// <summary>
        /// Each pair detects a release. The Down flag keeps the button's pressed state from the end
        /// of the previous frame, and the up flag is true only in the one frame where the button is
        /// released after being held.
        /// </summary>
        bool A_Down_last_Frame;
        bool A_up_this_Frame;

        bool B_Down_last_Frame;
        bool B_up_this_Frame;

        bool P_Down_last_Frame;
        bool P_up_this_Frame;

        bool Back_Down_last_Frame;
        bool Back_up_this_Frame;

        bool X_Down_last_Frame;
        bool X_up_this_Frame;

        bool Y_Down_last_Frame;
        bool Y_up_this_Frame;

        bool RB_Down_last_Frame;
        bool RB_up_this_Frame;

        bool LB_Down_last_Frame;
        bool LB_up_this_Frame;

        /// <summary>
        /// One-shot stick directions. A direction fires once, and another cannot fire until the
        /// stick comes back near the centre.
        /// </summary>
        bool Stick_Was_Centered;
        bool Stick_Clicked_Up;
        bool Stick_Clicked_Down;
        bool Stick_Clicked_Left;
        bool Stick_Clicked_Right;

        /// <summary>
        /// Left mouse release, detected the same way as the pad buttons; it works on the splash
        /// screen, for Play and in the die menu.
        /// </summary>
        bool mouse_Down_last_Frame;
        bool mouse_up_this_Frame;


        /// <summary>
        /// Latch so that the death branch of UpdateGame plays its explosion sound only the first
        /// time it runs.
        /// </summary>
        int excount;


        /// <summary>
        /// Scratch rectangle that cam.Project_Rect fills before each world-space draw.
        /// </summary>
        Rectangle screenrect;
        /// <summary>
        /// Sets a 1280x720 back buffer and the content root, and registers the gamer services
        /// component.
        /// </summary>
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Guide and Gamer.SignedInGamers, used for trial mode, the marketplace and sign-in
            // checks, rely on this component being registered.
            Components.Add(new GamerServicesComponent(this));

            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;


            this.Window.Title = "Phat Fly!";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {

            // Every asset loads here before base.Initialize, so all textures and sounds exist
            // before the first Update.
            storecounter = 3;

            purchase = Content.Load<SoundEffect>("Music//Purchase");
            PressStartTexture = Content.Load<Texture2D>("PressStart");
            

            PressStart = new Rectangle(440, 260, 400, 200);

            Creditstex = Content.Load<Texture2D>("Final//NewCredits");
            Pausetex = Content.Load<Texture2D>("Final//Pause");

            // The mouse can dismiss the splash, press Play and pick die-menu options, so the
            // cursor is shown.
            this.IsMouseVisible = true;

            rand = new Random();

            
            
            invent = Content.Load<Texture2D>("Items//inventory");
            swoosh = Content.Load<SoundEffect>("Music//Swoosh");
            Descriptfont = Content.Load<SpriteFont>("Fonts//Descript");
            explodesound = Content.Load<SoundEffect>("Music//Explosion00");

            inventrect = new Rectangle(0,0,1280,100);

            
            // Black and fully transparent, so the splash logo fades in from nothing.
            splashcolor = new Color(0, 0, 0, 0);


            

            // Markers sit at x = 200 + 350 + i*100, which is 550, 650, 750, 850 and 950, to the
            // right of the speed button on the upgrade row.
            blocks = new speedblock[5];
            for (int i = 0; i < 5; i++)
            {
                blocks[i] = new speedblock();
                blocks[i].Init(Content, new Vector2(200 + BeginX + (i * 100), upgradey));
            }

            flytex = Content.Load<Texture2D>("Final//SpriteSheets//StuntFlySheet");
            splashscreen = Content.Load<Texture2D>("Final//SylaRenLogo");

            sun = Content.Load<Texture2D>("Final//sun");
            sunrect = new Rectangle(0, 0, 1280, 720);

            scoref = Content.Load<SpriteFont>("Fonts//Score");
            Diemen = Content.Load<Texture2D>("Final//Pause");
            shooteffect = Content.Load<SoundEffect>("Music//pop04");

            back = Content.Load<Texture2D>("mount5");
            Logo = Content.Load<Texture2D>("Final//Game_Logo_PhatFly");

            music = Content.Load<Song>("Music//fly guy");
            // The song starts here and repeats for the life of the game, across all screens.
            MediaPlayer.Play(music);
            MediaPlayer.IsRepeating = true;

            backrect = new Rectangle(0, 0, 2000, 720);

            // Centred 700x600 box, shifted 25 down: X = 640 - 350 = 290 and Y = 360 - 300 + 25 =
            // 85.
            DieMenu.Width = 700;
            DieMenu.Height = 600;
            DieMenu.X = 640 - DieMenu.Width / 2;
            DieMenu.Y = (360 - DieMenu.Height / 2) + 25;


            // Origin (0,0) with a 1280x720 view.
            cam = new Camera2D();
            cam.init(new Vector2(0, 0), new Vector2(1280, 720));


            FLY = new ActorAnimated();
            FLY.Init(5, flytex, 2, 50, new Vector2(85, 85), 1);

            previewfly = new ActorAnimated();
            previewfly.Init(0, flytex, 2, 50, new Vector2(100, 100), 0);
            previewfly.pos = new Vector2(900, 150);


            // UpdateGame repositions this every frame; what matters here is the 100x80 size, which
            // the store preview scales.
            if (FLY.flipeffect == false)
            {
                Hatrect = new Rectangle((int)FLY.pos.X + 10, (int)FLY.pos.Y - 90, 100, 80);
            }
            else
            {
                Hatrect = new Rectangle((int)FLY.pos.X + 10 - xoffset_hat, (int)FLY.pos.Y - 90, 100, 80);
            }
            // Sized to the fly's sprite so that face textures drawn into it line up with the body.
            Facerect = new Rectangle((int)FLY.pos.X, (int)FLY.pos.Y, FLY.actorrect.Width, FLY.actorrect.Height);

            m1 = new Monkey();
            m1.MonkeyInitialize(Content);

            bombs = new List<Bomb>();
            shields = new List<Shield>();


            orblist = new List<Orb>();

            enemies = new List<ActorAnimated>();

            PlayButton = new Button();
            // The third argument is each button's menu index, matched against menuitem: Play 1,
            // Store 2, Exit 3.
            PlayButton.Initialize(Content, Button.Buttontype.Play, 1, new Rectangle(830, 355, 300, 100), 1, null, menuitemvec, "d");

            StoreButton = new Button();
            StoreButton.Initialize(Content, Button.Buttontype.Gotostore,2, new Rectangle(850,465, 300, 100), 1, null, menuitemvec, "d");

            Exit = new Button();
            Exit.Initialize(Content, Button.Buttontype.Quit, 3, new Rectangle(830, 575, 300, 100), 1, null, menuitemvec, "d");

            PlayButton2 = new Button();
            PlayButton2.Initialize(Content, Button.Buttontype.Play, 1, new Rectangle(490, 600, 300, 100), 1, null, menuitemvec, "d");

            Quit = new Button();
            // Both die-menu buttons are centred in DieMenu: X = 290 + 350 - 112 = 528. Quit sits
            // at Y = 85 + 350 = 435 with index 2, and ReTry below at 535 with index 1.
            Quit.Initialize(Content, Button.Buttontype.Quit, 2, new Rectangle(DieMenu.X + (DieMenu.Width / 2) - 112, DieMenu.Y + 350, 225, 75), 1, null, menuitemvec, "d");

            ReTry = new Button();
            ReTry.Initialize(Content, Button.Buttontype.Retry, 1, new Rectangle(DieMenu.X + (DieMenu.Width / 2) - 112, DieMenu.Y + 450, 225, 75), 1, null, menuitemvec, "d");

            QuittoMenu = new Button();
            // Centred in the pause panel: X = 340 + 300 - 112 = 528 and Y = 110 + 470 = 580. Index
            // 1 matches pauseitem once the stick is clicked down.
            QuittoMenu.Initialize(Content, Button.Buttontype.Quit, 1, new Rectangle(pauserect.X + (pauserect.Width / 2) - 112, pauserect.Y + 470, 225, 75), 1, null, menuitemvec, "d");

           
            snow = new Particle[totalparticles];
            explosion = new Particle[totalsplode];
            energywave = new Particle[maxenergy];
            

            // Every flake starts far outside the world. Snow reuses these slots once the run
            // passes 30 seconds.
            for (int i = 0; i < totalparticles; i++)
            {
                snow[i] = new Particle();
                snow[i].initialize(Particle.ParticleType.snow, Content, 5000, new Vector2(-5e10f, -5e18f), new Vector2(0, 0), new Vector2(-2, 0), new Vector2(1,6), 4, rand);
            }

            // Explosion slots start far off screen until EXPLODE reinitializes them.
            for (int i = 0; i < totalsplode; i++)
            {
                explosion[i] = new Particle();
                explosion[i].initialize(Particle.ParticleType.splosion, Content, splodelife, new Vector2(-5e6f, -5e6f),new Vector2(-5e6f,-5e6f), new Vector2(0, 0),new Vector2(0,0), 0, rand);
            }

            // Bullet slots only get a texture here; shoot initializes each one when it is fired.
            for (int i = 0; i < maxenergy; i++)
            {
                energywave[i] = new Particle();
                energywave[i].tex = Content.Load<Texture2D>("Spitwad");

            }
            storebacktex = Content.Load<Texture2D>("Final//NewStore");

            storebuttons = new Button[16];

            SBomb = Content.Load<Texture2D>("Items//bombstore");
            SShield = Content.Load<Texture2D>("Items//Shield");
            SMuscle = Content.Load<Texture2D>("Final//SpriteSheets//MuscleFrame");
            SMowhawk = Content.Load<Texture2D>("Hats//Hat_mowhawk");
            SCrown = Content.Load<Texture2D>("Hats//Hat_Crown");
            SCowboyHat = Content.Load<Texture2D>("Hats//Hat_Cowboy");
            SAfro = Content.Load<Texture2D>("Hats//Hat_Afro_Black");
            SSombrero = Content.Load<Texture2D>("Hats//Hat_Sombrero");
            SClownHair = Content.Load<Texture2D>("Hats//Hat_Clown");

            STattoo = Content.Load<Texture2D>("Faces//Deco_Tattoo");
            SStash = Content.Load<Texture2D>("Faces//Deco_Moustache");
            STooth = Content.Load<Texture2D>("Faces//Deco_Teeth");
            SRing = Content.Load<Texture2D>("Faces//Deco_Ring");
            SGlasses = Content.Load<Texture2D>("Faces//Deco_Glasses");

            BTatto = Content.Load<Texture2D>("Faces//StoreTattoo");
            BStash = Content.Load<Texture2D>("Faces//StoreStash");
            BTooth = Content.Load<Texture2D>("Faces//StoreTeeth");
            BRing = Content.Load<Texture2D>("Faces//StoreRing");
            BGlasses = Content.Load<Texture2D>("Faces//StoreGlasses");

            SGun = Content.Load<Texture2D>("Items//Gun_Pistol");
            SGun2 = Content.Load<Texture2D>("Items//Gun_Rifle");
            SGun3 = Content.Load<Texture2D>("Items//Guns_Bazooka");
            CurrentStoreIconGun = SGun;

            SSpeedBoost = Content.Load<Texture2D>("SpeedBoost");
            goorocket = Content.Load<Texture2D>("Items//Goo_Rocket");

            storebuttons[0] = new Button();
            // The fourth argument is a running index; pos is the slot's grid cell (column, row)
            // that menuitemvec is compared against.
            storebuttons[0].Initialize(Content, Button.Buttontype.Store,1, new Rectangle(BeginX, itemy, storebwidth, storebheight), 9, shieldcost, menuitemvec, "Kills enemies that touch you.");
            storebuttons[0].addtex = SShield;
            storebuttons[0].pos = new Vector2(1, 1);

            storebuttons[1] = new Button();
            storebuttons[1].Initialize(Content, Button.Buttontype.Store,2, new Rectangle(BeginX + 100, itemy, storebwidth, storebheight), 9, bombcost, menuitemvec, "Kills nearby enemies.");
            storebuttons[1].addtex = SBomb;
            // Bombs can be bought repeatedly; hats and face items have onebuy forced on every
            // store frame in UpdateStore.
            storebuttons[1].onebuy = false;
            storebuttons[1].pos = new Vector2(2, 1);

            // The gun lives in array slot 13 but shows at grid (1,2), left of the speed button.
            // UpdateStore swaps its icon, description and price as the tier rises.
            storebuttons[13] = new Button();
            storebuttons[13].Initialize(Content, Button.Buttontype.Store, 3, new Rectangle(BeginX, upgradey, storebwidth, storebheight), 9, guncost, menuitemvec, "Shoots projectiles that kill enemies.");
            storebuttons[13].addtex = CurrentStoreIconGun;
            storebuttons[13].pos = new Vector2(1, 2);

            storebuttons[2] = new Button();
            storebuttons[2].Initialize(Content, Button.Buttontype.Store, 4, new Rectangle(BeginX + 100, upgradey, storebwidth, storebheight), 9, speedcost, menuitemvec, "Boosts your speed");
            storebuttons[2].addtex = SSpeedBoost;
            storebuttons[2].pos = new Vector2(2, 2);


            storebuttons[3] = new Button();
            storebuttons[3].Initialize(Content, Button.Buttontype.Store, 5, new Rectangle(BeginX, haty, storebwidth, storebheight), 9, CowboyCost,menuitemvec, "A country cowboy hat.");
            storebuttons[3].addtex = SCowboyHat;
            storebuttons[3].pos = new Vector2(1, 3);


            storebuttons[4] = new Button();
            storebuttons[4].Initialize(Content, Button.Buttontype.Store, 6, new Rectangle(BeginX + 100, haty, storebwidth, storebheight), 9, MowhawkCost,menuitemvec, "A cool mowhawk.");
            storebuttons[4].addtex = SMowhawk;
            storebuttons[4].pos = new Vector2(2, 3);


            storebuttons[5] = new Button();
            storebuttons[5].Initialize(Content, Button.Buttontype.Store, 7, new Rectangle(BeginX + 200, haty, storebwidth, storebheight), 9, AfroCost,menuitemvec, "A puffy afro."); 
            storebuttons[5].addtex = SAfro;
            storebuttons[5].pos = new Vector2(3, 3);


            storebuttons[6] = new Button();
            storebuttons[6].Initialize(Content, Button.Buttontype.Store, 8, new Rectangle(BeginX + 300, haty, storebwidth, storebheight), 9, ClownCost,menuitemvec, "Bright clown hair.");
            storebuttons[6].addtex = SClownHair;
            storebuttons[6].pos = new Vector2(4, 3);


            storebuttons[7] = new Button();
            storebuttons[7].Initialize(Content, Button.Buttontype.Store, 9, new Rectangle(BeginX + 400, haty, storebwidth, storebheight), 9, SombreroCost,menuitemvec, "The sombrerro of productivity.");
            storebuttons[7].addtex = SSombrero;
            storebuttons[7].pos = new Vector2(5, 3);


            storebuttons[8] = new Button();
            storebuttons[8].Initialize(Content, Button.Buttontype.Store, 10, new Rectangle(BeginX + 500, haty, storebwidth, storebheight), 9, CrownCost,menuitemvec, "A king's crown.");
            storebuttons[8].addtex = SCrown;
            storebuttons[8].pos = new Vector2(6, 3);


            storebuttons[9] = new Button();
            storebuttons[9].Initialize(Content, Button.Buttontype.Store, 11, new Rectangle(BeginX, facey, storebwidth, storebheight), 9, TattooCost,menuitemvec, "A punk bones tattoo.");
            storebuttons[9].addtex = BTatto;
            storebuttons[9].pos = new Vector2(1, 4);

            storebuttons[10] = new Button();
            storebuttons[10].Initialize(Content, Button.Buttontype.Store, 12, new Rectangle(BeginX + 100, facey, storebwidth, storebheight), 9, StashCost,menuitemvec, "A moustache.");
            storebuttons[10].addtex = BStash;
            storebuttons[10].pos = new Vector2(2, 4);

            storebuttons[11] = new Button();
            storebuttons[11].Initialize(Content, Button.Buttontype.Store, 13, new Rectangle(BeginX + 200, facey, storebwidth, storebheight), 9, ToothCost,menuitemvec, "Hip hillbilly teeth.");
            storebuttons[11].addtex = BTooth;
            storebuttons[11].pos = new Vector2(3, 4);


            storebuttons[12] = new Button();
            storebuttons[12].Initialize(Content, Button.Buttontype.Store, 14, new Rectangle(BeginX + 300, facey, storebwidth, storebheight), 9, GlassesCost,menuitemvec, "Cool sunglasses.");
            storebuttons[12].addtex = BGlasses;
            storebuttons[12].pos = new Vector2(4, 4);


            storebuttons[14] = new Button();
            storebuttons[14].Initialize(Content, Button.Buttontype.Store, 15, new Rectangle(BeginX + 400, facey, storebwidth, storebheight), 9, RingCost,menuitemvec, "A fancy neck-meat ring.");
            storebuttons[14].addtex = BRing;
            storebuttons[14].pos = new Vector2(5, 4);

            // Balance box in the panel's bottom-right corner: X = 40 + 1200 - 350 - 5 = 885 and Y
            // = 50 + 600 - 160 - 10 = 480.
            bbox.Width = 350;
            bbox.Height = 160;
            bbox.X = (storeback.X + storeback.Width) - (bbox.Width) - 5;
            bbox.Y = (storeback.Y + storeback.Height) - (bbox.Height) - 10;

            bboxtex = Content.Load<Texture2D>("Final//bbox");

            menuOrb = new Orb();
            // Orb icon beside the credit count; UpdateStore snaps its X back to bbox.X + 20 = 905
            // every frame.
            menuOrb.Initialize(Content, new Vector2((bbox.X + 20), 580f),false);

            menubomb = new Bomb();
            // menubomb and Menushield are inventory icons, not real items; their positions are
            // reset every frame by the store and the game.
            menubomb.Initialize(Content, new Vector2(menuOrb.Orbrect.X, menuOrb.Orbrect.Y), false, false);


            Menushield = new Shield();
            // Initial spot only; UpdateStore and UpdateGame set the shield icon 140 px right of
            // the bomb icon each frame.
            Menushield.Init(Content, false, new Vector2(menubomb.Pos.X + 170, menubomb.Pos.Y - 40));


            Controllertex = Content.Load<Texture2D>("StuntFlyControls");
            // Controls image centred in the pause panel: X = 340 + 300 - 183 = 457 and Y = 110 +
            // 200 = 310.
            Controller = new Rectangle(pauserect.X + pauserect.Width/2 - 183, pauserect.Y + 200, 366, 266);

            Ycred = Content.Load<Texture2D>("YCredits");

            // X = 290 + 350 - 66 = 574 and Y = 85 + 200 = 285, under the trial message text.
            Xbuyrect = new Rectangle(DieMenu.X + DieMenu.Width / 2 - 66, DieMenu.Y + 200, 266, 46);
            Xbuy = Content.Load<Texture2D>("Xpurchase");

            Xunequip = Content.Load<Texture2D>("Xunepuip");
            Aequip = Content.Load<Texture2D>("Aequip");

           
            // base.Initialize also calls LoadContent, so spriteBatch exists only after this line.
            base.Initialize();
        }

        
        /// <summary>
        /// Only the SpriteBatch is made here; all other assets were already loaded in Initialize.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            
         }


        

        /// <summary>
        /// The alpha follows a triangle wave: t = |c - 50| / 50, so c = 0 gives 255, c = 50 gives 0
        /// and c = 75 gives about 127. It must be called between spriteBatch.Begin and End, as Draw
        /// does.
        /// </summary>
        private void FlashStart()
        {
            startcounter++;

            if (startcounter > 100)
            {
                startcounter = 0;
            }

            float t = (Math.Abs(startcounter - 50f)) / 50f;
            PressStartColor.A = (byte)(t * 255);


            spriteBatch.Draw(PressStartTexture, PressStart, PressStartColor);
        }
        
       
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            // Runs before any screen update, so death set on the previous frame is undone before
            // UpdateGame checks it.
            if (invinciblemode == true)
            {
                FLY.dying = false;
                FLY.alive = true;
            }
            // Polls all four pads and takes the first one holding Start. That pad is also given to
            // FLY, which reads its own input from it.
            if (StartPressed == false)
            {

                for (PlayerIndex self = PlayerIndex.One; self <= PlayerIndex.Four; ++self)
                {
                    GamePadState startpad = GamePad.GetState(self);

                    //check to see if the player tries to join the game  
                    if (startpad.Buttons.Start == ButtonState.Pressed)
                    {
                        controllingPlayer = self;
                        FLY.controllingPlayer = controllingPlayer;
                        StartPressed = true;
                        break;
                    }
                }
            }

            MouseState mouse = Mouse.GetState();
            // The dead zone is off, so the stick values are raw. The stick-click thresholds below,
            // and the mag > 0 test in shoot, act on that raw data.
            GamePadState gpad = GamePad.GetState(controllingPlayer, GamePadDeadZone.None);

            gpadx = gpad.ThumbSticks.Right.X;

            // While the system guide is open, none of the one-shot flags are recomputed, so they
            // keep the values from the last frame before it opened.
            if (Guide.IsVisible == false)
            {
                // Cleared first so that each flag is true for at most one frame.
                A_up_this_Frame = false;
                B_up_this_Frame = false;
                P_up_this_Frame = false;
                X_up_this_Frame = false;
                RB_up_this_Frame = false;
                LB_up_this_Frame = false;
                Y_up_this_Frame = false;
                Back_up_this_Frame = false;
                mouse_up_this_Frame = false;

                // A release is "up now, down at the end of last frame", so holding a button never
                // fires twice.
                if (gpad.Buttons.A == ButtonState.Released && A_Down_last_Frame)
                {
                    A_up_this_Frame = true;
                }

                if (gpad.Buttons.Back == ButtonState.Released && Back_Down_last_Frame)
                {
                    Back_up_this_Frame = true;
                }

                if (gpad.Buttons.Y == ButtonState.Released && Y_Down_last_Frame)
                {
                    Y_up_this_Frame = true;
                }

                if (gpad.Buttons.B == ButtonState.Released && B_Down_last_Frame)
                {
                    B_up_this_Frame = true;
                }

                if (gpad.Buttons.X == ButtonState.Released && X_Down_last_Frame)
                {
                    X_up_this_Frame = true;
                }

                if (gpad.Buttons.RightShoulder == ButtonState.Released && RB_Down_last_Frame)
                {
                    RB_up_this_Frame = true;
                }

                if (gpad.Buttons.LeftShoulder == ButtonState.Released && LB_Down_last_Frame)
                {
                    LB_up_this_Frame = true;
                }

                if (gpad.Buttons.Start == ButtonState.Released && P_Down_last_Frame)
                {
                    P_up_this_Frame = true;
                }

                //MOUSE

                if (mouse.LeftButton == ButtonState.Released && mouse_Down_last_Frame)
                {
                    mouse_up_this_Frame = true;
                }



                // A vertical click needs |X| < 0.4 and |Y| > 0.55. Otherwise a horizontal click
                // needs |Y| < 0.4 and X > 0.8 for right, or X < -0.55 for left. For example, (0.3,
                // 0.6) clicks up, while (0.6, 0.1) does nothing because 0.6 is below the 0.8
                // needed to the right. Each click plays the swoosh sound.
                Vector2 Thumbstick = gpad.ThumbSticks.Left;
                Stick_Clicked_Up = false;
                Stick_Clicked_Down = false;
                Stick_Clicked_Left = false;
                Stick_Clicked_Right = false;
                if (Stick_Was_Centered == true)
                {
                    if (Math.Abs(Thumbstick.X) < 0.4f)
                    {
                        if (Thumbstick.Y > 0.55f)
                        {
                            Stick_Clicked_Up = true;
                            Stick_Was_Centered = false;

                            SwooshPlay();
                        }
                        else if (Thumbstick.Y < -0.55f)
                        {
                            Stick_Clicked_Down = true;
                            Stick_Was_Centered = false;

                            SwooshPlay();
                        }
                    }
                    else if (Math.Abs(Thumbstick.Y) < 0.4f)
                    {
                        if (Thumbstick.X > 0.8f)
                        {
                            Stick_Clicked_Right = true;
                            Stick_Was_Centered = false;

                            SwooshPlay();
                        }
                        else if (Thumbstick.X < -0.55f)
                        {
                            Stick_Clicked_Left = true;
                            Stick_Was_Centered = false;

                            SwooshPlay();
                        }
                    }
                }
                else
                {
                    // The stick re-arms only when both axes are inside 0.2, so resting on a
                    // diagonal or a partial tilt cannot repeat a click.
                    if (Math.Abs(Thumbstick.X) < 0.2f && Math.Abs(Thumbstick.Y) < 0.2f)
                    {
                        Stick_Was_Centered = true;
                    }
                }
            }
            // The splash runs even before Start is pressed; every other screen waits for
            // StartPressed.
            if (gamemode == splash)
            {
                UpdateSplashScreen();
            }

            if (StartPressed == true)
            {
                if (gamemode == menu)
                {
                    UpdateMenu();
                }
                if (gamemode == game)
                {
                   UpdateGame(gameTime);
                }
                if (gamemode == store)
                {
                    UpdateStore(gameTime);
                }
                if (gamemode == credits)
                {
                    UpdateCredits();
                }
                if (gamemode == pause)
                {
                    UpdatePause();
                }
            }


            // Stored after the screen updates, so the next frame's release test compares against
            // this frame.
            A_Down_last_Frame = (gpad.Buttons.A == ButtonState.Pressed);
            B_Down_last_Frame = (gpad.Buttons.B == ButtonState.Pressed);
            Y_Down_last_Frame = (gpad.Buttons.Y == ButtonState.Pressed);
            P_Down_last_Frame = (gpad.Buttons.Start == ButtonState.Pressed);
            X_Down_last_Frame = (gpad.Buttons.X == ButtonState.Pressed);
            RB_Down_last_Frame = (gpad.Buttons.RightShoulder == ButtonState.Pressed);
            LB_Down_last_Frame = (gpad.Buttons.LeftShoulder == ButtonState.Pressed);
            Back_Down_last_Frame = (gpad.Buttons.Back == ButtonState.Pressed);


            mouse_Down_last_Frame = (mouse.LeftButton == ButtonState.Pressed);


            base.Update(gameTime);
        }


        /// <summary>
        /// Stops the store delay and any trial prompt, then fades the logo in, holds it and fades
        /// it out before going to the menu. B, Start, X, any stick click or a mouse release skips
        /// straight to the menu.
        /// </summary>
        private void UpdateSplashScreen()
        {
            storecounter = 3;
            show = false;

            if (B_up_this_Frame || P_up_this_Frame || Stick_Clicked_Down || Stick_Clicked_Left || Stick_Clicked_Right || Stick_Clicked_Up || X_up_this_Frame)
            {

                gamemode = menu;

            }

            if (splashcounter == 0)
            {
                // Each channel rises by 3 per frame, so going from 0 to 255 takes 85 frames.
                splashcolor.A = (byte)MathHelper.Min(255, splashcolor.A + 3);
                splashcolor.B = (byte)MathHelper.Min(255, splashcolor.B + 3);
                splashcolor.R = (byte)MathHelper.Min(255, splashcolor.R + 3);
                splashcolor.G = (byte)MathHelper.Min(255, splashcolor.G + 3);
            }
            else if (splashcounter == 100)
            {
                // 255 is a multiple of 3, so the fade-out lands on exactly 0 after 85 frames and
                // the byte cannot wrap.
                splashcolor.A -= 3;
                splashcolor.B -= 3;
                splashcolor.G -= 3;
                splashcolor.R -= 3;
            }

            // The counter advances only while all four channels are at 255, which keeps the logo
            // fully lit for about 100 frames.
            if (splashcolor.A == 255 && splashcolor.R == 255 && splashcolor.G == 255 && splashcolor.B == 255)
            {
                splashcounter++;
            }

            if (splashcounter == 100 && splashcolor.A == 0)
            {
                gamemode = menu;
            }

            if (mouse_up_this_Frame == true)
            {
                gamemode = menu;
            }
        }

        /// <summary>
        /// Moves the three-item selection with stick clicks, lets each button work out whether it
        /// is highlighted, and acts on A, or on a mouse release for Play only. Y opens credits from
        /// any selection.
        /// </summary>
        private void UpdateMenu()
        {
            storecounter = 3;

            // Called every frame so a pending pulse runs and ends, here at full strength for 10
            // frames.
            Rumble(1, 10);
            if (Stick_Clicked_Down == true)
            {
                menuitem++;
                rumbleactivate = true;
               
            }

            if (Stick_Clicked_Up == true)
            {
                menuitem--;
                rumbleactivate = true;
               

            }

            // Wraps both ways: up from item 1 goes to 3, and down from 3 goes to 1.
            if (menuitem < 1)
            {
                menuitem = 3;
            }

            if (menuitem > 3)
            {
                menuitem = 1;
            }

            PlayButton.Update(menuitem, ref score, menuitemvec, ref Description);
            StoreButton.Update(menuitem, ref score, menuitemvec, ref Description);
            Exit.Update(menuitem, ref score, menuitemvec, ref Description);

            // Only one button is acted on, checked in the order Play, Exit, Store.
            if (PlayButton.highlighted == true)
            {
                show = false;
                if (A_up_this_Frame == true || mouse_up_this_Frame == true)
                {
                    gamemode = game;

                }
            }
            else if (Exit.highlighted == true)
            {
                if (A_up_this_Frame == true)
                {
                    base.Exit();
                
                
                }
            }
            else if (StoreButton.highlighted == true)
            {
                if (A_up_this_Frame == true)
                {
                    gamemode = store;
                }
            }
            if (Y_up_this_Frame == true)
            {
                gamemode = credits;
            }


        }

        /// <summary>
        /// Runs the store screen: navigation, purchases and equipping, inventory icons, gun and
        /// speed tiers, and the preview fly with its outfit. The whole body is skipped until
        /// storecounter reaches zero.
        /// </summary>
        private void UpdateStore(GameTime g)
        {
            storecounter--;
            if (storecounter <= 0)
            {
                Rumble(0.5f, 10);

                // In trial mode, A on any store item opens the "buy the game" prompt. X opens the
                // marketplace only when the controlling player is signed in to Live.
                if (Guide.IsTrialMode == true)
                {

                    if (show == true)
                    {
                        if (Gamer.SignedInGamers[controllingPlayer] == null || !Gamer.SignedInGamers[controllingPlayer].IsSignedInToLive)
                        {
                            if (X_up_this_Frame == true)
                            {

                            }
                        }
                        else
                        {
                            if (X_up_this_Frame == true)
                            {
                                Guide.ShowMarketplace(controllingPlayer);
                                show = false;
                            }
                        }
                    }

                    // DeadScreen(2) closes the prompt only from its second count. So the A that
                    // opens it (counts 0→1) leaves it open, and the next A on a highlighted item
                    // (1→2) closes it and resets counts to 0.
                    for (int i = 0; i < 15; i++)
                    {
                        if (storebuttons[i].highlighted == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                show = true;
                                DeadScreen(2);
                            }
                        }
                    }
                }
                speedstop = 0;
                // Stick clicks step the cursor one cell; the wrapping below then pulls it back
                // onto a real button.
                if (Stick_Clicked_Down == true)
                {
                    menuitemvec.Y += 1;
                    rumbleactivate = true;


                    
                }

                if (Stick_Clicked_Up == true)
                {
                    menuitemvec.Y -= 1;
                    rumbleactivate = true;

                   

                }

                if (Stick_Clicked_Right == true)
                {
                    menuitemvec.X += 1;
                    rumbleactivate = true;
                   

                }

                if (Stick_Clicked_Left == true)
                {
                    menuitemvec.X -= 1;
                    rumbleactivate = true;
                  

                }

                // Left from column 1 wraps to the last column of the row: (1,3) goes to (6,3), and
                // (1,4) goes to (5,4).
                if (menuitemvec.X < 1)
                {
                    if (menuitemvec.Y == 4)
                    {
                        menuitemvec.X = 5;
                    }
                    if (menuitemvec.Y == 3)
                    {
                        menuitemvec.X = 6;
                    }
                    if (menuitemvec.Y == 2)
                    {
                        menuitemvec.X = 2;
                    }
                    if (menuitemvec.Y == 1)
                    {
                        menuitemvec.X = 2;
                    }
                }

                // Right past the row's width wraps to column 1, and this also settles vertical
                // moves into shorter rows. For example, (6,3) up becomes (6,2) and then (1,2);
                // (3,3) up also lands on (1,2).
                if (menuitemvec.Y == 1)
                {
                    if (menuitemvec.X > 2)
                    {
                        menuitemvec.X = 1;
                    }
                }
                else if (menuitemvec.Y == 2)
                {
                    if (menuitemvec.X > 2)
                    {
                        menuitemvec.X = 1;
                    }
                }
                else if (menuitemvec.Y == 3)
                {
                    if (menuitemvec.X > 6)
                    {
                        menuitemvec.X = 1;
                    }
                }
                else if (menuitemvec.Y == 4)
                {
                    if (menuitemvec.X > 5)
                    {
                        menuitemvec.X = 1;
                    }
                }

                // Columns 1 and 2 wrap vertically over all four rows. Columns 3 to 5 have buttons
                // only in rows 3 and 4, so (3,4) down becomes (3,5) and then (3,3).
                if (menuitemvec.X == 1)
                {
                    if (menuitemvec.Y > 4)
                    {
                        menuitemvec.X = 1;
                        menuitemvec.Y = 1;
                    }
                    if (menuitemvec.Y < 1)
                    {
                        menuitemvec.X = 1;
                        menuitemvec.Y = 4;
                    }
                }
                else if (menuitemvec.X == 2)
                {
                    if (menuitemvec.Y > 4)
                    {
                        menuitemvec.X = 2;
                        menuitemvec.Y = 1;
                    }
                    if (menuitemvec.Y < 1)
                    {
                        menuitemvec.X = 2;
                        menuitemvec.Y = 4;
                    }
                }
                else if (menuitemvec.X == 3 || menuitemvec.X == 4 || menuitemvec.X == 5)
                {
                    if (menuitemvec.Y > 4)
                    {
                        menuitemvec.Y = 3;
                    }
                    if (menuitemvec.Y < 3)
                    {
                        menuitemvec.Y = 4;
                    }
                }



                // Hats and face items are forced to single purchase every frame.
                storebuttons[3].onebuy = true;
                storebuttons[4].onebuy = true;
                storebuttons[5].onebuy = true;
                storebuttons[6].onebuy = true;
                storebuttons[7].onebuy = true;
                storebuttons[8].onebuy = true;

                storebuttons[9].onebuy = true;
                storebuttons[10].onebuy = true;
                storebuttons[11].onebuy = true;
                storebuttons[12].onebuy = true;
                storebuttons[14].onebuy = true;
                // Hats and faces follow one pattern. A on an item not yet done sets bought for its
                // Button to handle and plays the purchase sound; once done, A equips it. X removes
                // it only if that item is the one worn, so a hat replaces any other hat while face
                // items stack.
                if (Guide.IsTrialMode == false)
                {
                    if (storebuttons[3].highlighted == true)
                    {
                        if (storebuttons[3].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[3].done == false)
                                {
                                    storebuttons[3].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SCowboyHat;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SCowboyHat)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }


                    if (storebuttons[4].highlighted == true)
                    {
                        if (storebuttons[4].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[4].done == false)
                                {
                                    storebuttons[4].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SMowhawk;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SMowhawk)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }


                    if (storebuttons[5].highlighted == true)
                    {
                        if (storebuttons[5].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[5].done == false)
                                {
                                    storebuttons[5].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SAfro;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SAfro)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }

                    if (storebuttons[6].highlighted == true)
                    {
                        if (storebuttons[6].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[6].done == false)
                                {
                                    storebuttons[6].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SClownHair;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SClownHair)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }

                    if (storebuttons[7].highlighted == true)
                    {
                        if (storebuttons[7].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[7].done == false)
                                {
                                    storebuttons[7].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SSombrero;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SSombrero)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }


                    if (storebuttons[8].highlighted == true)
                    {
                        if (storebuttons[8].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[8].done == false)
                                {
                                    storebuttons[8].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    HatTexCur = SCrown;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (HatTexCur == SCrown)
                                {
                                    HatTexCur = null;
                                }
                            }
                        }
                    }

                    // Face items set their own bool rather than a shared texture, which is why
                    // several can be worn at once.
                    if (storebuttons[9].highlighted == true)
                    {
                        if (storebuttons[9].buyable == true)
                        {

                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[9].done == false)
                                {
                                    storebuttons[9].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    tatt = true;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (tatt == true)
                                {
                                    tatt = false;
                                }
                            }
                        }
                    }

                    if (storebuttons[10].highlighted == true)
                    {
                        if (storebuttons[10].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[10].done == false)
                                {
                                    storebuttons[10].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    stash = true;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (stash == true)
                                {
                                    stash = false;
                                }
                            }

                        }
                    }
                    if (storebuttons[11].highlighted == true)
                    {
                        if (storebuttons[11].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[11].done == false)
                                {
                                    storebuttons[11].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    tooth = true;

                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (tooth == true)
                                {
                                    tooth = false;
                                }
                            }

                        }
                    }
                    if (storebuttons[12].highlighted == true)
                    {
                        if (storebuttons[12].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[12].done == false)
                                {
                                    storebuttons[12].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    glasses = true;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (glasses == true)
                                {
                                    glasses = false;
                                }
                            }

                        }
                    }

                    if (storebuttons[14].highlighted == true)
                    {
                        if (storebuttons[14].buyable == true)
                        {
                            if (A_up_this_Frame == true)
                            {
                                if (storebuttons[14].done == false)
                                {
                                    storebuttons[14].bought = true;
                                    purchaseplay();
                                }
                                else
                                {
                                    ring = true;
                                }
                            }
                            if (X_up_this_Frame == true)
                            {
                                if (ring == true)
                                {
                                    ring = false;
                                }
                            }

                        }
                    }
                }
                // Copied before Gun and speed run later in this frame, so a new price reaches the
                // buttons one frame after a purchase.
                storebuttons[13].cost = guncost;
                storebuttons[2].cost = speedcost;

                // Bomb icon sits just left of the orb icon, centred on y = 510; the shield icon
                // follows 140 px to its right.
                menubomb.Pos.X = menuOrb.Orbrect.X - 10 + menubomb.Bombrect.Width / 2;
                menubomb.Pos.Y = 510 + menubomb.Bombrect.Height / 2;

                menubomb.Update(enemies);
                Menushield.Update(FLY, enemies);
                Menushield.POS = new Vector2(menubomb.Pos.X + 140, menubomb.Pos.Y);

                // Forced back each frame so the icon bomb never counts as spent by its own Update.
                menubomb.dead = false;

                // Shares FLY by ref; animate is cleared after the update so the preview holds
                // still.
                previewfly.Update(g, ref FLY);
                previewfly.animate = false;


                // Bombs and shields are bought here without the trial check that hats, gun and
                // speed have; AddaBomb and AddaShield only check buyable.
                if (storebuttons[1].highlighted == true)
                {
                    if (A_up_this_Frame == true)
                    {
                        AddaBomb(bombs);
                    }
                }

                if (storebuttons[0].highlighted == true)
                    {
                        if (A_up_this_Frame == true)
                        {
                            AddaShield(shields);
                        }
                    }


                // Must run before the guntype block below so that a tier bought this frame changes
                // the icon and price at once.
                Gun();
                speed();

                for (int i = 0; i < 15; i++)
                    {
                        storebuttons[i].Update(storemenuitem, ref score,menuitemvec, ref Description);
                    }
                // Block index speedcount is highlighted: with none bought, block 0; after four,
                // block 4.
                for (int i = 0; i < 5; i++)
                    {
                        blocks[i].Update();
                        if(speedcount <= 4){
                            blocks[speedcount].highlighted = true;
                        }
                    }

                // The icon and price show the next tier while CurrentGun shows the owned one. At
                // tier 0 the icon is the pistol; at 1 the pistol is owned and the rifle is
                // offered; at 2 the rifle is owned and the bazooka offered; at 3 the bazooka is
                // owned and the button is marked done.
                if (guntype == 0)
                {
                    CurrentStoreIconGun = SGun;
                    storebuttons[13].Description = "The G.U.B.E.R. pistol";
                    gunbought = false;
                }
                if (guntype == 1)
                {
                    CurrentStoreIconGun = SGun2;
                    storebuttons[13].Description = "The G.U.B.E.R. snot rifle";
                    CurrentGun = SGun;
                    gunbought = true;
                }
                if (guntype == 2)
                {
                    CurrentStoreIconGun = SGun3;
                    storebuttons[13].Description = "The G.U.B.E.R. booger Bazooka";
                    CurrentGun = SGun2;
                    // During play UpdateGame sets these again every frame, to 13/30 at tier 2 and
                    // 18/10 at tier 3.
                    bulletspeed = 10;
                    bulletinterval = 30;
                    gunbought = true;
                }
                if (guntype == 3)
                {
                    CurrentStoreIconGun = SGun3;
                    storebuttons[13].Description = "The G.U.B.E.R. booger Bazooka";
                    CurrentGun = SGun3;
                    bulletspeed = 18;
                    bulletinterval = 5;
                    storebuttons[13].done = true;

                }
                // The price follows the icon and runs after Gun, so it is what sticks. At tier 1
                // Gun sets 350, but the rifle icon then makes it 900.
                if (CurrentStoreIconGun == SGun)
                {
                    guncost = 350;
                }
                if (CurrentStoreIconGun == SGun2)
                {
                    guncost = 900;
                }
                if (CurrentStoreIconGun == SGun3)
                {
                    guncost = 2000;
                }

                storebuttons[13].addtex = CurrentStoreIconGun;


                // B leaves the store at any time, even with the trial prompt open.
                if (B_up_this_Frame == true)
                {
                    gamemode = menu;
                }
                menuOrb.Update(new Rectangle(-500000, -5000, 0, 0), ref score);
                menuOrb.Orbrect.X = bbox.X + 20;
                PreviewFacerec.X = (int)previewfly.pos.X;
                PreviewFacerec.Y = (int)previewfly.pos.Y;

                PreviewFaceTexcur = FaceTexCur;
                PreviewHatTexcur = HatTexCur;
                // 1.17 times the in-game hat: 100x80 becomes 117x93 after truncation.
                PreviewHatrect.Width = (int)(Hatrect.Width * 1.17);
                PreviewHatrect.Height = (int)(Hatrect.Height * 1.17);

                // Same per-hat offsets as in UpdateGame, moved a further 10 px up for the larger
                // preview.
                if (PreviewHatTexcur == SMowhawk || PreviewHatTexcur == SCowboyHat)
                {
                    PreviewHatrect.X = (int)previewfly.pos.X + 5;
                    PreviewHatrect.Y = (int)previewfly.pos.Y - 40 - 10;
                }
                if (PreviewHatTexcur == SAfro || PreviewHatTexcur == SClownHair)
                {
                    PreviewHatrect.X = (int)previewfly.pos.X + 5;
                    PreviewHatrect.Y = (int)previewfly.pos.Y - 35 - 10;
                }
                if (PreviewHatTexcur == SSombrero)
                {
                    PreviewHatrect.X = (int)previewfly.pos.X + 5;
                    PreviewHatrect.Y = (int)previewfly.pos.Y - 35 - 10;
                }
                if (PreviewHatTexcur == SCrown)
                {
                    PreviewHatrect.X = (int)previewfly.pos.X + 5;
                    PreviewHatrect.Y = (int)previewfly.pos.Y - 42 - 10;
                }


                Menushield.alive = true;
            }

        }

        /// <summary>
        /// Runs one frame of play: input-driven shots, bombs and shields, orbs, enemy waves, camera
        /// and shake, particles, death handling, and cosmetic placement. Finished objects are
        /// removed only at the end, after every foreach over the lists has completed.
        /// </summary>
        private void UpdateGame(GameTime gtime)
        {
            storecounter = 3;

            Rumble(1f, 10);

            show = false;

            GamePadState gpad = GamePad.GetState(controllingPlayer);
            // Losing the controller pauses the game; this check runs every frame, even while the
            // fly is dying.
            if (GamePad.GetState(controllingPlayer).IsConnected == false)
            {
                gamemode = pause;
            }

            
            Menushield.alive = true;


            // Fixed HUD spot for the bomb icon in the top bar; the shield icon follows 140 px
            // right, and the gun icon 100 px past that.
            menubomb.Pos.X = 790;
            menubomb.Pos.Y = 70;

            menubomb.Update(enemies);
            Menushield.Update(FLY, enemies);
            Menushield.POS = new Vector2(menubomb.Pos.X + 140, menubomb.Pos.Y);

            menubomb.dead = false;

            gunorigin = new Vector2(SGun.Width / 2, SGun.Height / 2);

            // Negated because screen Y grows downward while stick Y grows upward: pushing the
            // stick straight up gives atan2 = π/2, so ang = -π/2, which turns the gun to point up.
            ang = -(float)System.Math.Atan2(gpad.ThumbSticks.Right.Y, gpad.ThumbSticks.Right.X);

            FLY.SpriteSheet = flytex;

            Gunrect.Height = 150;
            Gunrect.Width = 150;

            InventGunRect.Width = Gunrect.Width;
            InventGunRect.Height = Gunrect.Height;
            InventGunRect.X = (int)Menushield.POS.X + 100;
            
            if(CurrentGun != null){
            InventGunRect.Y = (int)Menushield.POS.Y - (CurrentGun.Height / 4) - 10;
            }
            // The held gun sits 10 px right of the fly's centre and 45 px below it.
            Gunrect.X = (int)FLY.pos.X + FLY.actorrect.Width / 2 + 10;
            Gunrect.Y = (int)FLY.pos.Y + FLY.actorrect.Height / 2 + 45;


            // Serviced before the camera is placed below, so this frame's shake offset is used.
            BubbleSim_Camera_Shake_Service();
            Updatebombs();
            updateOrbs();
            if (LB_up_this_Frame == true)
            {
                SpawnaShield(FLY);
            }

            // Runs even while dying, so spawns and snow continue behind the death animation.
            InitializeEnemies(gtime);
            if (FLY.dying == false)
            {
                // Start or the system guide pauses, resetting the pause selection and the frame
                // count that gates resuming.
                if (P_up_this_Frame == true || Guide.IsVisible == true)
                {
                    gamemode = pause;
                    pauseitem = 0;
                    pausecounter = 0;

                }
                // Checked after the enemy update so that the frame an enemy kills the fly gives
                // one rumble and one explosion sound.
                UpdateEnemies(gtime, FLY);
                if (FLY.dying == true)
                {
                    rumbleactivate = true;
                       explodesound.Play();
                }
                if (startmonkey == true)
                {
                    m1.Update(gtime, ref FLY);
                }
                else
                {
                    m1.ang = 0f;
                }
                // Called twice, so orbcounter rises by two per frame. A batch of three orbs
                // appears roughly every 12 to 13 frames until the list is near its cap.
                initorbs();
                initorbs();
                if (gunbought == true)
                {
                    shoot(gpad);
                }

                // Milliseconds is the whole-millisecond part of the elapsed time, which is under
                // 1000 at any normal frame rate.
                livetime += gtime.ElapsedGameTime.Milliseconds;



                ACTUALLIVETIME = livetime / 1000f;
                if (RB_up_this_Frame == true)
                {
                    SpawnaBomb(bombs);
                }

                // Maps fly X over 0..2000 onto camera X over 0..720; a fly at 1000 gives 360.
                // Clamped so the 1280-wide view never leaves the 2000-wide backdrop.
                cam.pos.X = ((FLY.pos.X / 2000f) * 720) + g_CameraShakeDx;
                cam.pos.Y = g_CameraShakeDy;

                if (cam.pos.X < 0)
                {
                    cam.pos.X = 0;
                }
                if (cam.pos.X > 720)
                {
                    cam.pos.X = 720;
                }
            }
            else
            {
                // While dying, the camera drifts 1 px per frame and reverses at either end of the
                // backdrop.
                if (CameraMoveLeftRight == 0)
                {
                    cam.pos.X += 1;
                }
                else if (CameraMoveLeftRight == 1)
                {
                    cam.pos.X -= 1;
                }

                if (cam.pos.X + cam.size.X >= 2000f)
                {
                    CameraMoveLeftRight = 1;
                }

                if (cam.pos.X <= 0f)
                {
                    CameraMoveLeftRight = 0;
                }

                cam.pos.Y = 0f;
            }

            // Flakes that fall past y = 1000 are marked dead so their slot can be reused.
            for (int i = 0; i < totalparticles; i++)
            {
                snow[i].Update(gtime, enemies);
                if (snow[i].pos.Y > 1000)
                {
                    snow[i].trulyalive = false;
                }
            }

            for (int i = 0; i < totalsplode; i++)
            {
                explosion[i].Update(gtime, enemies);
            }

            // Gun stats are applied inside the bullet loop. At tier 3 every bullet slot, including
            // ones already in flight, switches to the rocket texture at 150x150.
            for (int i = 0; i < maxenergy; i++)
            {
                energywave[i].Update(gtime, enemies);

                if (guntype == 1)
                {
                    CurrentGun = SGun;
                    gunbought = true;
                }
                if (guntype == 2)
                {
                    CurrentGun = SGun2;
                    bulletspeed = 13;
                    bulletinterval = 30;
                    gunbought = true;
                }
                if (guntype == 3)
                {
                    CurrentGun = SGun3;
                    bulletspeed = 18;
                    bulletinterval = 10;
                    energywave[i].tex = goorocket;
                    energywave[i].rect.Width = 150;
                    energywave[i].rect.Height = 150;

                }

                currentw = i;
            }

            FLY.Update(gtime, ref FLY);

            foreach (Shield shd in shields)
            {
                shd.Update(FLY, enemies);
            }

            // The dying fly fires two 50-particle bursts every frame and is parked far outside the
            // world. After 100 frames it is marked not alive, which opens the die menu.
            if (FLY.dying == true)
            {
                FLY.controlable = false;
                UBEREXPLODE(new Vector2(FLY.pos.X + (FLY.actorrect.Width / 2), FLY.pos.Y + (FLY.actorrect.Height / 2)), 0.5f);
                UBEREXPLODE(new Vector2(FLY.pos.X + (FLY.actorrect.Width / 2), FLY.pos.Y + (FLY.actorrect.Height / 2)), 0.5f);
                if (excount == 0)
                {
                    excount = 1;
                    explodesound.Play();
                }
                FLY.pos = new Vector2(-55555, -5555);
                DieMenuWaitTime++;
                if (DieMenuWaitTime >= 100)
                {
                    FLY.alive = false;
                    if (FLY.ex == true)
                    {
                        rumbleactivate = true;
                    }
                }
            }
            else
            {
                // Kept inside the play area only while alive; the parked death position is not
                // clamped.
                FLY.Clamp();
                FLY.controlable = true;
            }



            // Per-hat vertical offsets: 40 px above the fly for the mowhawk and cowboy hat, 35 for
            // the afro, clown hair and sombrero, and 42 for the crown.
            if (HatTexCur == SMowhawk || HatTexCur == SCowboyHat)
            {

                if (FLY.flipeffect == false)
                {
                    Hatrect.X = (int)FLY.pos.X + 5;
                }
                else
                {
                    Hatrect.X = (int)FLY.pos.X + 5 - xoffset_hat;
                }
                Hatrect.Y = (int)FLY.pos.Y - 40;
            }
            if (HatTexCur == SAfro || HatTexCur == SClownHair)
            {
                if (FLY.flipeffect == false)
                {
                    Hatrect.X = (int)FLY.pos.X + 5;
                }
                else
                {
                    Hatrect.X = (int)FLY.pos.X + 5 - xoffset_hat;
                }
                Hatrect.Y = (int)FLY.pos.Y - 35;
            }
            if (HatTexCur == SSombrero)
            {
                if (FLY.flipeffect == false)
                {
                    Hatrect.X = (int)FLY.pos.X + 5;
                }
                else
                {
                    Hatrect.X = (int)FLY.pos.X + 5 - xoffset_hat;
                }
                Hatrect.Y = (int)FLY.pos.Y - 35;
            }
            if (HatTexCur == SCrown)
            {
                if (FLY.flipeffect == false)
                {
                    Hatrect.X = (int)FLY.pos.X + 5;
                }
                else
                {
                    Hatrect.X = (int)FLY.pos.X + 5 - xoffset_hat;
                }
                Hatrect.Y = (int)FLY.pos.Y - 42;
            }

            Facerect.Width = FLY.actorrect.Width;
            Facerect.Height = FLY.actorrect.Height;

            Facerect.X = (int)FLY.pos.X;
            Facerect.Y = (int)FLY.pos.Y;

            // Die-menu input is handled here, in the update step; DrawGame draws the menu with
            // DeadScreen(1).
            if (FLY.alive == false)
            {
                DeadScreen(0);
            }

            // Removal happens after all loops over these lists have finished, so no foreach sees a
            // list change mid-walk.
            orblist.RemoveAll(orb => orb.dead == true);
            bombs.RemoveAll(b => b.explode == true);
            enemies.RemoveAll(b => b.alive == false);
            shields.RemoveAll(s => s.time == 0);

        }

        /// <summary>
        /// Only B does anything here, returning to the menu.
        /// </summary>
        private void UpdateCredits()
        {
            storecounter = 3;
            if (B_up_this_Frame == true)
            {
                gamemode = menu;
            }
        }

        /// <summary>
        /// Resumes on B or Start, and quits to the menu through the single QuittoMenu button once
        /// the stick has been clicked down to select it.
        /// </summary>
        private void UpdatePause()
        {
            storecounter = 3;

            Rumble(0.5f, 10);
            // B resumes at once; only Start is held back by pausecounter.
            if (B_up_this_Frame == true)
            {
                gamemode = game;
            }



            pausecounter++;

            // The counter restarts with each pause, so the Start release that paused cannot also
            // resume.
            if (pausecounter >= 2)
            {
                if (P_up_this_Frame == true)
                {
                    gamemode = game;
                    pausecounter = 0;
                    rumbleactivate = true;
                }
            }

            // Nothing moves the selection back up, so once chosen the quit button stays
            // highlighted until resume or quit.
            if (Stick_Clicked_Down == true)
            {
                pauseitem = 1;
                rumbleactivate = true;

                SwooshPlay();
            }

            // pausescore absorbs any score change Button.Update makes, so the real score is
            // untouched.
            QuittoMenu.Update(pauseitem, ref pausescore, menuitemvec, ref Description);

            // Quitting resets the run before the next menu frame, so pressing Play again starts
            // fresh.
            if (QuittoMenu.highlighted == true)
            {
                if (A_up_this_Frame == true)
                {
                    gamemode = menu;
                    RESET_GAME();
                    rumbleactivate = true;
                }
            }
        }



        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Every screen clears to black except pause, which redraws the game under its panel
            // through DrawPause.
            if (gamemode == splash)
            {
                GraphicsDevice.Clear(Color.Black);
                DrawSplashScreen();
            }
            if (gamemode == menu)
            {
                GraphicsDevice.Clear(Color.Black);
                DrawMenu();
            }
            if (gamemode == game)
            {
                GraphicsDevice.Clear(Color.Black);
                DrawGame();
            }
            if (gamemode == store)
            {
                GraphicsDevice.Clear(Color.Black);
                DrawStore();
            }
            if (gamemode == credits)
            {
                GraphicsDevice.Clear(Color.Black);
                DrawCredits();
            }
            if (gamemode == pause)
            {
                DrawPause();
            }

            
            // Separate batch so the pulsing Start prompt draws on top of whatever screen is
            // showing, except the splash.
            spriteBatch.Begin();
            if (StartPressed == false && gamemode != splash)
            {
                FlashStart();
            }
            spriteBatch.End();
              

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws only the logo, tinted by splashcolor for the fade.
        /// </summary>
        private void DrawSplashScreen()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(splashscreen, splashrect, splashcolor);

            spriteBatch.End();
        }
        

        /// <summary>
        /// The backdrop and full-screen logo first, then the credits hint and the three buttons on
        /// top.
        /// </summary>
        private void DrawMenu()
        {

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(sun, sunrect, Color.White);

            spriteBatch.Draw(Logo, new Rectangle(0,0,1280,720), Color.White);
            spriteBatch.Draw(Ycred, Ycredrect, Color.White); 
            PlayButton.Draw(spriteBatch);
            StoreButton.Draw(spriteBatch);
            Exit.Draw(spriteBatch);
            spriteBatch.End();
            
            
        }

        /// <summary>
        /// Draws the store back to front. The preview hat goes in front of the fly for the sombrero
        /// and crown and behind it otherwise, and the face items come after the fly. The trial
        /// prompt comes last so it covers everything.
        /// </summary>
        private void DrawStore()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(sun, sunrect, Color.White);

            spriteBatch.Draw(storebacktex, storeback, Color.White);

            for (int i = 0; i < 15; i++)
            {
                storebuttons[i].Draw(spriteBatch);
            }

            for (int i = 0; i < 5; i++)
            {
                blocks[i].Draw(spriteBatch);
            }

            //Titles

            spriteBatch.DrawString(scoref, Items, new Vector2(100, itemy + 10), Color.White);
            spriteBatch.DrawString(scoref, Upgrades, new Vector2(100, upgradey + 10), Color.White);
            spriteBatch.DrawString(scoref, Hats, new Vector2(100, haty + 10), Color.White);
            spriteBatch.DrawString(scoref, Faces, new Vector2(100, facey + 10), Color.White);

            if (Description != null)
            {
                Vector2 descSize = Descriptfont.MeasureString(Description);
            // Centred 100 px left of screen centre: a 300 px wide text starts at 640 - 150 - 100 =
            // 390.
            spriteBatch.DrawString(Descriptfont, Description, new Vector2((640 - descSize.X / 2) - 100, 585), Color.White);
            }


            spriteBatch.Draw(bboxtex, bbox, Color.White);

            // The credit balance sits 35 px right of the orb icon.
            spriteBatch.DrawString(scoref, "x" + score, new Vector2(menuOrb.Orbrect.X + 35, 580), Color.White);

            menuOrb.Draw(spriteBatch, cam);

            menubomb.Draw(spriteBatch, cam);

            Menushield.Draw(spriteBatch, cam);

            spriteBatch.Draw(Aequip, Aequiprect, Color.White);
            spriteBatch.Draw(Xunequip, Xunequiprect, Color.White);


            if (PreviewHatTexcur == SSombrero || PreviewHatTexcur == SCrown)
            {
                previewfly.zerocamdraw(spriteBatch);

                if (PreviewHatTexcur != null)
                {
                    spriteBatch.Draw(PreviewHatTexcur, PreviewHatrect, Color.White);
                }
            }
            else
            {
                if (PreviewHatTexcur != null)
                {
                    spriteBatch.Draw(PreviewHatTexcur, PreviewHatrect, Color.White);
                }

                previewfly.zerocamdraw(spriteBatch);

            }

            if (tooth == true)
            {
                spriteBatch.Draw(STooth, PreviewFacerec, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
            }
            if (glasses == true)
            {
                spriteBatch.Draw(SGlasses, PreviewFacerec, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
            }
            if (ring == true)
            {
                spriteBatch.Draw(SRing, PreviewFacerec, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
            }
            if (stash == true)
            {
                spriteBatch.Draw(SStash, PreviewFacerec, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
            }
            if (tatt == true)
            {
                spriteBatch.Draw(STattoo, PreviewFacerec, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
            }

            // Bomb and shield icons show the inventory size, which is the number of entries in the
            // live lists.
            spriteBatch.DrawString(scoref, "x" + bombs.Count.ToString(), new Vector2(menubomb.Bombrect.X + 35, menubomb.Bombrect.Y - 10), Color.White);

            spriteBatch.DrawString(scoref, "x" + shields.Count.ToString(), new Vector2(Menushield.rect.X + 35, Menushield.rect.Y - 10), Color.White);
            // DeadScreen(4) and (5) draw nothing unless show is set by an A press in the trial
            // store.
            if (Guide.IsTrialMode == true)
            {
                if (Gamer.SignedInGamers[controllingPlayer] == null || !Gamer.SignedInGamers[controllingPlayer].IsSignedInToLive)
                {
                    DeadScreen(5);
                }
                else
                {
                    DeadScreen(4);
                }
            }

            

            spriteBatch.End();

        }
        /// <summary>
        /// Draws the world through the camera: backdrop, fly with hat and face items (skipped while
        /// dying), gun, enemies, monkey, orbs, bombs, shields, the die menu if dead, then the
        /// particle pools. The HUD bar and its text are drawn last, in screen space.
        /// </summary>
        private void DrawGame()
        {
            

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            cam.Project_Rect(backrect, 0.0f, ref screenrect);
            spriteBatch.Draw(back, screenrect, Color.White);

         
            // The sombrero is drawn after the fly so it sits in front; every other hat is drawn
            // before the fly, behind it.
            if (HatTexCur == SSombrero)
            {
                if (FLY.dying == false)
                {

                    FLY.DrawInternal(spriteBatch, Color.White, cam);
                    //hats
                    if (HatTexCur != null)
                    {
                        cam.Project_Rect(Hatrect, 0.0f, ref screenrect);
                        if (FLY.flipeffect == true)
                        {
                            spriteBatch.Draw(HatTexCur, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        else
                        {
                            spriteBatch.Draw(HatTexCur, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }

                    }
                }
            }
            else
            {
                if (FLY.dying == false)
                {
                    if (HatTexCur != null)
                    {
                        cam.Project_Rect(Hatrect, 0.0f, ref screenrect);
                        if (FLY.flipeffect == true)
                        {
                            spriteBatch.Draw(HatTexCur, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        else
                        {
                            spriteBatch.Draw(HatTexCur, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                    }

                    FLY.DrawInternal(spriteBatch, Color.White, cam);
                }
            }

                // Face items are mirrored together with the fly so they stay on the correct side
                // of its face.
                if (FLY.dying == false)
                {

                    cam.Project_Rect(Facerect, 0.0f, ref screenrect);

                    //faces
                    if (FLY.flipeffect == false)
                    {
                        if (tooth == true)
                        {
                            spriteBatch.Draw(STooth, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                        if (glasses == true)
                        {
                            spriteBatch.Draw(SGlasses, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                        if (ring == true)
                        {
                            spriteBatch.Draw(SRing, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                        if (stash == true)
                        {
                            spriteBatch.Draw(SStash, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                        if (tatt == true)
                        {
                            spriteBatch.Draw(STattoo, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.None, 0);
                        }
                    }
                    else if (FLY.flipeffect == true)
                    {
                        if (tooth == true)
                        {
                            spriteBatch.Draw(STooth, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        if (glasses == true)
                        {
                            spriteBatch.Draw(SGlasses, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        if (ring == true)
                        {
                            spriteBatch.Draw(SRing, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        if (stash == true)
                        {
                            spriteBatch.Draw(SStash, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                        if (tatt == true)
                        {
                            spriteBatch.Draw(STattoo, screenrect, null, Color.White, 0, new Vector2(0f, 0f), SpriteEffects.FlipHorizontally, 0);
                        }
                    }

                }


            //Items
            if (gunbought == true)
            {
                cam.Project_Rect(Gunrect, 0.0f, ref screenrect);
                // When aiming left the rotation goes past ±90°, so the sprite is flipped
                // vertically to stay upright.
                if (gpadx >= 0)
                {
                spriteBatch.Draw(CurrentGun, screenrect, null, Color.White, ang, gunorigin, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(CurrentGun, screenrect, null, Color.White, ang, gunorigin, SpriteEffects.FlipVertically, 0);

               }
            }

            DrawEnemies();

            

            m1.Draw(spriteBatch, cam);

            drawOrbs();
            Drawbombs();
            DrawShields();

            // Drawn before the particles, so explosions and snow pass over the die menu.
            if (FLY.alive == false)
            {
                DeadScreen(1);
                
            }

            // All pool slots are drawn every frame, whether or not they were ever fired.
            for (int i = 0; i < totalparticles; i++)
            {

                snow[i].draw(spriteBatch, cam);
            }

            for (int i = 0; i < totalsplode; i++)
            {

                explosion[i].draw(spriteBatch, cam);
            }

            for (int i = 0; i < maxenergy; i++)
            {

                energywave[i].draw(spriteBatch, cam);
            }

            // The inventory bar is drawn after the world, so the icons and text on top of it are
            // never covered.
            spriteBatch.Draw(invent, inventrect, Color.White);

            //drawtools
            menubomb.Draw(spriteBatch, cam);

            Menushield.Draw(spriteBatch, cam);

            //Drawtext

            spriteBatch.DrawString(scoref, "x" + bombs.Count.ToString(), new Vector2(menubomb.Bombrect.X + 35, menubomb.Bombrect.Y - 10), Color.White);

            spriteBatch.DrawString(scoref, "x" + shields.Count.ToString(), new Vector2(Menushield.rect.X + 35, Menushield.rect.Y - 10), Color.White);


            if (CurrentGun != null)
            {
                spriteBatch.Draw(CurrentGun, InventGunRect, Color.White);
            }

            // Credits and survival time are drawn at fixed screen positions, unaffected by the
            // camera.
            spriteBatch.DrawString(scoref, "Credits: " + score, new Vector2(410, 50), Color.White);

            spriteBatch.DrawString(scoref, "Time: " + ACTUALLIVETIME.ToString(), new Vector2(140, 50), Color.Turquoise);

            spriteBatch.End();
            
        }

        private void DrawCredits()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(sun, sunrect, Color.White);
            spriteBatch.Draw(Creditstex, creditsrect, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// The game scene is drawn in full in its own batch, then the pause panel goes over it in a
        /// second batch.
        /// </summary>
        private void DrawPause()
        {
            DrawGame();


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            string title = "Pause";
            Vector2 sizen = scoref.MeasureString(title);

            spriteBatch.Draw(Pausetex, pauserect, Color.White);

            spriteBatch.DrawString(scoref, title, new Vector2(pauserect.X + (pauserect.Width / 2) - sizen.X / 2, pauserect.Y + 100), Color.White);

            spriteBatch.Draw(Controllertex, Controller, Color.White);
            QuittoMenu.Draw(spriteBatch);
            spriteBatch.End();
        }

        /// <summary>
        /// Adds three orbs at independent random spots whenever the counter passes 25 and the list
        /// is under maxorbs. The cap is checked before adding, so 149 orbs can become 152.
        /// </summary>
        private void initorbs()
        {
            orbcounter++;

            if (orbcounter > 25)
            {

                if (orblist.Count < maxorbs)
                {
                    Vector2 cords = new Vector2();

                    // The spawn area is x 45..1955 and y 30..690, inside the 2000x720 world.
                    cords.X = MathHelper.Lerp(45, 1955, (float)rand.NextDouble());
                    cords.Y = MathHelper.Lerp(30, 690, (float)rand.NextDouble());


                    Vector2 cords2 = new Vector2();

                    cords2.X = MathHelper.Lerp(45, 1955, (float)rand.NextDouble());
                    cords2.Y = MathHelper.Lerp(30, 690, (float)rand.NextDouble());


                    Vector2 cords3 = new Vector2();

                    cords3.X = MathHelper.Lerp(45, 1955, (float)rand.NextDouble());
                    cords3.Y = MathHelper.Lerp(30, 690, (float)rand.NextDouble());


                    Orb o = new Orb();
                    o.Initialize(Content, cords, true);

                    Orb oR = new Orb();
                    oR.Initialize(Content, cords2, true);

                    Orb oRR = new Orb();
                    oRR.Initialize(Content, cords3, true);


                    orblist.Add(o);
                    orblist.Add(oR);
                    orblist.Add(oRR);

                    orbcounter = 1;
                }

            }
        }

        private void drawOrbs()
        {
            foreach (Orb o in orblist)
            {
                o.Draw(spriteBatch, cam);
            }

        }

        /// <summary>
        /// Each orb tests itself against the fly's rectangle and can add to the score through ref.
        /// </summary>
        private void updateOrbs()
        {
            foreach (Orb o in orblist)
            {
                o.Update(FLY.actorrect, ref score);
            }
        }

        /// <summary>
        /// Starts each wave at a fixed survival time: bats at 5 s, frogs at 15, mosquitoes at 27,
        /// snow at 30, the monkey at 40 and weights at 130. Each started type then spawns one enemy
        /// on a fixed frame interval.
        /// </summary>
        private void InitializeEnemies(GameTime g)
        {
            if (startmonkey == true)
            {
                m1.alive = true;
            }
            else
            {
                m1.alive = false;
            }
            // From 30 s on, eight flakes are spawned every frame, so the 800-flake pool is fully
            // recycled every 100 frames.
            if (ACTUALLIVETIME >= 30)
            {
                completesnow(g);
            }

            if (ACTUALLIVETIME >= 5)
            {
                startbats = true;
            }

            if (ACTUALLIVETIME >= 15)
            {
                startfrogs = true;
            }

            if (ACTUALLIVETIME >= 40)
            {
                startmonkey = true;
            }

            if (ACTUALLIVETIME >= 27)
            {
                startmosquitoes = true;
            }

            if (ACTUALLIVETIME >= 130)
            {
                startweights = true;
            }

            // Counters start only once their flag is on, and RESET_GAME leaves them as they are. A
            // bat counter left at 60 therefore spawns the next run's first bat 40 frames after the
            // 5 s mark.
            if (startbats == true)
            {
                spawncounter++;

                if (spawncounter == 100)
                {
                    spawncounter = 0;

                    Bat b = new Bat();
                    b.Batinitialize(Content, rand, FLY);
                    b.alive = true;

                    enemies.Add(b);
                    spawncounter = 0;

                    MaxEnemyCount++;
                }
            }

            if (startfrogs == true)
            {
                spawncounter3++;

                if (spawncounter3 == 500)
                {
                    spawncounter3 = 0;

                    ToadEnemy t = new ToadEnemy();
                    t.Toadinitialize(Content, FLY);
                    t.alive = true;

                    enemies.Add(t);
                    spawncounter3 = 0;

                    MaxEnemyCount++;
                }
            }

            if (startmosquitoes == true)
            {
                spawncounter4++;

                if (spawncounter4 == 75)
                {
                    spawncounter4 = 0;

                    MosquitoEnemy m = new MosquitoEnemy();
                    m.MosquitoInitialize(Content, rand, FLY);
                    m.alive = true;

                    enemies.Add(m);
                    spawncounter4 = 0;

                    MaxEnemyCount++;
                }
            }

            if (startweights == true)
            {
                spawncounter2++;

                if (spawncounter2 == 40)
                {
                    // The counter always ends this block at 0, so weights come every 40 frames.
                    spawncounter2 = 6;

                    WeightEnemy w = new WeightEnemy();
                    w.WeightInitialize(Content, enemies, FLY,MathHelper.Lerp(100, 1900, (float)rand.NextDouble()));
                    w.alive = true;

                    enemies.Add(w);
                    spawncounter2 = 0;

                    MaxEnemyCount++;

                }
            }
        }

        /// <summary>
        /// Updates every enemy against the player, bursts particles at each dying enemy, and then
        /// calls Do_Move on each enemy only after all of their updates have run.
        /// </summary>
        private void UpdateEnemies(GameTime gtime, ActorAnimated f)
        {
            foreach (ActorAnimated a in enemies)
            {
                a.Update(gtime, ref f);

                

                // actdying is shared by all enemies: after ten dying frames the enemy is removed
                // and the count starts again for the next one.
                if (a.dying == true)
                {
                    // Fifty particles every frame an enemy is dying, plus a small camera shake.
                    UBEREXPLODE(new Vector2(a.actorrect.X, a.actorrect.Y), 0.2f);
                    
                    actdying++;
                    if (actdying >= 10)
                    {
                        a.alive = false;
                        actdying = 0;

                    }
                }
            }
            foreach (ActorAnimated a in enemies)
            {
               a.Do_Move();
            }
        }


        private void DrawEnemies()
        {
            foreach (ActorAnimated a in enemies)
            {

                a.Draw(spriteBatch,cam);
            }
        }

        /// <summary>
        /// Reinitializes the next snow slot over the given X band and advances the ring head. Once
        /// it wraps, the oldest flake is reused wherever it is.
        /// </summary>
        protected void Snow(GameTime gametime, Vector2 minmaxX)
        {
            snow[NextSnow].initialize(Particle.ParticleType.snow, Content, 5000, new Vector2(minmaxX.X, minmaxX.Y), new Vector2(-10, -10), new Vector2(-4, -2), new Vector2(6, 10), 4, rand);
            snow[NextSnow].trulyalive = true;
            NextSnow++;
            if (NextSnow >= totalparticles)
            {
                NextSnow = 0;
            }
        }

        /// <summary>
        /// Reinitializes the next explosion slot at pos and advances the ring. With 1000 slots,
        /// twenty 50-particle bursts cycle the whole pool.
        /// </summary>
        protected void EXPLODE(Vector2 pos)
        {
            // X is passed in both slots of the first vector and Y in both slots of the second.
            explosion[Nextsplode].initializeNormalize(Particle.ParticleType.splosion, Content, splodelife, new Vector2(pos.X, pos.X), new Vector2(pos.Y, pos.Y), 16, 20, 0, rand);
            explosion[Nextsplode].trulyalive = true;
            Nextsplode++;

            if (Nextsplode >= totalsplode)
            {
                Nextsplode = 0;
            }
        }

        /// <summary>
        /// Fires one bullet from the gun's position every bulletinterval frames while the right
        /// stick is off centre. Bullets come from the 50-slot ring, so the 51st shot reuses the
        /// oldest bullet.
        /// </summary>
        private void shoot(GamePadState gpad)
        {
            Thumbstick_Right.X = gpad.ThumbSticks.Right.X;
            Thumbstick_Right.Y = gpad.ThumbSticks.Right.Y;

            float mag = (float)Math.Sqrt(Thumbstick_Right.X * Thumbstick_Right.X + Thumbstick_Right.Y * Thumbstick_Right.Y);

            // With the dead zone off, any reading other than exactly zero counts as aiming.
            if (mag > 0)
            {
                shootwait++;
                if (shootwait >= bulletinterval)
                {

                    // The pad state is handed over so the bullet can take its own direction from
                    // it.
                    energywave[nextenergy].initialize(Particle.ParticleType.custom, Content, 150, new Vector2(Gunrect.X, Gunrect.X), new Vector2(Gunrect.Y, Gunrect.Y), new Vector2(0, 0), new Vector2(0, 0), bulletinterval, rand, gpad, bulletspeed);
                    energywave[nextenergy].lifetimer = 0;
                    energywave[nextenergy].trulyalive = true;
                    
                    shooteffect.Play();
                    
                    
                    


                    nextenergy++;
                    if (nextenergy >= maxenergy)
                    {
                        nextenergy = 0;
                    }
                    shootwait = 0;
                }
            }
        }

        /// <summary>
        /// Eight bands cover x 0..2200, so snow also falls past the right edge of the 2000-wide
        /// world.
        /// </summary>
        private void completesnow(GameTime gtime)
        {
            Snow(gtime, new Vector2(0, 100));
            Snow(gtime, new Vector2(100, 400));
            Snow(gtime, new Vector2(400, 700));
            Snow(gtime, new Vector2(700, 1000));
            Snow(gtime, new Vector2(1000, 1300));
            Snow(gtime, new Vector2(1300, 1600));
            Snow(gtime, new Vector2(1600, 1900));
            Snow(gtime, new Vector2(1900, 2200));
        }

        /// <summary>
        /// Maps a strength of 0..1 to 0.25–1 s and 10–40 px. For example, 0.5 gives 0.625 s at 25
        /// px, and 0.3 gives 0.475 s at 19 px.
        /// </summary>
        private void BubbleSim_Camera_Shake_Normalized(float normval)
        {
            float duration = 0.25f + normval * 0.75f;
            float intensity = 10.0f + normval * 30.0f;
            BubbleSim_Camera_Shake_Start(duration, intensity);
        }

        /// <summary>
        /// Restarts the countdown at full strength, replacing any shake already running.
        /// </summary>
        private void BubbleSim_Camera_Shake_Start(float seconds, float intensity)
        {
            g_CameraShakeDuration = seconds;
            g_CameraShakeRemaining = seconds;
            g_CameraShakeIntensity = intensity;
        }

        /// <summary>
        /// Called once per game frame; each call advances the shake by 1/30 s, whatever the frame's
        /// real length. A 0.625 s shake therefore lasts 19 frames.
        /// </summary>
        private void BubbleSim_Camera_Shake_Service()
        {
            if (g_CameraShakeDuration == 0.0f)
            {
                g_CameraShakeDx = 0;
                g_CameraShakeDy = 0;
                return;
            }

            // Servicing a camera shake
            float T = g_CameraShakeDuration - g_CameraShakeRemaining;

            // Blend out the amount of shake as time goes on [0..1]
            float fraction = g_CameraShakeRemaining / g_CameraShakeDuration;

            // Three summed waves with weights 1, 0.75 and 0.5, so the offset can reach 2.25 ×
            // intensity × fraction: about 56 px at the start of a 25 px shake.
            float dx = fraction * g_CameraShakeIntensity * (float)(
                1.0 * System.Math.Sin(80.28 * T + 0.01) +
                0.75 * System.Math.Sin(100.40 * T + 0.62) +
                0.50 * System.Math.Sin(140.002 * T + 0.87));
            float dy = fraction * g_CameraShakeIntensity * (float)(
                1.0 * System.Math.Cos(80.28 * T + 0.87) +
                0.75 * System.Math.Sin(100.40 * T + 0.01) +
                0.50 * System.Math.Sin(140.002 * T + 0.62));

            g_CameraShakeDx = dx;
            g_CameraShakeDy = dy;

            // Clamped at zero so the fraction, and therefore the offset, stays at 0 after the
            // shake ends.
            g_CameraShakeRemaining -= 1.0f / 30;
            if (g_CameraShakeRemaining < 0.0f)
                g_CameraShakeRemaining = 0.0f;
        }


        /// <summary>
        /// Fifty EXPLODE calls, which is 50 of the 1000 pool slots, followed by a camera shake of
        /// strength d.
        /// </summary>
        protected void UBEREXPLODE(Vector2 pos, float d)
        {
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);
            EXPLODE(pos);

            BubbleSim_Camera_Shake_Normalized(d);
        }

        /// <summary>
        /// Clears the run state only. Score, bombs, shields, upgrades and cosmetics persist; the
        /// spawn counters are not reset either.
        /// </summary>
        private void RESET_GAME()
        {
            enemies.Clear();
            orblist.Clear();
            startweights = false;
            startbats = false;
            startfrogs = false;
            startmonkey = false;
            startmosquitoes = false;
            FLY.pos = new Vector2(300, 300);
            FLY.dying = false;
            FLY.alive = true;
            livetime = 0;
            ACTUALLIVETIME = 0;
            DieMenuWaitTime = 0;
            MaxEnemyCount = 0;
            actdying = 0;
        }

        /// <summary>
        /// One entry point for several overlays, chosen by which. 0 handles die-menu input and 2
        /// closes the trial prompt, both from update code. 1 draws the die menu and 4 and 5 draw
        /// the trial prompt; those must be called inside an open spriteBatch.
        /// </summary>
        private void DeadScreen(int which)
        {
            if (which == 0)
            {


                

                // Button updates run before the selection moves, so a stick click shows as a
                // highlight from the next frame.
                Quit.Update(Diemenuitem, ref score, menuitemvec, ref Description);
                ReTry.Update(Diemenuitem, ref score, menuitemvec, ref Description);

                if (Stick_Clicked_Up == true)
                {
                    Diemenuitem--;

                    rumbleactivate = true;
                    SwooshPlay();
                }
                if (Stick_Clicked_Down == true)
                {
                    Diemenuitem++;

                    SwooshPlay();
                    rumbleactivate = true;

                }

                // Wraps between ReTry (1) and Quit (2) in both directions.
                if (Diemenuitem > 2)
                {
                    Diemenuitem = 1;
                }

                if (Diemenuitem < 1)
                {
                    Diemenuitem = 2;
                }

                if (Quit.highlighted == true)
                {
                    if (A_up_this_Frame == true || mouse_up_this_Frame == true)
                    {
                        gamemode = menu;
                        RESET_GAME();
                    }
                }

                // Retry resets the run without changing gamemode, so play restarts in place.
                if (ReTry.highlighted == true)
                {
                    if (A_up_this_Frame == true || mouse_up_this_Frame == true)
                    {
                        RESET_GAME();
                    }
                }
            }

            // Title, credits and time are each centred in the panel by measuring the string first.
            if (which == 1)
            {

                string title = "You Lose!";
                string credz = "Credits: " + score.ToString();
                string timez = "Time: " + ACTUALLIVETIME.ToString();


                Vector2 size = scoref.MeasureString(title);
                Vector2 size2 = scoref.MeasureString(credz);
                Vector2 size3 = scoref.MeasureString(timez);
                spriteBatch.Draw(Diemen, DieMenu, Color.White);
                Quit.Draw(spriteBatch);
                ReTry.Draw(spriteBatch);
                spriteBatch.DrawString(scoref, title, new Vector2(DieMenu.X + (DieMenu.Width / 2) - (size.X / 2), DieMenu.Y + 100), Color.White);
                spriteBatch.DrawString(scoref, credz, new Vector2(DieMenu.X + (DieMenu.Width / 2) - (size2.X / 2), DieMenu.Y + 175), Color.White);
                spriteBatch.DrawString(scoref, timez, new Vector2(DieMenu.X + (DieMenu.Width / 2) - (size3.X / 2), DieMenu.Y + 250), Color.White);
            }

            // counts is not reset when the prompt is opened again, so reopening it after it closed
            // still needs the counts ≥ 2 step.
            if (which == 2)
            {

                counts++;
                if (show == true)
                {
                    if (counts >= 2)
                    {
                        if (A_up_this_Frame == true)
                        {
                            ClosePrompt();
                        }
                    }
                }
            }
            // The signed-in version of the prompt also shows the X-to-buy hint, matching the
            // marketplace call in UpdateStore.
            if (which == 4)
            {
                
                if (Guide.IsTrialMode == true)
                {
                    if (show == true)
                    {
                        trial = "You can only \nuse this if you \nbuy the game!";


                        Vector2 trialsize = scoref.MeasureString(trial);
                        spriteBatch.Draw(Diemen, new Rectangle(DieMenu.X, DieMenu.Y, DieMenu.Width, DieMenu.Height - 200), Color.White);
                        spriteBatch.DrawString(scoref, trial, new Vector2(DieMenu.X + (DieMenu.Width / 2) - (trialsize.X / 2), DieMenu.Y + 50), Color.White);
                        spriteBatch.Draw(Xbuy, Xbuyrect, Color.White);
                    }
                }
            }

            // The signed-out version omits the X hint, since UpdateStore opens the marketplace
            // only when the player is signed in.
            if (which == 5)
            {
                if (Guide.IsTrialMode == true)
                {
                    if (show == true)
                    {
                        trial = "You have to sign into \nXbox live to \nbuy the game!";


                        Vector2 trialsize = scoref.MeasureString(trial);
                        spriteBatch.Draw(Diemen, new Rectangle(DieMenu.X, DieMenu.Y, DieMenu.Width, DieMenu.Height - 200), Color.White);
                        spriteBatch.DrawString(scoref, trial, new Vector2(DieMenu.X + (DieMenu.Width / 2) - (trialsize.X / 2), DieMenu.Y + 50), Color.White);
                    }
                }
            }

        }
        private void ClosePrompt()
        {
            show = false;
            counts = 0;

        }

        private void purchaseplay()
        {
            purchase.Play();

        }

        private void SwooshPlay()
        {
            swoosh.Play();
        }

        /// <summary>
        /// Spawns the first bomb in the inventory at the fly. That bomb leaves the list when its
        /// explode flag is set, which lowers the shown count.
        /// </summary>
        private void SpawnaBomb(List<Bomb> bomblist)
        {
            if (bomblist.Count > 0)
            {
                bomblist[0].Spawn(FLY.pos, Content);
            }
        }
        private void Drawbombs()
        {
            foreach (Bomb b in bombs)
            {
                b.Draw(spriteBatch, cam);
            }
        }

        /// <summary>
        /// Each exploding bomb gives a rumble, a 50-particle burst, a 0.3 shake and the explosion
        /// sound. UpdateGame removes it later in the same frame.
        /// </summary>
        private void Updatebombs()
        {
            foreach (Bomb b in bombs)
            {
                b.Update(enemies);

                if (b.explode == true)
                {
                    rumbleactivate = true;
                    UBEREXPLODE(b.Pos, 0.3f);

                    explodesound.Play();
                }
            }
        }

        /// <summary>
        /// Only the first shield in the list is turned on; it leaves the list once its time reaches
        /// 0.
        /// </summary>
        private void SpawnaShield(ActorAnimated act)
        {
            if (shields.Count > 0)
            {
                shields[0].alive = true;
            }
        }

        private void DrawShields()
        {
            foreach (Shield s in shields)
            {
                s.Draw(spriteBatch,cam);
            }
        }

        /// <summary>
        /// A purchase adds a fresh bomb parked far off screen until spawned, flags the button as
        /// bought, and plays the purchase sound.
        /// </summary>
        private void AddaBomb(List<Bomb> bomblist)
        {
            if (storebuttons[1].buyable == true)
            {
                Bomb b = new Bomb();
                b.Initialize(Content, new Vector2(-5000, -5000), true, true);

                bomblist.Add(b);

                storebuttons[1].bought = true;
                purchaseplay();
            }
        }

        /// <summary>
        /// Bought shields start inactive and parked off screen until LB turns one on.
        /// </summary>
        private void AddaShield(List<Shield> shieldlist)
        {
            if (storebuttons[0].buyable == true)
            {

                Shield s = new Shield();
                s.Init(Content, true, new Vector2(-5000, -5000));
                s.alive = false;

                shieldlist.Add(s);

                storebuttons[0].bought = true;
                purchaseplay();
            }
        }

        /// <summary>
        /// Raises the gun tier on a purchase (outside trial mode), capping it at 3, then sets the
        /// price for the tier now owned. UpdateStore overwrites that price right after, from the
        /// icon.
        /// </summary>
        private void Gun()
        {
            if (Guide.IsTrialMode == false)
            {
                if (storebuttons[13].highlighted == true)
                {
                    if (storebuttons[13].buyable == true)
                    {
                        if (A_up_this_Frame == true)
                        {
                            gunbought = true;
                            storebuttons[13].bought = true;
                            if (guntype < 3)
                            {
                                guntype++;
                            }
                            purchaseplay();

                        }
                    }
                }
            }

            if (guntype == 1)
            {
                guncost = 350;

            }
            if (guntype == 2)
            {
                guncost = 900;
            }
            if (guntype == 3)
            {
                guncost = 2000;
            }
        }

        /// <summary>
        /// Buys up to four speed upgrades outside trial mode, each adding 1 to FLY.speed. The next
        /// price is set afterwards: 400, then 600, 900 and 1300, with the 4th marked as a one-time
        /// buy.
        /// </summary>
        private void speed()
        {

            if (Guide.IsTrialMode == false)
            {
                if (storebuttons[2].highlighted == true)
                {
                    if (storebuttons[2].buyable == true)
                    {
                        if (A_up_this_Frame == true)
                        {
                            // The check is made before the increment, so speedcount stops at 4,
                            // which matches the five markers indexed 0 to 4.
                            if (speedcount <= 3)
                            {
                                speedstop = 0;
                                if (speedstop == 0)
                                {
                                    speedcount++;
                                    speedstop = 1;
                                    storebuttons[2].bought = true;
                                    FLY.speed++;
                                    purchaseplay();
                                    // The last upgrade is a one-time buy: the button charges it,
                                    // then marks itself done.
                                    if (speedcount == 4)
                                    {
                                        storebuttons[2].onebuy = true;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Runs after the purchase check, so a completed purchase already shows the next price
            // when the buttons copy it next frame.
            if (speedcount == 0)
            {
                speedcost = 400;
            }
            if (speedcount == 1)
            {
                speedcost = 600;
            }
            if (speedcount == 2)
            {
                speedcost = 900;
            }
            if (speedcount == 3)
            {
                speedcost = 1300;
            }
        }
        
        /// <summary>
        /// Runs one pulse at the given strength for a set number of frames; for example, Rumble(1,
        /// 10) vibrates for 9 frames and stops on the 10th. The strength used is whatever the
        /// screen that calls this passes, and screens that never call it leave a pending pulse
        /// waiting.
        /// </summary>
        private void Rumble(float intensity, int time)
        {
            
            	if (this.rumbleactivate == true)
	            {
                    
                    rumbletime++;

                    if (rumbletime >= time)
                    {
                        rumbletime = 0;
                        GamePad.SetVibration(controllingPlayer, 0f, 0f);
                        rumbleactivate = false;
                    }
                    else
                    {
                        GamePad.SetVibration(controllingPlayer, intensity, intensity);
                    }
		        }
        }
}
}
