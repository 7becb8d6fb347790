namespace FontAwesome
{
    // Glyphs of the Font Awesome solid font (App.xaml's FontAwesomeSolid).
    public static class FontAwesomeSolid
    {
        /// <summary>
        /// Renders as the glyph only where the FontAwesomeSolid font family is applied.
        /// </summary>
        public const string PlusCircle = "\uf055";
    }
}
