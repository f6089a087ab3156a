// Does the part of the Delphi DataSnap client that creates KBiRalrevel.
// Usage: KBiRalrevelExample host:port service user
namespace KBiRalrevelExample
{
  using System;
  using System.Text;
  using KBiRalrevelBD;

  public static class Program
  {
    public static void Main(string[] args)
    {
      KBiRalrevel appServer = new KBiRalrevel();
      // The host:port and service name must be set before any other call; args[2], the user, is
      // read only at the login.
      appServer.Set_Appserver(args[0], args[1]);
      object dataOut;
      string error;
      Console.WriteLine("ProgramLogin: " + appServer.ProgramLogin(new object[] { args[2] }, out dataOut, out error) + " " + error);
      Console.WriteLine("BuscarFechaServidor: " + appServer.BuscarFechaServidor());
      int errorCount, recsOut;
      object ownerData = null, parameters = DBNull.Value;
      appServer.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("1;Ana;Bogota"), 0, out errorCount, ref ownerData);
      // A Count of -1 asks for all records. The packet written above is read back and cast to
      // byte[] below, so any other answer type throws there.
      object packet = appServer.AS_GetRecords("Empleados", -1, out recsOut, 0, null, ref parameters, ref ownerData);
      Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])packet));
      Console.WriteLine("AS_GetProviderNames: " + appServer.AS_GetProviderNames());
      int code = appServer.EjecutarSQL(new object[] { "UPDATE empleados SET ciudad = 'Cali'" }, out dataOut, out error);
      Console.WriteLine("EjecutarSQL: " + code + " " + ((object[])dataOut)[0] + error);
      // After Dispose the client's calls throw, so this goes last.
      appServer.Dispose();
    }
  }
}
