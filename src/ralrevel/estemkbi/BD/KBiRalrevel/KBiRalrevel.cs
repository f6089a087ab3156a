/*
 * Wraps a WCF service channel in a COM-visible object, so COM clients can call the service through
 * variants while each call is forwarded with its arguments converted to object arrays.
 * Set_Appserver must run first to build the channel, and ProgramLogin next: its input is kept so
 * that InicializaServer can rebuild the channel and log in again. After a communication or timeout
 * failure, some methods run InicializaServer and repeat the call once. Fault and other exceptions,
 * and transport failures in the remaining methods, are rethrown as COMException. Dispose closes
 * the channel, or aborts it if faulted.
 */
namespace KBiRalrevelBD
{
  using System;
  using System.Runtime.InteropServices;
  using Midas;
  using System.ServiceModel;
  using KBiRalrevelBD.ServiceReference;

  /// <summary>
  /// COM clients bind to this interface through its fixed Guid, so changing the Guid or the member
  /// signatures breaks clients that were built against it.
  /// </summary>
  [Guid("902D353F-0B64-40D4-A13D-7909A64179B3")]
  [ComVisible(true)]
  public interface IKBiRalrevel
  {
    void Set_Appserver(String valueA, String valueB);
    int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
    int Generic(object pDataIN, out object pDataOUT);
    System.DateTime BuscarFechaServidor();
    void ActualizarSalidas(string pStCodProg);
    void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
    int GenerarRMT(object pDataIN);
    void AsignaEmpresa(object pDataIN);
    int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

  }

  /// <summary>
  /// COM clients create this class through the ProgId or the Guid; AutoDual also exposes its public
  /// members directly on the class interface.
  /// </summary>
  [Guid("545E2373-D076-4FD8-8D81-709F8DE9CA52")]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  [ComVisible(true)]
  [ProgId("KBiRalrevelBD.KBiRalrevel")]
  public class KBiRalrevel : IKBiRalrevel, IDisposable, IAppServer
  {
    /// <summary>
    /// Channel built by Set_Appserver and used by every forwarding method; it stays null until
    /// Set_Appserver runs, so any earlier call fails with a NullReferenceException that the general
    /// catch turns into a COMException.
    /// </summary>
    private IKBiRalrevelWCF com = null;

    /// <summary>
    /// Login payload saved by ProgramLogin and replayed by InicializaServer when the channel is
    /// rebuilt.
    /// </summary>
    private object g_data_in = null;

    /// <summary>
    /// These two receive the outputs of the replayed login; only g_Txterror is read, as the message
    /// of the COMException when the replayed login returns 1.
    /// </summary>
    private object g_data_out = null;
    private string g_Txterror = String.Empty;

    // Variables que contienen los datos del appserver
    String g_valueA;
    String g_valueB;
    /// <summary>
    /// Inactivity message appended to the exception type name when a transport failure is reported
    /// instead of retried.
    /// </summary>
    String Message =
      "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

    public KBiRalrevel()
    {
    }

    /// <summary>
    /// Rebuilds the channel from the saved endpoint values and replays the saved login. A result of
    /// 1 throws; ProgramLogin returns 0 on its own transport failures, so the caller then retries
    /// on the new channel anyway.
    /// </summary>
    private void InicializaServer()
    {
      this.Set_Appserver(g_valueA, g_valueB);
      if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
      {
        throw (new COMException(g_Txterror));
      }
    }

    public void Set_Appserver(String valueA, String valueB)
    {
      g_valueA = valueA;
      g_valueB = valueB;
      // Each call replaces com with a fresh channel, which is how InicializaServer recovers from a
      // broken one.
      com = new KactusDiscovery.ServiceWrapper<IKBiRalrevelWCF>(valueA, valueB).Channel;
    }

    #region "Métodos Heredados"
    public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors,
      out int ErrorCount, ref object OwnerData)
    {
      object lresult;
      try
      {
        lresult = com.AS_ApplyUpdates(
          ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
        // A null result from the service is returned to COM as DBNull.Value.
        if (lresult == null)
        {
          return DBNull.Value;
        }
        return (lresult);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        // FaultException derives from CommunicationException, so it must stay caught first, or
        // service faults would trigger a reconnect and retry.
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        // The retry runs inside the catch clause, so if it fails again its exception reaches the
        // caller unwrapped, not as a COMException.
        InicializaServer();
        lresult = com.AS_ApplyUpdates(
          ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
        if (lresult == null)
        {
          return DBNull.Value;
        }
        return (lresult);
      }
      catch (System.TimeoutException)
      {
        InicializaServer();
        lresult = com.AS_ApplyUpdates(ProviderName, Delta,
          MaxErrors, out ErrorCount, ref OwnerData);
        if (lresult == null)
        {
          return DBNull.Value;
        }
        return (lresult);
      }
      catch (Exception ex)
      {
        // The full type name is joined to the message with no separator.
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }

    }
    public object AS_GetRecords(string ProviderName, int Count, out int RecsOut,
      int Options, string CommandText, ref object Params, ref object OwnerData)
    {
      object lresult;
      // Normalizes arguments for the service: a null CommandText becomes "", and a DBNull Params
      // becomes "" and is then wrapped, so the service receives [""].
      if (CommandText == null) { CommandText = ""; }
      if (Params == DBNull.Value) { Params = ""; }
      object[] lObject = null;
      // An object array is passed as is; any other value is wrapped in a one-element array, e.g.
      // Params = 5 is sent as [5].
      if (Params is Object[] & Params != DBNull.Value)
      {
        lObject = (Object[])Params;
      }
      else
      {
        lObject = new Object[1];
        lObject[0] = Params;
      }
      try
      {
        lresult = com.AS_GetRecords(ProviderName, Count, out RecsOut,
          Options, CommandText, ref lObject, ref OwnerData);
        // On success the caller's Params is always set to "", whatever the service put back into
        // lObject.
        Params = "";
        return (lresult);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        InicializaServer();
        lresult = com.AS_GetRecords(ProviderName, Count, out RecsOut,
          Options, CommandText, ref lObject, ref OwnerData);
        Params = "";
        return (lresult);
      }
      catch (System.TimeoutException)
      {
        InicializaServer();
        lresult = com.AS_GetRecords(ProviderName, Count, out RecsOut,
          Options, CommandText, ref lObject, ref OwnerData);
        Params = "";
        return (lresult);
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }
    public object AS_DataRequest(
      String ProviderName,
      object Data)
    {
      object[] lObject = null;
      // Data must be DBNull or an object array; the cast runs before the try, so any other value
      // raises InvalidCastException to the caller, not a COMException. DBNull is sent as [""].
      if (Data != DBNull.Value)
      {
        lObject = (Object[])Data;
      }
      else
      {
        lObject = new Object[1];
        lObject[0] = "";
      }
      try
      {
        return com.AS_DataRequest(ProviderName, lObject);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        InicializaServer();
        return com.AS_DataRequest(ProviderName, lObject);
      }
      catch (System.TimeoutException ex)
      {
        // Unlike AS_ApplyUpdates and AS_GetRecords, a timeout is not retried here and is reported
        // with the inactivity message.
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }

    public object AS_GetProviderNames()
    {
      try
      {
        return com.AS_GetProviderNames();
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        // Same scheme as AS_DataRequest: reconnect and retry once on communication failure, report
        // timeouts with the inactivity message.
        InicializaServer();
        return com.AS_GetProviderNames();
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }
    public object AS_GetParams(string ProviderName, ref object OwnerData)
    {
      try
      {
        return com.AS_GetParams(ProviderName, ref OwnerData);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        InicializaServer();
        // Retry after reconnect passes the same OwnerData reference again.
        return com.AS_GetParams(ProviderName, ref OwnerData);
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }

    public object AS_RowRequest(
      string ProviderName,
      object Row,
      int RequestType,
      ref object OwnerData)
    {
      try
      {
        return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        InicializaServer();
        // Reconnect and retry once on communication failure; timeouts are reported, not retried.
        return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }

    public void AS_Execute(
      string ProviderName,
      string CommandText,
      ref object Params,
      ref object OwnerData)
    {
      try
      {
        // No retry on any failure here; a communication failure is reported with its own message,
        // a timeout with the inactivity message.
        com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }
    #endregion

    #region "Métodos propios del desarrollador"
    public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
    {
      try
      {
        // Almacenar datos para reinicializar la conexión....
        g_data_in = p_data_in;
        // g_data_in is stored before this cast, so a non-array input is still saved and makes
        // every later InicializaServer fail through the general catch.
        Object[] lObject = (Object[])p_data_in;
        Object[] lObject1;
        int resultado = com.ProgramLogin(lObject, out lObject1, out p_txtError);
        p_data_out = lObject1;
        return (resultado);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        // Transport failures return 0 with the message in p_txtError and a boxed 0 as output
        // instead of throwing, so InicializaServer does not throw on them.
        p_data_out = 0;
        p_txtError = ex.Message;
        return (0);
      }
      catch (System.TimeoutException ex)
      {
        p_data_out = 0;
        p_txtError = ex.Message;
        return (0);
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.Message));
      }

    }
    public int Generic(object pDataIN, out object pDataOUT)
    {
      Object[] lObject;
      // A DBNull input is sent as [""]; any other value must be an object array, and the cast,
      // outside the try, raises InvalidCastException directly.
      if (pDataIN is System.DBNull)
      {
        lObject = new Object[1];
        lObject[0] = "";
      }
      else
      {
        lObject = (Object[])pDataIN;
      }
      try
      {
        Object[] lObject1;
        int resultado = com.Generic(lObject, out lObject1);
        pDataOUT = lObject1;
        return (resultado);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        // Generic does not reconnect; both transport failures carry the inactivity message.
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + ex.Message));
      }
    }
    public DateTime BuscarFechaServidor()
    {
      try
      {
        // From here on, messages join the type name and the text with two spaces.
        return com.BuscarFechaServidor();
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    public void ActualizarSalidas(string pStCodProg)
    {
      try
      {
        // No reconnect: failures become a COMException.
        com.ActualizarSalidas(pStCodProg);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
    {
      try
      {
        // The cast is inside the try, so a non-array argument comes back as a COMException naming
        // InvalidCastException.
        Object[] lObject = (Object[])pArrPrograma;
        Object[] lObject1;
        com.BuscarPathProgramaArreglo(lObject, pStParams, pStTipUsua, pStCodUsua, out lObject1);
        pDataOUT = lObject1;
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    public int GenerarRMT(object pDataIN)
    {
      try
      {
        // Same cast-inside-try rule as BuscarPathProgramaArreglo; the service's integer result is
        // returned unchanged.
        Object[] lObject = (Object[])pDataIN;
        return com.GenerarRMT(lObject);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    public void AsignaEmpresa(object pDataIN)
    {
      try
      {
        // Forwards the array without output; failures become COMException as above.
        Object[] lObject = (Object[])pDataIN;
        com.AsignaEmpresa(lObject);
      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (System.TimeoutException ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + Message));
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
    {
      try
      {
        // Only this method among those declared by IKBiRalrevel reconnects and retries, for both
        // communication failures and timeouts.
        Object[] lObject = (Object[])pDataIN;
          Object[] lObject1;
          int resultado = com.EjecutarSQL(lObject, out lObject1, out pStError);
          pDataOUT = lObject1;
          return (resultado);

      }
      catch (System.ServiceModel.FaultException ex)
      {
        throw (new COMException(ex.Message));
      }
      catch (System.ServiceModel.CommunicationException)
      {
        InicializaServer();
        // The input is cast again because the try block's locals are out of scope in the catch
        // clause.
        Object[] lObject = (Object[])pDataIN;
        Object[] lObject1;
        int resultado = com.EjecutarSQL(lObject, out lObject1, out pStError);
        pDataOUT = lObject1;
        return (resultado);
      }
      catch (System.TimeoutException)
      {
        InicializaServer();
        Object[] lObject = (Object[])pDataIN;
        Object[] lObject1;
        int resultado = com.EjecutarSQL(lObject, out lObject1, out pStError);
        pDataOUT = lObject1;
        return (resultado);
      }
      catch (Exception ex)
      {
        throw (new COMException(ex.GetType().FullName + "  " + ex.Message));
      }
    }
    #endregion

    private void OnChannelFaulted(object sender, EventArgs e)
    {
    }

    public void Dispose()
    {

      // The channel is cast to IClientChannel to reach its state.
      if (com != null)
      {
        IClientChannel transientClientChannel = (IClientChannel)com;
        // A faulted channel is aborted, because WCF throws when Close is called on a faulted
        // channel; otherwise Close ends it gracefully.
        if (transientClientChannel.State == CommunicationState.Faulted)
        {
          transientClientChannel.Abort();
        }
        else
        {
          transientClientChannel.Close();
        }
      }
    }
  }
}
