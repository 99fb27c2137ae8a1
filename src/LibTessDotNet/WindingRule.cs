namespace LibTessDotNet
{
    /// <summary>
    /// Enumerate winding rules for properly handling self-intersecting and coincident contours.
    /// </summary>
    public enum WindingRule
    {
        /// <summary>
        /// Decides which areas count as inside.
        /// </summary>
        EvenOdd,
        NonZero,
        Positive,
        Negative,
        AbsGeqTwo
    }
}
