// Plain stand-in for the Kactus application server, which can't be had here: it serves the
// IKBiRalrevelWCF contract over net.tcp and answers from each call's arguments and its session's
// state, keeping providers' data packets in memory instead of a database.
namespace KBiRalrevelServer
{
  using System;
  using System.Collections.Concurrent;
  using System.Linq;
  using System.ServiceModel;
  using System.Threading;
  using KBiRalrevelBD.ServiceReference;

  // Mono passes a FaultException's message on to the client only with exception details
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
  public class KBiRalrevelWCF : IKBiRalrevelWCF
  {
    // Shared by all sessions, so the data outlives a lost session
    private static readonly ConcurrentDictionary<string, object> Records =
      new ConcurrentDictionary<string, object>();
    private static readonly ConcurrentDictionary<string, object> Parameters =
      new ConcurrentDictionary<string, object>();

    private string user;
    private object company;

    // Usage: KBiRalrevelServer host:port service
    public static void Main(string[] args)
    {
      Open(args[0], args[1]);
      Console.WriteLine("Listening at net.tcp://" + args[0] + "/" + args[1]);
      Thread.Sleep(Timeout.Infinite);
    }

    public static ServiceHost Open(string address, string service)
    {
      ServiceHost host = new ServiceHost(typeof(KBiRalrevelWCF));
      host.AddServiceEndpoint(typeof(IKBiRalrevelWCF), new NetTcpBinding(SecurityMode.Transport),
        "net.tcp://" + address + "/" + service);
      host.Open();
      return host;
    }

    private void Call(string operation)
    {
      Console.WriteLine(operation + " " + user);
      if (user == null)
      {
        throw new FaultException(operation + ": the session has not logged in");
      }
    }

    public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
    {
      string login = pDataIN == null || pDataIN.Length == 0 ? null : Convert.ToString(pDataIN[0]);
      Console.WriteLine("ProgramLogin " + login);
      pDataOUT = null;
      if (string.IsNullOrEmpty(login))
      {
        pStError = "No user was given to log in";
        return 1;
      }
      user = login;
      pDataOUT = new object[] { user };
      pStError = "";
      return 0;
    }

    public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors,
      out int ErrorCount, ref object OwnerData)
    {
      Call("AS_ApplyUpdates");
      Records[ProviderName] = Delta;
      ErrorCount = 0;
      return null;
    }

    public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options,
      string CommandText, ref object[] Params, ref object OwnerData)
    {
      Call("AS_GetRecords");
      object packet;
      RecsOut = Records.TryGetValue(ProviderName, out packet) ? 1 : 0;
      return packet;
    }

    public object AS_DataRequest(string ProviderName, object[] Data)
    {
      Call("AS_DataRequest");
      return string.Join(",", Data);
    }

    public object AS_GetProviderNames()
    {
      Call("AS_GetProviderNames");
      return string.Join(",", Records.Keys);
    }

    public object AS_GetParams(string ProviderName, ref object OwnerData)
    {
      Call("AS_GetParams");
      object parameters;
      Parameters.TryGetValue(ProviderName, out parameters);
      return parameters;
    }

    public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
    {
      Call("AS_RowRequest");
      return Row;
    }

    public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
    {
      Call("AS_Execute");
      Parameters[ProviderName] = Params;
    }

    public int Generic(object[] pDataIN, out object[] pDataOUT)
    {
      Call("Generic");
      pDataOUT = pDataIN;
      return pDataIN.Length;
    }

    public DateTime BuscarFechaServidor()
    {
      Call("BuscarFechaServidor");
      return DateTime.Now;
    }

    public void ActualizarSalidas(string pStCodProg)
    {
      Call("ActualizarSalidas");
    }

    public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua,
      string pStCodUsua, out object[] pDataOUT)
    {
      Call("BuscarPathProgramaArreglo");
      pDataOUT = pArrPrograma.Select(programa => (object)(programa + ".exe")).ToArray();
    }

    public int GenerarRMT(object[] pDataIN)
    {
      Call("GenerarRMT");
      return pDataIN.Length;
    }

    public void AsignaEmpresa(object[] pDataIN)
    {
      Call("AsignaEmpresa");
      company = pDataIN[0];
    }

    public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
    {
      Call("EjecutarSQL");
      string statement = Convert.ToString(pDataIN[0]);
      pDataOUT = null;
      if (statement == "")
      {
        pStError = "No statement was given";
        return 1;
      }
      pDataOUT = new object[] { statement, company };
      pStError = "";
      return 0;
    }
  }
}
