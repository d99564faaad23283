namespace WPFElvoNix.Helpers
{
    /// <summary>
    /// FontAwesome glyphs of the dashboard's alert icons.
    /// </summary>
    public static class FontAwesomeConstants
    {
        public const string FA_CIRCLE = "\uf111";
        public const string FA_EXCLAMATION_TRIANGLE = "\uf071";
        public const string FA_EXCLAMATION_CIRCLE = "\uf06a";
    }
}
