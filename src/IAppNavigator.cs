namespace Cybebex
{
    /// <summary>A component that owns one level of the navigator's URL.</summary>
    public interface IAppNavigator
    {
        AppNavigator Navigator { get; set; }
        AppSessionData AppSessionData { get; set; }
        string Path { get; set; }
        /// <summary>
        /// URL depth this component owns; MainActivity's ScreenManager is given 2.
        /// </summary>
        int Level { get; set; }
    }
}
