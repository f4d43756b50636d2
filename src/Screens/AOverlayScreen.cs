namespace Cybebex.Screens
{
    /// <summary>A screen shown over the current one (the city selector).</summary>
    public abstract class AOverlayScreen : ACybebexScreen
    {
        /// <summary>
        /// Adds no behaviour to ACybebexScreen. Subclasses differ from it only by this base type.
        /// </summary>
        protected AOverlayScreen() : base()
        {
        }
    }
}
