/*
 * Tests the game's rules one at a time against real game objects, with the game's content loaded.
 * InGame and the two input-driven tests go through Run.Play, which takes an input script and a
 * predicate that is checked on each update. Run.Field reads private fields such as gamemode. The
 * other tests build buttons, orbs, bombs, shields, particles and actors by hand and check
 * positions, timers and kill ranges with exact numbers. The mouse test starts the external xdotool
 * program, so it needs that tool and a display.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace StuntFly.Tests
{
    /// <summary>
    /// The rules that play rests on, each part on its own, with the game's content loaded.
    /// </summary>
    public class RuleTests
    {
        static void InGame(Action<Game1> body)
        {
            // Runs body inside a started game, with an empty script and a predicate that holds at
            // once, and fails if the run does not report Reached.
            Assert.True(Run.Play("", g => true, 1, body).Reached);
        }

        /// <summary>
        /// Builds a 100 by 100 actor from the "weight" texture. pos, actorrect and middle are set
        /// by hand so they agree. For example, Actor(g, 1300, 500) has its middle at (1350, 550).
        /// </summary>
        internal static ActorAnimated Actor(Game1 g, float x, float y)
        {
            ActorAnimated a = new ActorAnimated();
            a.Init(0, g.Content.Load<Texture2D>("weight"), 1, 0, new Vector2(100, 100), 0);
            a.pos = new Vector2(x, y);
            a.actorrect.X = (int)x;
            a.actorrect.Y = (int)y;
            a.middle = new Vector2(x + 50, y + 50);
            return a;
        }

        [Fact]
        public void SplashSkipsOnXButNotOnA()
        {
            int modeAfterA = -1;
            int updates = 0;
            Run run = Run.Play("A;wait 3;X", g =>
            {
                // The fourth update is sampled to record the mode after A and the wait, before X
                // is applied.
                if (++updates == 4)
                {
                    modeAfterA = Run.Field<int>(g, "gamemode");
                }
                return Run.Field<int>(g, "gamemode") == 1;
            }, 60);
            // A must leave the splash in mode 0, while X must reach mode 1 in under 10 updates.
            Assert.True(run.Reached);
            Assert.Equal(0, modeAfterA);
            Assert.True(run.Updates < 10);
        }

        static void Mouse(string action)
        {
            // Passing "mousedown" or "mouseup" with button 1 acts on the left button. WaitForExit
            // makes the press land before this update returns.
            System.Diagnostics.Process.Start("xdotool", action + " 1").WaitForExit();
        }

        [Fact]
        public void MouseClickSkipsTheSplashAndPlaysWhilePlayIsLit()
        {
            int updates = 0;
            List<int> modes = new List<int>();
            Run run = Run.Play("wait 10;Start", g =>
            {
                updates++;
                // Two clicks, each held for two updates: one early, and one after the scripted
                // wait and Start.
                if (updates == 3 || updates == 20)
                {
                    Mouse("mousedown");
                }
                if (updates == 5 || updates == 22)
                {
                    Mouse("mouseup");
                }
                int mode = Run.Field<int>(g, "gamemode");
                // Only changes of mode are recorded, so the list holds the sequence of distinct
                // modes rather than one entry per update.
                if (modes.Count == 0 || modes[modes.Count - 1] != mode)
                {
                    modes.Add(mode);
                }
                return mode == 2;
            }, 60);
            Assert.True(run.Reached);
            // The first click must leave the splash, and the second must start play, reaching mode
            // 2 in under 30 updates.
            Assert.Equal(new[] { 0, 1, 2 }, modes);
            Assert.True(run.Updates < 30);
        }

        [Fact]
        public void CameraProjectsWorldToScreen()
        {
            Camera2D cam = new Camera2D();
            cam.init(new Vector2(100, 0), new Vector2(1280, 720));
            Vector2 screen = Vector2.Zero;
            // With the camera at (100, 0) and a 1280 by 720 screen, the world point (740, 360)
            // maps to (640, 360). Only x shifts, by the camera's 100.
            cam.Project_Point(new Vector2(740, 360), ref screen);
            Assert.Equal(new Vector2(640, 360), screen);

            cam.init(new Vector2(100, 0), new Vector2(2560, 1440));
            Rectangle rect = Rectangle.Empty;
            // At a 2560 by 1440 screen, (300, 200, 200, 100) maps to (100, 100, 100, 50). This
            // matches subtracting the camera position and then halving every value: (300 - 100) /
            // 2 = 100.
            cam.Project_Rect(new Rectangle(300, 200, 200, 100), 0, ref rect);
            Assert.Equal(new Rectangle(100, 100, 100, 50), rect);
        }

        [Fact]
        public void StoreButtonChargesOnceOrEachTimeAndWaitsForCredits()
        {
            InGame(g =>
            {
                string description = null;
                Button hat = new Button();
                hat.Initialize(g.Content, Button.Buttontype.Store, 1, new Rectangle(0, 0, 80, 80), 9, 100, Vector2.One, "a hat");
                hat.pos = new Vector2(1, 1);
                hat.onebuy = true;
                hat.bought = true;
                int money = 50;
                // A one-time hat costing 100, bought with only 50 credits, charges nothing and is
                // marked not buyable. It stays highlighted under the mouse at its position and
                // reports its description.
                hat.Update(0, ref money, new Vector2(1, 1), ref description);
                Assert.Equal(50, money);
                Assert.False(hat.buyable);
                Assert.True(hat.highlighted);
                Assert.Equal("a hat", description);

                money = 150;
                // With 150 credits the same pending purchase goes through, leaving 50. The button
                // is marked done, and with the mouse at (2, 1) it is no longer highlighted.
                hat.Update(0, ref money, new Vector2(2, 1), ref description);
                Assert.Equal(50, money);
                Assert.True(hat.done);
                Assert.False(hat.highlighted);

                money = 500;
                hat.bought = true;
                // Once a one-time item is done, buying it again charges nothing.
                hat.Update(0, ref money, new Vector2(1, 1), ref description);
                Assert.Equal(500, money);

                Button bomb = new Button();
                bomb.Initialize(g.Content, Button.Buttontype.Store, 2, new Rectangle(0, 0, 80, 80), 9, 100, Vector2.One, "a bomb");
                bomb.bought = true;
                // Without onebuy, one purchase charges 100 once even over two updates, and done
                // stays false. Setting bought again charges a further 100.
                bomb.Update(0, ref money, Vector2.One, ref description);
                bomb.Update(0, ref money, Vector2.One, ref description);
                Assert.Equal(400, money);
                Assert.False(bomb.done);
                bomb.bought = true;
                bomb.Update(0, ref money, Vector2.One, ref description);
                Assert.Equal(300, money);
            });
        }

        [Fact]
        public void OrbBobsHomesInWithin100AndIsCollectedWithin30()
        {
            InGame(g =>
            {
                Orb orb = new Orb();
                orb.Initialize(g.Content, new Vector2(500, 300), true);
                int score = 0;
                Rectangle target = new Rectangle(600, 300, 30, 30);
                for (int i = 0; i < 5; i++)
                {
                    // With the target 100 pixels to the right, the orb does not home in. X stays
                    // at 500 while Y bobs away from 300.
                    orb.Update(target, ref score);
                }
                Assert.Equal(500, orb.Orbrect.X);
                Assert.NotEqual(300, orb.Orbrect.Y);

                // A target 40 pixels to the right is in range. X steps from 500 to 514, leaving a
                // 26 pixel gap, which is within 30, so the next update collects it.
                target = new Rectangle(orb.Orbrect.X + 40, orb.Orbrect.Y, 30, 30);
                orb.Update(target, ref score);
                Assert.Equal(514, orb.Orbrect.X);
                Assert.Equal(0, score);
                orb.Update(target, ref score);
                Assert.Equal(1, score);
                Assert.True(orb.dead);
                // A dead orb adds no more score.
                orb.Update(target, ref score);
                Assert.Equal(1, score);
            });
        }

        [Fact]
        public void BombBlowsAfterItsTimerOrOnTouchAndKillsWithin500()
        {
            InGame(g =>
            {
                List<ActorAnimated> none = new List<ActorAnimated>();
                Bomb timed = new Bomb();
                timed.Initialize(g.Content, new Vector2(-5000, -5000), true, true);
                timed.Spawn(new Vector2(100, 100), g.Content);
                // A second Spawn does not move the bomb; it stays at the first spawn point.
                timed.Spawn(new Vector2(900, 900), g.Content);
                Assert.Equal(new Vector2(100, 100), timed.Pos);
                // 50 updates leave the timed bomb intact, and the 51st sets it off.
                for (int i = 0; i < 50; i++)
                {
                    timed.Update(none);
                }
                Assert.False(timed.explode);
                timed.Update(none);
                Assert.True(timed.explode);

                // Measured from pos, edge is exactly 500 away from the bomb at (1000, 100), a 300
                // by 400 offset, so it survives. inside, at about 499.2, dies. touching overlaps
                // the bomb and sets it off.
                ActorAnimated edge = Actor(g, 1300, 500);
                ActorAnimated inside = Actor(g, 1300, 499);
                ActorAnimated touching = Actor(g, 1000, 100);
                Bomb touched = new Bomb();
                touched.Initialize(g.Content, new Vector2(1000, 100), true, true);
                touched.Spawn(new Vector2(1000, 100), g.Content);
                touched.Update(new List<ActorAnimated> { edge, inside, touching });
                Assert.True(touched.explode);
                Assert.True(edge.alive);
                Assert.False(inside.alive);
                Assert.False(touching.alive);
            });
        }

        [Fact]
        public void ShieldKillsWithin200AndLasts300Updates()
        {
            InGame(g =>
            {
                ActorAnimated fly = Actor(g, 500, 300);
                // The flier is marked dying so the test can see whether the shield clears that
                // flag.
                fly.dying = true;
                ActorAnimated near = Actor(g, 500 + 199, 300);
                ActorAnimated far = Actor(g, 500 + 200, 300);
                List<ActorAnimated> enemies = new List<ActorAnimated> { near, far };
                Shield shield = new Shield();
                shield.Init(g.Content, true, new Vector2(-5000, -5000));
                shield.alive = true;
                // The first update kills nothing. On the second, near (199 away) dies, far (200
                // away) lives, and the flier's dying flag is cleared.
                shield.Update(fly, enemies);
                Assert.False(near.dying);
                shield.Update(fly, enemies);
                Assert.True(near.dying);
                Assert.False(far.dying);
                Assert.False(fly.dying);
                // The two updates above plus 297 in this loop make 299 with the shield still up.
                // The 300th update drops it and resets time to 0.
                for (int i = 2; i < 299; i++)
                {
                    shield.Update(fly, enemies);
                }
                Assert.True(shield.alive);
                shield.Update(fly, enemies);
                Assert.False(shield.alive);
                Assert.Equal(0, shield.time);

                // Once down, the shield kills nothing and revives nobody where it last was.
                near.dying = false;
                fly.dying = true;
                shield.Update(fly, enemies);
                Assert.False(near.dying);
                Assert.True(fly.dying);
            });
        }

        [Fact]
        public void ParticlesFadeShrinkOrEndAtTheirLifetimeAreDrawnAndAShotKillsOneEnemy()
        {
            InGame(g =>
            {
                List<ActorAnimated> none = new List<ActorAnimated>();
                // Counts updates until the particle stops being truly alive. The cap of 100 makes
                // a particle that never ends return 100 and fail the check, instead of looping
                // forever.
                Func<Particle, int> updatesToEnd = p =>
                {
                    int updates = 0;
                    while (p.trulyalive && updates < 100)
                    {
                        p.Update(null, none);
                        updates++;
                    }
                    return updates;
                };
                Particle smoke = new Particle();
                smoke.initialize(Particle.ParticleType.smoke, g.Content, 10, Vector2.Zero, Vector2.Zero, Vector2.Zero, Vector2.Zero, 0, new Random(1));
                // Dying starts the update after the lifetime, then 51 updates of fading.
                Assert.Equal(10 + 1 + 51, updatesToEnd(smoke));

                Particle explosion = new Particle();
                // An explosion built with initializeNormalize and the arguments 16 and 20 ends
                // after 13 updates.
                explosion.initializeNormalize(Particle.ParticleType.splosion, g.Content, 0, Vector2.Zero, Vector2.Zero, 16, 20, 0, new Random(1));
                Assert.Equal(13, updatesToEnd(explosion));

                Particle snow = new Particle();
                snow.initialize(Particle.ParticleType.snow, g.Content, 10, Vector2.Zero, Vector2.Zero, Vector2.Zero, Vector2.Zero, 0, new Random(1));
                // Snow ends the update after its 10-update lifetime, with no fading.
                Assert.Equal(10 + 1, updatesToEnd(snow));

                SpriteBatch sprites = new SpriteBatch(g.GraphicsDevice);
                // Rain and bullet particles are each drawn once into a 64 by 64 target at world
                // (10, 10) with the camera at the origin. At least one non-transparent pixel must
                // appear.
                RenderTarget2D target = new RenderTarget2D(g.GraphicsDevice, 64, 64);
                Camera2D cam = new Camera2D();
                cam.init(Vector2.Zero, new Vector2(1280, 720));
                foreach (Particle.ParticleType type in new[] { Particle.ParticleType.rain, Particle.ParticleType.bullet })
                {
                    Particle drop = new Particle();
                    drop.initialize(type, g.Content, 10, new Vector2(10, 10), new Vector2(10, 10), Vector2.Zero, Vector2.Zero, 0, new Random(1));
                    drop.Update(null, none);
                    g.GraphicsDevice.SetRenderTarget(target);
                    g.GraphicsDevice.Clear(Color.Transparent);
                    sprites.Begin();
                    drop.draw(sprites, cam);
                    sprites.End();
                    // The render target is unset before GetData, so the pixels are read back from
                    // a target the device is no longer drawing to.
                    g.GraphicsDevice.SetRenderTarget(null);
                    Color[] pixels = new Color[64 * 64];
                    target.GetData(pixels);
                    Assert.Contains(pixels, p => p.A > 0);
                }

                ActorAnimated first = Actor(g, 0, 0);
                ActorAnimated second = Actor(g, 0, 0);
                Particle shot = new Particle();
                // The custom type takes its texture from tex, so tex is set before initialize.
                shot.tex = g.Content.Load<Texture2D>("Spitwad");
                shot.initialize(Particle.ParticleType.custom, g.Content, 150, new Vector2(10, 10), new Vector2(10, 10), Vector2.Zero, Vector2.Zero, 0, new Random(1));
                shot.Update(null, new List<ActorAnimated> { first, second });
                Assert.False(shot.trulyalive);
                // Both actors overlap the shot, yet only one ends up dying, and the shot ends on
                // that hit.
                Assert.NotEqual(first.dying, second.dying);
            });
        }

        [Fact]
        public void ActorFramesComeFromItsSheetAndClampKeepsItInTheWorld()
        {
            InGame(g =>
            {
                ActorAnimated bat = new ActorAnimated();
                Texture2D sheet = g.Content.Load<Texture2D>("Final//SpriteSheets//Bat_Sheet");
                // Four frames across the sheet. Each 40 ms GameTime step advances exactly one
                // frame.
                bat.Init(0, sheet, 4, 30f, new Vector2(100, 100), 0);
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(40));
                int frameWidth = sheet.Width / 4;
                List<int> frames = new List<int>();
                for (int i = 0; i < 5; i++)
                {
                    // The actor is passed to its own Update by ref.
                    bat.Update(frame, ref bat);
                    frames.Add(bat.currentFrame);
                    // The source rectangle must be the current frame's column: x = frame × (sheet
                    // width / 4), with the full sheet height.
                    Assert.Equal(new Rectangle(bat.currentFrame * frameWidth, 0, frameWidth, sheet.Height), Run.Field<Rectangle>(bat, "source"));
                }
                // After frame 3 the sequence wraps to 0.
                Assert.Equal(new[] { 1, 2, 3, 0, 1 }, frames);

                bat.pos = new Vector2(-50, 800);
                bat.Clamp();
                // The clamped results match a 2000 by 720 world less the actor's 100 pixel size.
                // (-50, 800) becomes (0, 620), and (1990, -5) becomes (1900, 0).
                Assert.Equal(new Vector2(0, 620), bat.pos);
                bat.pos = new Vector2(1990, -5);
                bat.Clamp();
                Assert.Equal(new Vector2(1900, 0), bat.pos);
            });
        }
    }
}
