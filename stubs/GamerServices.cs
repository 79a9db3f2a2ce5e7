// Stand-in for Xbox LIVE sign-in and Marketplace (the XNA GamerServices namespace), which
// MonoGame does not have. It holds only what the game calls. The game is unpaid: IsTrialMode
// answers true and nobody is signed in; only a test's own call may change either.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component a game adds before it uses Guide or Gamer; here it does nothing more.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// True: the game is unpaid. Only a test sets it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// The stand-in shows no overlay.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Sells nothing: says that the Marketplace was asked for, and the game stays in trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace asked for by player " + player + "; the stand-in sells nothing.");
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; internal set; }
    }

    /// <summary>
    /// The gamer signed in on each pad, or null where nobody is.
    /// </summary>
    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }
}
