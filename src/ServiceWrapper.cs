using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens a WCF client channel of contract T to the service serviceName under the application
    /// server's baseAddress. The binding is net.tcp, which carries the session that a
    /// SessionMode.Required contract needs.
    /// </summary>
    public class ServiceWrapper<T>
    {
        private readonly T channel;

        public ServiceWrapper(string baseAddress, string serviceName)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress(new Uri(new Uri(baseAddress), serviceName));
            channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }

        public T Channel
        {
            get { return channel; }
        }
    }
}
