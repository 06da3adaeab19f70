namespace FastReport.Olap.Cloud.StorageClient.GoogleDrive
{
    /// <summary>
    /// The OAuth client of an application registered with Google: a name, the client id and its secret.
    /// </summary>
    public class ClientInfo
    {
        /// <summary>Creates the client info.</summary>
        public ClientInfo(string name, string id, string secret)
        {
            Name = name;
            Id = id;
            Secret = secret;
        }

        /// <summary>The name of the application.</summary>
        public string Name { get; private set; }

        /// <summary>The client id.</summary>
        public string Id { get; private set; }

        /// <summary>The client secret.</summary>
        public string Secret { get; private set; }
    }
}
