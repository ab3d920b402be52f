namespace Prisarex.Models.V2.Hardware.Network
{
    /// <summary>
    /// Convenience class to group NetworkAdapterInfo and NetworkAdapterConfigurationInfo
    /// into a single model.
    /// </summary>
    public class NetworkInfo : INetworkInfo
    {
        /// <summary>
        /// Both parts are created up front so consumers can read their properties without null
        /// checks. They stay non-null unless a caller replaces them with null.
        /// </summary>
        public NetworkInfo()
        {
            this.NetworkAdapterInfo = new NetworkAdapterInfo();
            this.NetworkAdapterConfigurationInfo = new NetworkAdapterConfigurationInfo();
        }

        public INetworkAdapterInfo NetworkAdapterInfo { get; set; }
        public INetworkAdapterConfigurationInfo NetworkAdapterConfigurationInfo { get; set; }

        /// <summary>
        /// AdapterId is not set here and stays null until it is assigned.
        /// </summary>
        public string AdapterId { get; set; }
    }
}
