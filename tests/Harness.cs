using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StuntFly.Tests
{
    /// <summary>
    /// Runs the real Game1 as Program does, with the controller stand-in playing a script. until is
    /// asked after every update; the run ends when it answers true or after max updates.
    /// </summary>
    class Run
    {
        public Game1 Game;
        public bool Reached;
        public int Updates;
        public string Output;

        public static Run Play(string script, Func<Game1, bool> until, int max = 600, Action<Game1> setup = null)
        {
            Run run = new Run();
            StringWriter output = new StringWriter();
            try
            {
                using (Game1 game = new Game1())
                {
                    run.Game = game;
                    game.Components.Add(new VirtualController(game, new StringReader(script.Replace(';', '\n')), TextWriter.Synchronized(output)));
                    game.Components.Add(new Probe(game, run, until, max, setup));
                    game.Run();
                }
            }
            finally
            {
                // MonoGame leaves the closed game's GL context in a static list, to be deleted on the
                // next frame; the next game in this process would delete it after its display is gone.
                ((System.Collections.IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            }
            run.Output = output.ToString();
            return run;
        }

        public T Get<T>(string field)
        {
            return Field<T>(Game, field);
        }

        public static T Field<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        class Probe : GameComponent
        {
            readonly Run run;
            readonly Func<Game1, bool> until;
            readonly int max;
            readonly Action<Game1> setup;

            public Probe(Game1 game, Run run, Func<Game1, bool> until, int max, Action<Game1> setup)
                : base(game)
            {
                this.run = run;
                this.until = until;
                this.max = max;
                this.setup = setup;
            }

            public override void Initialize()
            {
                setup?.Invoke((Game1)Game);
                base.Initialize();
            }

            public override void Update(GameTime gameTime)
            {
                run.Updates++;
                if (until((Game1)Game))
                {
                    run.Reached = true;
                    Game.Exit();
                }
                else if (run.Updates >= max)
                {
                    Game.Exit();
                }
            }
        }
    }
}
