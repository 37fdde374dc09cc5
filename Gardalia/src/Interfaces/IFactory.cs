namespace Gardalia.Interfaces
{
    /// <summary>
    /// The Factory interface specification allows event requests.
    /// The server can request web pages, logoff the user, announce an event etc.
    /// Methods on this class will set up contexts for those requests and then call
    /// out the the public interfaces on the main public object system.
    /// </summary>
    public interface IFactory
    {
        /// <summary>
        /// Each handler is built for a given user session.
        /// </summary>
        IMetaDataHandler GetMetadataHandler(IUserSession session);
        IDownloadHandler GetDownloadHandler(IUserSession session);
        ISynchronisationHandler GetSynchronisationHandler(IUserSession session);
        UIHandlerBase GetUIHandler(IUserSession session);
        /// <summary>
        /// Takes a configuration, not a session, despite the parameter name.
        /// </summary>
        ILogger GetLogger(IConfiguration session);
        IConfiguration GetConfiguration();
        /// <summary>
        /// Overload that loads the configuration for a named user. The parameterless form takes no
        /// username.
        /// </summary>
        IConfiguration GetConfiguration(string username);

        // Added for 1.3

        IConfiguration GetCascadingConfiguration(string username, IConfiguration parent);

    }
}
