using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace StuntFly.Tests
{
    public class JobTests
    {
        static int Mode(Game1 g) { return Run.Field<int>(g, "gamemode"); }

        [Fact]
        public void StartShowsTheSplashThenTheMenu()
        {
            int splashcounter = 0;
            bool music = false;
            Point size = Point.Zero;
            string title = null;
            Run run = Run.Play("", g =>
            {
                splashcounter = Math.Max(splashcounter, Run.Field<int>(g, "splashcounter"));
                size = new Point(g.GraphicsDevice.PresentationParameters.BackBufferWidth, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
                title = g.Window.Title;
                music |= MediaPlayer.State == MediaState.Playing && MediaPlayer.IsRepeating;
                return Mode(g) == 1;
            });
            Assert.True(run.Reached);
            Assert.Equal(100, splashcounter);
            Assert.True(run.Updates > 85 + 100 + 80, "updates " + run.Updates);
            Assert.True(music);
            Assert.False(run.Get<bool>("StartPressed"));
            Assert.Equal(new Point(1280, 720), size);
            Assert.False(string.IsNullOrEmpty(title));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            Run run = Run.Play("Start;left 0 -1;left 0 0;left 0 -1;left 0 0;A", g => false, 300);
            Assert.False(run.Reached);
            Assert.True(run.Updates < 100, "updates " + run.Updates);
        }
    }
}
