namespace Facebook 
{
    /// <summary>
    /// Android-side loader for Facebook SDK
    /// </summary>
    public class AndroidFacebookLoader : FB.CompiledFacebookLoader
    {
        /// <summary>
        /// On Android the implementation comes from a component created through FBComponentFactory.
        /// </summary>
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<AndroidFacebook>();
            }
        }
    }
}
