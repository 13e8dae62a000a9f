namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerated type representing the gender for Google Mobile Ads targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female.
        /// </summary>
        Female = 2
    }
}
