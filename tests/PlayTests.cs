using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace StuntFly.Tests
{
    /// <summary>
    /// One test for each thing a player does, each playing the real game through the controller
    /// stand-in.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// Each move pushes the left stick for one step and centres it on the next, so the game
        /// sees exactly one push; y is up, so Down pushes to -1.
        /// </summary>
        const string Down = "left 0 -1;left 0 0;";
        const string Up = "left 0 1;left 0 0;";
        const string Right = "left 1 0;left 0 0;";
        const string Left = "left -1 0;left 0 0;";
        /// <summary>
        /// Start takes control, Down moves from menu item 1 to item 2, and A opens the store, mode
        /// 4 in these tests.
        /// </summary>
        const string ToStore = "Start;" + Down + "A;wait 5;";
        /// <summary>
        /// B goes back to the menu, where Up moves to item 1 and A starts play, mode 2.
        /// </summary>
        const string StoreToPlay = "wait 10;B;wait 3;" + Up + "A;wait 3;";

        /// <summary>
        /// These read private Game1 fields by name through reflection; a renamed field makes
        /// GetField return null, so the test throws instead of failing an assert.
        /// </summary>
        static int Mode(Game1 g) { return Run.Field<int>(g, "gamemode"); }
        static ActorAnimated Fly(Game1 g) { return Run.Field<ActorAnimated>(g, "FLY"); }
        static int Score(Game1 g) { return Run.Field<int>(g, "score"); }
        static Button Store(Game1 g, int i) { return Run.Field<Button[]>(g, "storebuttons")[i]; }

        /// <summary>
        /// An enemy that stands still, in the list that bombs, shields and shots hit.
        /// </summary>
        static ActorAnimated Enemy(Game1 g, float x, float y)
        {
            // RuleTests.Actor makes the actor; adding it to enemies is what lets the game's bombs,
            // shields and shots reach it.
            ActorAnimated a = RuleTests.Actor(g, x, y);
            Run.Field<List<ActorAnimated>>(g, "enemies").Add(a);
            return a;
        }

        /// <summary>
        /// Puts the fly at (300,300) and a bat on it, which kills it on its next update.
        /// </summary>
        static void Kill(Game1 g)
        {
            Bat bat = new Bat();
            // The Random is seeded, so whatever the bat draws from it is the same on every run.
            bat.Batinitialize(g.Content, new Random(1), Fly(g));
            Fly(g).pos = new Vector2(300, 300);
            // The bat sits 58 pixels up and left of the fly on both axes.
            bat.pos = new Vector2(242, 242);
            Run.Field<List<ActorAnimated>>(g, "enemies").Add(bat);
        }

        static void Paid(Action test)
        {
            // The trial flag is static and other tests expect it to be true, so the finally block
            // restores it even when the test fails.
            Guide.IsTrialMode = false;
            try { test(); }
            finally { Guide.IsTrialMode = true; }
        }

        [Fact]
        public void StartShowsTheSplashThenTheMenu()
        {
            int splashcounter = 0;
            bool music = false;
            Point size = Point.Zero;
            string title = null;
            // An empty script presses nothing, so the splash has to give way to the menu on its
            // own.
            Run run = Run.Play("", g =>
            {
                // The maximum is kept because splashcounter may be reset later, and the assert
                // needs its peak of 100.
                splashcounter = Math.Max(splashcounter, Run.Field<int>(g, "splashcounter"));
                size = new Point(g.GraphicsDevice.PresentationParameters.BackBufferWidth, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
                title = g.Window.Title;
                music |= MediaPlayer.State == MediaState.Playing && MediaPlayer.IsRepeating;
                return Mode(g) == 1;
            });
            Assert.True(run.Reached);
            Assert.Equal(100, splashcounter);
            // The run must last longer than 85 + 100 + 80 = 265 updates before the menu comes up.
            Assert.True(run.Updates > 85 + 100 + 80, "updates " + run.Updates);
            Assert.True(music);
            Assert.False(run.Get<bool>("StartPressed"));
            Assert.Equal(new Point(1280, 720), size);
            Assert.False(string.IsNullOrEmpty(title));
        }

        [Fact]
        public void OnlyThePadThatPressesStartControls()
        {
            int itemBeforeStart = 0;
            HashSet<byte> alphas = new HashSet<byte>();
            // The B and the Down that come before Start must not move the menu; only the Down
            // after Start takes it from item 1 to item 2.
            Run run = Run.Play("B;wait 3;" + Down + "wait 3;Start;wait 3;" + Down + "wait 3", g =>
            {
                // Only updates on the menu before Start count, so itemBeforeStart stays 1 unless a
                // pad that has not pressed Start moves the menu.
                if (Mode(g) == 1 && !Run.Field<bool>(g, "StartPressed"))
                {
                    itemBeforeStart = Math.Max(itemBeforeStart, Run.Field<int>(g, "menuitem"));
                    alphas.Add(Run.Field<Color>(g, "PressStartColor").A);
                }
                return Run.Field<int>(g, "menuitem") == 2;
            }, 60);
            Assert.True(run.Reached);
            Assert.Equal(1, itemBeforeStart);
            // More than three different alpha values means the prompt's colour changed over time
            // instead of staying fixed.
            Assert.True(alphas.Count > 3, "press start does not flash");
            Assert.Equal(PlayerIndex.One, run.Get<PlayerIndex>("controllingPlayer"));
        }

        [Fact]
        public void MenuMovesWrapAndPick()
        {
            List<int> items = new List<int>();
            // A value is recorded only when the item changes. Down, Down gives 1, 2, 3; the third
            // Down wraps to 1; Up wraps back to 3; the last Up gives 2. A on item 2 then opens
            // mode 4.
            Run run = Run.Play("Start;" + Down + Down + Down + Up + Up + "A", g =>
            {
                int item = Run.Field<int>(g, "menuitem");
                if (items.Count == 0 || items[items.Count - 1] != item)
                {
                    items.Add(item);
                }
                return Mode(g) == 4;
            }, 60);
            Assert.True(run.Reached);
            Assert.Equal(new[] { 1, 2, 3, 1, 3, 2 }, items);
        }

        [Fact]
        public void CreditsOpenWithYAndCloseWithB()
        {
            bool credits = false;
            Run run = Run.Play("Start;Y;wait 3;B", g =>
            {
                // The test passes only if credits, mode 6, was seen first and the game then
                // returned to the menu, mode 1.
                credits |= Mode(g) == 6;
                return credits && Mode(g) == 1;
            }, 60);
            Assert.True(run.Reached);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            // Two Downs reach menu item 3. The until callback never ends the run, so it stops
            // either when the game exits itself or at 300 updates.
            Run run = Run.Play("Start;" + Down + Down + "A", g => false, 300);
            Assert.False(run.Reached);
            // With Reached false, a count under 100 shows that the game closed itself and was not
            // stopped by the probe's cap.
            Assert.True(run.Updates < 100, "updates " + run.Updates);
        }

        [Fact]
        public void PlaySteersTheFlyAndCollectsOrbs()
        {
            HashSet<Orb> orbs = new HashSet<Orb>();
            bool threeAtATime = true;
            int scoreBefore = -1;
            Orb moved = null;
            float camera = 0;
            // Start then A starts play. The stick is then held right and down for the rest of the
            // run, which pushes the fly into the bottom-right corner.
            Run run = Run.Play("Start;A;left 1 -0.5;wait 300", g =>
            {
                List<Orb> list = Run.Field<List<Orb>>(g, "orblist");
                int before = orbs.Count;
                orbs.UnionWith(list);
                // The orb set may only stay the same or grow by exactly 3 on any one update; a
                // single other step clears the flag for good.
                threeAtATime &= orbs.Count == before || orbs.Count == before + 3;
                camera = Math.Max(camera, Run.Field<Camera2D>(g, "cam").pos.X);
                ActorAnimated fly = Fly(g);
                float time = Run.Field<float>(g, "ACTUALLIVETIME");
                // After 2 seconds of play, the first orb is placed at the fly's position plus (42
                // + 40 - 15, 42 - 15) = (67, 27), and the score is recorded just before it is
                // picked up.
                if (moved == null && list.Count >= 3 && time > 2)
                {
                    scoreBefore = Score(g);
                    moved = list[0];
                    moved.Orbrect.X = (int)fly.pos.X + 42 + 40 - 15;
                    moved.Orbrect.Y = (int)fly.pos.Y + 42 - 15;
                }
                return moved != null && time > 4.2f;
            }, 400);
            Assert.True(run.Reached);
            ActorAnimated f = Fly(run.Game);
            // The fly is clamped at the right edge, X = 2000 minus its width, and at the bottom, Y
            // = 720 minus its height.
            Assert.Equal(2000 - f.actorrect.Width, f.pos.X);
            Assert.Equal(720 - f.actorrect.Height, f.pos.Y);
            Assert.True(camera > 600, "camera " + camera);
            Assert.True(threeAtATime);
            Assert.True(orbs.Count >= 6);
            Assert.True(moved.dead);
            Assert.True(Score(run.Game) > scoreBefore);
        }

        [Fact]
        public void EnemiesComeOnScheduleAndKill()
        {
            // The flags and the times belong together by index: bats at 5, frogs at 15, mosquitoes
            // at 27, the monkey at 40 and weights at 130.
            string[] flags = { "startbats", "startfrogs", "startmosquitoes", "startmonkey", "startweights" };
            float[] times = { 5, 15, 27, 40, 130 };
            float[] seen = new float[5];
            int stage = -1;
            int snowBefore = 0;
            bool snowed = false;
            Run run = Run.Play("Start;A", g =>
            {
                if (Mode(g) != 2)
                {
                    return false;
                }
                float now = Run.Field<float>(g, "ACTUALLIVETIME");
                // Stage -1 advances on the first update of play. After that a stage advances only
                // when its flag turns on, and seen keeps the ACTUALLIVETIME at that moment.
                if (stage == -1 || (stage < 5 && Run.Field<bool>(g, flags[stage])))
                {
                    if (stage >= 0)
                    {
                        seen[stage] = now;
                    }
                    stage++;
                    if (stage < 5)
                    {
                        Assert.False(Run.Field<bool>(g, flags[stage]));
                        // livetime is set 100 below times[stage] * 1000, for example 4900 for the
                        // bats, so the flag should turn on within 0.1 of ACTUALLIVETIME, which the
                        // InRange check allows.
                        Run.Set(g, "livetime", times[stage] * 1000 - 100);
                    }
                    if (stage == 3)
                    {
                        // The snow position is recorded when the monkey stage begins, and each
                        // later update is compared with it.
                        snowBefore = Run.Field<int>(g, "NextSnow");
                    }
                    if (stage == 5)
                    {
                        // Once every flag is on, the spawn counters are set to fixed values and
                        // invincibility is turned off, so the run can end when an enemy kills the
                        // fly.
                        Run.Set(g, "spawncounter", 99);
                        Run.Set(g, "spawncounter2", 39);
                        Run.Set(g, "spawncounter3", 499);
                        Run.Set(g, "spawncounter4", 74);
                        Run.Set(g, "invinciblemode", false);
                    }
                }
                // The snow ring wraps every 100 updates, so it is watched on each one.
                snowed |= stage >= 3 && Run.Field<int>(g, "NextSnow") != snowBefore;
                return stage == 5 && Fly(g).dying;
            }, 900, g => Run.Set(g, "invinciblemode", true));
            Assert.Equal(5, stage);
            for (int i = 0; i < 5; i++)
            {
                Assert.InRange(seen[i], times[i], times[i] + 0.1f);
            }
            Assert.True(snowed);
            Assert.True(run.Get<Monkey>("m1").alive);
            List<ActorAnimated> enemies = run.Get<List<ActorAnimated>>("enemies");
            Assert.Contains(enemies, e => e is Bat);
            Assert.Contains(enemies, e => e is ToadEnemy);
            Assert.Contains(enemies, e => e is MosquitoEnemy);
            // The weight must be among the enemies with controlable false; FRAME.width as the
            // control selector leaves it under the game's control.
            Assert.Contains(enemies, e => e is WeightEnemy && !e.controlable);
        }

        [Fact]
        public void DeathShowsThePanelThenRetryOrQuit()
        {
            int stage = 0;
            int waited = 0;
            float shake = 0;
            int explosions = 0;
            bool retried = false;
            // The first A starts play. After the death, the A after 130 updates retries from the
            // death panel; after the second death, Down then A takes the panel's second choice
            // back to the menu.
            Run run = Run.Play("Start;A;wait 130;A;wait 130;" + Down + "A", g =>
            {
                ActorAnimated fly = Fly(g);
                // When play starts, livetime is set to 3000 and the bat is placed, so the fly dies
                // on its next update.
                if (stage == 0 && Mode(g) == 2)
                {
                    Run.Set(g, "livetime", 3000f);
                    Kill(g);
                    stage = 1;
                }
                else if (stage == 1 && fly.dying && !fly.alive)
                {
                    waited = Run.Field<int>(g, "DieMenuWaitTime");
                    shake = Run.Field<float>(g, "g_CameraShakeDuration");
                    explosions = Run.Field<Particle[]>(g, "explosion").Count(p => p.trulyalive);
                    stage = 2;
                }
                else if (stage == 2 && fly.alive)
                {
                    // A retry must reset livetime to under 100 and put the fly back at (300, 300).
                    // This is checked before Kill moves the fly there again.
                    retried = Mode(g) == 2 && Run.Field<float>(g, "livetime") < 100 && fly.pos == new Vector2(300, 300);
                    Kill(g);
                    stage = 3;
                }
                return stage == 3 && Mode(g) == 1;
            }, 500);
            Assert.True(run.Reached);
            // DieMenuWaitTime is expected to be 100 once the fly is dead.
            Assert.Equal(100, waited);
            Assert.True(shake > 0);
            Assert.True(explosions > 0);
            Assert.True(retried);
            Assert.Contains("vibration 1.00 1.00", run.Output);
        }

        [Fact]
        public void PauseResumesAndQuitsToTheMenu()
        {
            List<int> modes = new List<int>();
            // The first Start after play pauses (mode 5). B resumes, and so does a second Start.
            // The last pause is left with Down then A, which goes to the menu.
            Run run = Run.Play("Start;A;wait 5;Start;wait 3;B;wait 3;Start;wait 3;Start;wait 3;Start;wait 3;" + Down + "A", g =>
            {
                int mode = Mode(g);
                // Mode 0 is skipped, and a mode is recorded only when it changes, so the list
                // holds the order of transitions, not how long each lasted.
                if (mode != 0 && (modes.Count == 0 || modes[modes.Count - 1] != mode))
                {
                    modes.Add(mode);
                }
                return modes.Count > 2 && mode == 1;
            }, 120);
            Assert.True(run.Reached);
            Assert.Equal(new[] { 1, 2, 5, 2, 5, 2, 5, 1 }, modes);
            // Leaving for the menu from the pause must reset livetime to 0.
            Assert.Equal(0f, run.Get<float>("livetime"));
        }

        [Fact]
        public void StoreGridWrapsAndShowsPricesAndDescriptions()
        {
            List<Vector2> cells = new List<Vector2> { new Vector2(1, 1) };
            string crown = null;
            // Row 1 has two cells, so a second Right wraps to (1, 1). In row 3, Left from column 1
            // wraps to column 6. In column 3, Down goes to row 4 and then back to row 3.
            Run run = Run.Play(ToStore + Right + Right + Down + Down + Left + Right + Right + Right + Down + Down + "B", g =>
            {
                Vector2 cell = Run.Field<Vector2>(g, "menuitemvec");
                if (Mode(g) == 4 && cells[cells.Count - 1] != cell)
                {
                    cells.Add(cell);
                    if (cell == new Vector2(6, 3))
                    {
                        // The description is taken at the moment the cursor reaches (6, 3).
                        crown = Run.Field<string>(g, "Description");
                    }
                }
                return cells.Count > 1 && Mode(g) == 1;
            }, 120, g => Run.Set(g, "score", 100));
            Assert.True(run.Reached);
            Vector2[] expected =
            {
                new Vector2(1, 1), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(1, 3),
                new Vector2(6, 3), new Vector2(1, 3), new Vector2(2, 3), new Vector2(3, 3), new Vector2(3, 4),
                new Vector2(3, 3),
            };
            Assert.Equal(expected, cells);
            Assert.Equal("A king's crown.", crown);
            Assert.True(Store(run.Game, 3).buyable);
            Assert.True(Store(run.Game, 4).buyable);
            Assert.False(Store(run.Game, 5).buyable);
        }

        [Fact]
        public void BombsAndShieldsAreBoughtAndUsed()
        {
            int stage = 0;
            int shields = 0, bombs = 0, score = 0;
            ActorAnimated far = null, near = null;
            bool farKilled = false, shieldFollows = false;
            // A buys at (1, 1), Right then A buys at (2, 1), and then play starts. In play, RB
            // uses the bomb and LB the shield, with the waits giving each one time to act.
            Run run = Run.Play(ToStore + "A;wait 3;" + Right + "A;wait 3;" + StoreToPlay + "wait 5;RB;wait 70;LB;wait 30", g =>
            {
                if (stage == 0 && Mode(g) == 2)
                {
                    shields = Run.Field<List<Shield>>(g, "shields").Count;
                    bombs = Run.Field<List<Bomb>>(g, "bombs").Count;
                    score = Score(g);
                    // The far enemy is placed when play starts, before RB, so the bomb has
                    // something to hit.
                    far = Enemy(g, 400, 300);
                    stage = 1;
                }
                else if (stage == 1 && Run.Field<List<Bomb>>(g, "bombs").Count == 0)
                {
                    farKilled = !far.alive;
                    near = Enemy(g, 100, 50);
                    stage = 2;
                }
                else if (stage == 2 && near.dying)
                {
                    Shield s = Run.Field<List<Shield>>(g, "shields")[0];
                    // The shield must be alive and centred on the fly's middle on the update when
                    // the near enemy starts dying.
                    shieldFollows = s.alive && s.POS == Fly(g).middle;
                    return true;
                }
                return false;
            }, 300, g => Run.Set(g, "score", 1000));
            Assert.True(run.Reached);
            Assert.Equal(1, shields);
            Assert.Equal(1, bombs);
            // The two purchases together cost 125 + 100 = 225 of the 1000 points.
            Assert.Equal(1000 - 125 - 100, score);
            Assert.True(farKilled);
            Assert.True(shieldFollows);
            // One pulse for each move on the menu, one for the blast.
            Assert.Equal(3, run.Output.Split('\n').Count(l => l == "vibration 1.00 1.00"));
        }

        [Fact]
        public void TrialPromptAsksToSignInThenToBuy()
        {
            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(console);
            List<string> prompts = new List<string>();
            bool charged = false;
            try
            {
                // Two Downs reach (1, 3) in the store. A tries to buy there, further A presses
                // move through the prompts, and X follows them.
                Run run = Run.Play(ToStore + Down + Down + "A;wait 3;A;wait 3;A;wait 3;X;wait 3", g =>
                {
                    bool show = Run.Field<bool>(g, "show");
                    string trial = Run.Field<string>(g, "trial");
                    // The first prompt is taken only if it mentions signing in, and the second
                    // only if it does not; prompts.Count decides which of the two is being looked
                    // for.
                    if (show && trial != null && prompts.Count < 2 && trial.Contains("sign into") == (prompts.Count == 0))
                    {
                        prompts.Add(trial);
                    }
                    if (!show && prompts.Count == 1)
                    {
                        // When the first prompt closes, player One is signed in to Live, so the
                        // next try should ask the player to buy the game instead.
                        Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer { IsSignedInToLive = true };
                    }
                    // Any change of score, a finished store button 3 or a hat texture counts as a
                    // trial player being charged.
                    charged |= Score(g) != 1000 || Store(g, 3).done || Run.Field<Texture2D>(g, "HatTexCur") != null;
                    return prompts.Count == 2 && !show;
                }, 120, g => Run.Set(g, "score", 1000));
                Assert.True(run.Reached);
            }
            finally
            {
                Console.SetOut(original);
                // The signed-in gamer is static, so it is cleared here so later tests start with
                // nobody signed in.
                Gamer.SignedInGamers[PlayerIndex.One] = null;
            }
            Assert.Contains("sign into", prompts[0]);
            Assert.Contains("buy the game", prompts[1]);
            Assert.DoesNotContain("sign into", prompts[1]);
            Assert.False(charged);
            Assert.Contains("Marketplace", console.ToString());
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void GunTiersAreBoughtAndShootEnemies()
        {
            Paid(() =>
            {
                int score = 0, guntype = 0;
                ActorAnimated target = null;
                // Down reaches (1, 2), and three A presses buy the gun tiers one after another. In
                // play, the right stick is held to the right for 60 updates.
                Run run = Run.Play(ToStore + Down + "A;wait 3;A;wait 3;A;wait 3;" + StoreToPlay + "right 1 0;wait 60", g =>
                {
                    if (target == null && Mode(g) == 2)
                    {
                        score = Score(g);
                        guntype = Run.Field<int>(g, "guntype");
                        target = Enemy(g, 400, 0);
                        // The target is 400 pixels tall at x = 400, so shots fired from the fly's
                        // height can reach it.
                        target.actorrect.Height = 400;
                    }
                    return target != null && target.dying;
                }, 300, g => Run.Set(g, "score", 5000));
                Assert.True(run.Reached);
                Assert.Equal(3, guntype);
                // The three tiers cost 350 + 900 + 2000 = 3250, which leaves 1750 of the 5000
                // points.
                Assert.Equal(5000 - 350 - 900 - 2000, score);
                Assert.Equal(10, run.Get<int>("bulletinterval"));
                Assert.Equal(18, run.Get<int>("bulletspeed"));
            });
        }

        [Fact]
        public void SpeedUpgradesMakeTheFlyFaster()
        {
            Paid(() =>
            {
                // Down, Right reaches (2, 2). Five A presses follow, but the score assert counts
                // only four charges, so the last press costs nothing. B then returns to the menu,
                // where the run ends.
                Run run = Run.Play(ToStore + Down + Right + "A;wait 3;A;wait 3;A;wait 3;A;wait 3;A;wait 3;B", g => Mode(g) == 1 && Score(g) < 5000, 200, g => Run.Set(g, "score", 5000));
                Assert.True(run.Reached);
                // The four upgrades cost 400 + 600 + 900 + 1300 = 3200, which leaves 1800 of the
                // 5000 points.
                Assert.Equal(5000 - 400 - 600 - 900 - 1300, Score(run.Game));
                Assert.Equal(9f, Fly(run.Game).speed);
                Assert.All(run.Get<speedblock[]>("blocks"), b => Assert.True(b.highlighted));
                Assert.True(Store(run.Game, 2).done);
            });
        }

        [Fact]
        public void HatsAndExtrasAreBoughtOnceAndWorn()
        {
            Paid(() =>
            {
                List<bool> worn = new List<bool>();
                // The same buy, A, A, X, A, is done for the item at (1, 3) and then, after Down,
                // for the item at (1, 4). After that play starts so the worn hat can be checked.
                Run run = Run.Play(ToStore + Down + Down + "A;wait 3;A;wait 3;X;wait 3;A;wait 3;" + Down + "A;wait 3;A;wait 3;X;wait 3;A;wait 3;" + StoreToPlay + "wait 5", g =>
                {
                    bool hat = Run.Field<Texture2D>(g, "PreviewHatTexcur") != null;
                    bool tatt = Run.Field<bool>(g, "tatt");
                    // The preview hat and tatt flags are appended as a pair whenever either of
                    // them changes in the store, so worn is a list of (hat, tatt) pairs.
                    if (Mode(g) == 4 && (worn.Count < 2 || worn[worn.Count - 2] != hat || worn[worn.Count - 1] != tatt))
                    {
                        worn.Add(hat);
                        worn.Add(tatt);
                    }
                    return Mode(g) == 2 && Run.Field<float>(g, "livetime") > 0;
                }, 200, g => Run.Set(g, "score", 1000));
                Assert.True(run.Reached);
                // The seven pairs are (F, F), (T, F), (F, F), (T, F), (T, T), (T, F), (T, T).
                Assert.Equal(new[] { false, false, true, false, false, false, true, false, true, true, true, false, true, true }, worn);
                // Only 70 + 100 = 170 points are charged, although each item was picked more than
                // once.
                Assert.Equal(1000 - 70 - 100, Score(run.Game));
                ActorAnimated fly = Fly(run.Game);
                Rectangle hatrect = run.Get<Rectangle>("Hatrect");
                // In play, the hat rectangle sits 40 pixels above the fly's Y position.
                Assert.Equal((int)fly.pos.Y - 40, hatrect.Y);
                Assert.Same(run.Get<Texture2D>("SCowboyHat"), run.Get<Texture2D>("HatTexCur"));
            });
        }

        [Fact]
        public void PadVibratesOnMenuMovesAndDeath()
        {
            bool died = false;
            Run run = Run.Play("Start;" + Down + "wait 15;" + Up + "A", g =>
            {
                // Kill is placed once, after 300 of livetime, so there are no more menu moves
                // after the death.
                if (Mode(g) == 2 && !died && Run.Field<float>(g, "livetime") > 300)
                {
                    Kill(g);
                    died = true;
                }
                return died && Run.Field<int>(g, "DieMenuWaitTime") > 30;
            }, 200);
            Assert.True(run.Reached);
            string[] pulse = { "vibration 1.00 1.00", "vibration 0.00 0.00" };
            // The output must contain exactly three on-then-off pulses, one for each of the two
            // menu moves and one for the death, and nothing else.
            Assert.Equal(pulse.Concat(pulse).Concat(pulse), run.Output.Split('\n', StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
