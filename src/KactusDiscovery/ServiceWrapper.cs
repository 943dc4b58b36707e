/*
 * Builds one WCF client channel for contract T over unsecured TCP and hands it out through
 * Channel.
 */
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            NetTcpBinding vBinding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress vDireccion = new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/" + typeof(T).Name);
            g_channel = new ChannelFactory<T>(vBinding, vDireccion).CreateChannel();
        }

        public T Channel
        {
            get
            {
                return g_channel;
            }
        }
    }
}
