namespace ObdaTra
{
    /// <summary>Keeps the last store configuration received, for use when the server cannot be reached.</summary>
    internal interface IConfigSaver
    {
        void SaveDefaultConfigToFile(Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration config);
        Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration GetDefaultConfiguration();
    }
}
