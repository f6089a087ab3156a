namespace KactusDiscovery
{
  using System.ServiceModel;

  // Abre el canal de sesión hacia el servicio valueB del servidor de aplicaciones valueA (host:puerto)
  public class ServiceWrapper<T>
  {
    public ServiceWrapper(string valueA, string valueB)
    {
      // The server uses the same transport-secured net.tcp binding; the two must match.
      Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport),
        new EndpointAddress("net.tcp://" + valueA + "/" + valueB)).CreateChannel();
    }

    public T Channel { get; private set; }
  }
}
