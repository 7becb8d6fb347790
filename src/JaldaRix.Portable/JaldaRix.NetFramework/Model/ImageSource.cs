namespace JaldaRix.NetFramework.Model
{
    // An image named by its file or resource.
    public class ImageSource
    {
        public ImageSource(string source)
        {
            Source = source;
        }

        /// <summary>
        /// The source is set once in the constructor and is read-only afterwards.
        /// </summary>
        public string Source { get; }
    }
}
