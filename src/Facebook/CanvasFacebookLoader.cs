namespace Facebook 
{
    /// <summary>
    /// WebPlayer loader for Facebook SDK
    /// </summary>
    public class CanvasFacebookLoader : FB.RemoteFacebookLoader
    {
        /// <summary>
        /// Name of the class the remote loader resolves for the web player.
        /// </summary>
        protected override string className
        {
            get
            {
                return "CanvasFacebook";
            }
        }
    }
}
