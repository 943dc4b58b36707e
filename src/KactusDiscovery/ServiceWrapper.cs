using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        private T g_channel;

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding vBinding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress vDireccion = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name);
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
