namespace BrariVan.Business.Administration
{
    /// <summary>Names of the SelfService web component's configuration</summary>
    public static class SelfServiceConfiguration
    {
        public const string WebConfigurationLocatorKey = @"SelfService.Web";
        public const string WebServerSectionName = @"WebServer";
        public const string WebServerURLKey = @"URL";
    }
}
