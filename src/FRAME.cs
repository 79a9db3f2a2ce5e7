namespace StuntFly
{
    /// <summary>
    /// Frame sizes shared by the actors.
    /// </summary>
    static class FRAME
    {
        /// <summary>
        /// The weight's frame width; passed to Init as its control selector, it leaves the weight AI-driven.
        /// </summary>
        public const int width = 150;
    }
}
