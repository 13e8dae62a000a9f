namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerated type that specifies ad positioning on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Explicit values keep each position's number fixed if members are reordered.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
