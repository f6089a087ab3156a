namespace KBiRalrevelBD.Tests
{
  using System;
  using System.Net;
  using System.Net.Sockets;
  using System.Runtime.InteropServices;
  using System.ServiceModel;
  using KBiRalrevelServer;
  using Xunit;

  // Drives KBiRalrevel as the COM client does, against the stand-in server hosted in-process
  public class KBiRalrevelTests : IDisposable
  {
    private const string Service = "KBiRalrevelWCF";
    private readonly string address;
    private readonly KBiRalrevel client = new KBiRalrevel();
    private ServiceHost host;

    public KBiRalrevelTests()
    {
      // Binding to port 0 makes the system pick a free port. The listener is stopped before the
      // host opens so that the host can take that port.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      address = "localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      host = KBiRalrevelWCF.Open(address, Service);
      client.Set_Appserver(address, Service);
    }

    public void Dispose()
    {
      // Abort tears the host down without waiting for open sessions to close.
      host.Abort();
    }

    private int Login(string user, out object dataOut, out string error)
    {
      return client.ProgramLogin(new object[] { user }, out dataOut, out error);
    }

    private void Login()
    {
      object dataOut;
      string error;
      Assert.Equal(0, Login("ana", out dataOut, out error));
    }

    private void RestartServer()
    {
      // The new host starts with no sessions, so the client's logged-in session is gone, while the
      // static store keeps every packet written before the restart.
      host.Close();
      host = KBiRalrevelWCF.Open(address, Service);
    }

    [Fact]
    public void LoginReturnsTheUser()
    {
      object dataOut;
      string error;
      Assert.Equal(0, Login("ana", out dataOut, out error));
      Assert.Equal(new object[] { "ana" }, (object[])dataOut);
      Assert.Equal("", error);
    }

    [Fact]
    public void LoginRefusedOrServerGone()
    {
      object dataOut;
      string error;
      // An empty user is refused by the server with code 1 and its own message.
      Assert.Equal(1, Login("", out dataOut, out error));
      Assert.Equal("No user was given to log in", error);
      host.Close();
      // With the host closed, the client still returns 0 and reports the failure through the error
      // text, with dataOut set to 0 rather than an array.
      Assert.Equal(0, Login("ana", out dataOut, out error));
      Assert.Equal(0, dataOut);
      Assert.NotEmpty(error);
    }

    [Fact]
    public void ProviderWritesAndReadsPackets()
    {
      Login();
      string provider = "Empleados" + address;
      byte[] packet = { 1, 2, 3 };
      object ownerData = null, parameters = DBNull.Value;
      int errorCount, recsOut;
      // The server returns null for ApplyUpdates, and the client is expected to hand it back as
      // DBNull.Value.
      Assert.Equal(DBNull.Value, client.AS_ApplyUpdates(provider, packet, 0, out errorCount, ref ownerData));
      Assert.Equal(0, errorCount);
      Assert.Equal(packet, client.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parameters, ref ownerData));
      Assert.Equal(1, recsOut);
      // The DBNull.Value passed by ref comes back as an empty string.
      Assert.Equal("", parameters);
      Assert.Contains(provider, ((string)client.AS_GetProviderNames()).Split(','));
      object executeParams = new byte[] { 4, 5 };
      client.AS_Execute(provider, "SELECT 1", ref executeParams, ref ownerData);
      Assert.Equal(executeParams, client.AS_GetParams(provider, ref ownerData));
      Assert.Equal(packet, client.AS_RowRequest(provider, packet, 0, ref ownerData));
      // The server joins the array it receives with commas, so an empty result means DBNull.Value
      // was sent as an array whose elements join to "".
      Assert.Equal("", client.AS_DataRequest(provider, DBNull.Value));
    }

    [Fact]
    public void LostSessionLogsInAgain()
    {
      Login();
      string provider = "Perdida" + address;
      byte[] packet = { 7 };
      object ownerData = null, parameters = DBNull.Value, dataOut;
      int errorCount, recsOut;
      string error;
      client.AS_ApplyUpdates(provider, packet, 0, out errorCount, ref ownerData);
      RestartServer();
      // Each call here follows a restart, so it only succeeds if the client logs in again on a new
      // session. The packet comes from the static store written before the first restart.
      Assert.Equal(packet, client.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parameters, ref ownerData));
      RestartServer();
      Assert.Equal(DBNull.Value, client.AS_ApplyUpdates(provider, packet, 0, out errorCount, ref ownerData));
      RestartServer();
      Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
    }

    [Fact]
    public void ServerFaultReachesCallerAsComException()
    {
      // No login was made, so the server faults on this call; the fault's text has to reach the
      // COMException message.
      COMException ex = Assert.Throws<COMException>(() => client.AS_GetProviderNames());
      Assert.Contains("has not logged in", ex.Message);
    }

    [Fact]
    public void GenericEchoesItsData()
    {
      Login();
      object dataOut;
      // The server echoes its input and returns its length, so 1 and {""} show DBNull.Value was
      // sent as a one-element array holding "".
      Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
      Assert.Equal(new object[] { "" }, (object[])dataOut);
    }

    [Fact]
    public void ServerDateAndOutputs()
    {
      Login();
      // A one-minute window on each side allows for the call's delay and small clock differences.
      Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
      client.ActualizarSalidas("NOMINA");
    }

    [Fact]
    public void ProgramPathsAndRmt()
    {
      Login();
      object dataOut;
      client.BuscarPathProgramaArreglo(new object[] { "nomina", "rrhh" }, "", "U", "ana", out dataOut);
      Assert.Equal(new object[] { "nomina.exe", "rrhh.exe" }, (object[])dataOut);
      Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
    }

    [Fact]
    public void CompanyReachesSql()
    {
      Login();
      object dataOut;
      string error;
      // Company and statement come back together only if both calls reach the same per-session
      // server instance.
      client.AsignaEmpresa(new object[] { "EMP01" });
      Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
      Assert.Equal(new object[] { "SELECT 1", "EMP01" }, (object[])dataOut);
    }

    [Fact]
    public void DisposeClosesTheChannel()
    {
      Login();
      client.Dispose();
      // Calls after Dispose are expected to fail with a COMException rather than reconnect.
      Assert.Throws<COMException>(() => client.BuscarFechaServidor());
    }
  }
}
