/*
 * Exposes a WCF service to COM clients. The class implements the Midas IAppServer members and the
 * IAppServerProxy members by forwarding each call to the channel held in com, converting object
 * arguments to object[] where the contract needs arrays. Set_Appserver must run first to build the
 * channel. ProgramLogin records the login payload, and InicializaServer later replays it with the
 * stored address to rebuild and re-authenticate the session. Most wrappers turn WCF faults and
 * other exceptions into COMException, a few retry once after a reconnect, and Dispose releases the
 * channel.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace KGnPbcajBD
{
    /// <summary>
    /// Registered for COM under a fixed GUID and ProgId. AutoDual generates a class interface, so
    /// COM clients can bind to this class's members directly as well as through the two implemented
    /// interfaces.
    /// </summary>
    [Guid("3A08EBE5-01C6-4147-837E-87FFBFE1A8EB")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("KGnPbcajBD.KGnPbcaj")]
    public class KGnPbcaj:IAppServerProxy, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Appended to the exception type name when a call fails by timeout, and in several
        /// wrappers also by communication failure, e.g. System.TimeoutException followed directly
        /// by this text.
        /// </summary>
        private string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Client channel to the service. It is null until Set_Appserver runs and is replaced on
        /// every reconnect, so callers must not keep their own reference to it.
        /// </summary>
        private KGnPbcajBD.ServiceReference.IKGnPbcajWCF com;

        /// <summary>
        /// Last payload passed to ProgramLogin. InicializaServer replays it, so a reconnect before
        /// any login sends a null payload.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the output and error text of the login done during a reconnect; the error text
        /// becomes the COMException message when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Address and service name from the last Set_Appserver call, reused by InicializaServer to
        /// rebuild the channel.
        /// </summary>
        private string g_baseAddress;
        private string g_serviceName;

        /// <summary>
        /// COM activation through the ProgId needs a public parameterless constructor. No channel
        /// exists until Set_Appserver is called.
        /// </summary>
        public KGnPbcaj()
		{

		}

        /// <summary>
        /// Rebuilds the channel from the stored address and service name, then logs in again with
        /// the stored payload. A login result of 1 raises COMException with the server's error
        /// text. Any other result, including the 0 that ProgramLogin returns on a communication
        /// failure or timeout, lets the caller continue on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(this.g_baseAddress, this.g_serviceName);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(this.g_Txterror);
            }
        }


        /// <summary>
        /// Stores both arguments for later reconnects, then aborts the previous channel and opens a
        /// new one through ServiceWrapper.
        /// </summary>
        public void Set_Appserver(string baseAddress, string serviceName)
        {
            g_baseAddress = baseAddress;
            g_serviceName = serviceName;

            // Abort is used instead of Close because this path also runs after a failure, when the
            // channel may be faulted and Close would throw.
            if (com != null)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }

            // Only the channel is kept; the wrapper object that created it is not stored.
            com = new KactusDiscovery.ServiceWrapper<KGnPbcajBD.ServiceReference.IKGnPbcajWCF>(baseAddress, serviceName).Channel;
        }

        /// <summary>
        /// Sends the delta to the provider. A communication failure causes one reconnect and
        /// resend, and a fault or any other error becomes COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object Resultado;
            try
            {

                Resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply is returned as DBNull.Value, which COM interop marshals as a null
                // variant rather than an empty one.
                if (Resultado == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Resultado;
                }

            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from CommunicationException, so this clause must stay
                // ahead of the next one. Otherwise server-side faults would trigger a reconnect
                // and resend.
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry runs inside the catch clause, so an exception from the reconnect or
                // the second call is not caught by the sibling clauses. It reaches the caller
                // unwrapped, except the COMException that InicializaServer throws itself.
                InicializaServer();
                Resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (Resultado == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return Resultado;
                }
            }
            catch (System.TimeoutException ex1)
            {
                // The server may already have applied the delta, so it is not sent again: the
                // channel is rebuilt for the next call and the timeout is reported.
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                // The message is the type name joined directly to the text, e.g.
                // System.InvalidCastException followed by its message with no separator.
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Normalises the arguments into the array form the contract needs, then fetches records. A
        /// communication failure or a timeout each cause one reconnect and resend.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // A DBNull parameter list becomes an empty string, which the else branch below then
            // wraps as the one-element array {""}.
            if (Params is System.DBNull)
            {
                Params = "";
            }

            object[] Parametros;

            // An object[] is sent as it is. Any other value, e.g. the integer 5, is wrapped as
            // {5}, because the contract accepts only object[].
            if (Params is Object[])
            {
                if (!(Params is System.DBNull))
                {
                    Parametros = (object[])Params;
                }
                else
                {
                    Parametros = new object[1];
                    Parametros[0] = Params;
                }
            }
            else
            {
                Parametros = new object[1];
                Parametros[0] = Params;
            }



            object Data;

            try
            {
                Data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parametros, ref OwnerData);
                // The caller's Params is reset to an empty string; the array the service returns
                // through the ref argument is not passed back.
                Params = "";
                return Data;
            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();

                Data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parametros, ref OwnerData);
                Params = "";
                return Data;
            }
            catch (System.TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here is handled like a communication failure:
                // reconnect, then resend the same request once.
                InicializaServer();
                Data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parametros, ref OwnerData);
                Params = "";
                return Data;
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[], and DBNull becomes the one-element array {""}. The
        /// cast sits before the try block, so any other type raises InvalidCastException without
        /// conversion to COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Parametros;

            if (!(Data is System.DBNull))
            {
                Parametros = (object[])Data;
            }
            else
            {
                Parametros = new object[1];
                Parametros[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, Parametros);

            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // A communication failure triggers one reconnect and retry. A timeout, unlike in
                // AS_GetRecords, is reported straight away with the inactivity message.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Parametros);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Asks the service for its provider names. A communication failure reconnects and asks
        /// once more, and a timeout is reported with the inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();

            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Same error handling as AS_GetProviderNames. OwnerData travels to the service and back by
        /// reference, also on the retry.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Same reconnect-once pattern as AS_GetParams; Row and RequestType are passed through
        /// unchanged.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);

            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Unlike the other AS_ members, a communication failure is not retried and only its
        /// message is passed on as COMException, so this wrapper sends the command at most once per
        /// call.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {

                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex1.Message);
                throw ex2;
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Stores the payload before the call, even if the call then fails, so a later
        /// InicializaServer replays it. The payload must be an object[] or null; other types fail
        /// the cast and become COMException through the last clause.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;

                object[] Parametros;
                Parametros = (object[])p_data_in;

                object[] pDataOUT;
                int Resultado;

                Resultado = com.ProgramLogin(Parametros, out pDataOUT, out p_txtError);

                p_data_out = pDataOUT;
                return Resultado;

            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                // Communication failures and timeouts are not thrown. The method returns 0, with
                // the exception message as error text and the boxed integer 0 as output, so the
                // result alone does not show the failure.
                p_data_out = 0;
                p_txtError = ex1.Message;
                return 0;
            }
            catch (System.TimeoutException ex1)
            {
                p_data_out = 0;
                p_txtError = ex1.Message;
                return 0;
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// DBNull input becomes {""}. Any other value must be an object[], and because the cast
        /// comes before the try, a wrong type escapes as InvalidCastException.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] Parametros;

            if (pDataIN is System.DBNull)
            {
                Parametros = new object[1];
                Parametros[0] = "";
            }
            else
            {
                Parametros = (object[])pDataIN;
            }

            try
            {
                object[] p_DataOUT;
                int Resultado;

                Resultado = com.Generic(Parametros, out p_DataOUT);

                pDataOUT = p_DataOUT;

                return Resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                // No reconnect is tried here; communication failures and timeouts are both
                // reported with the inactivity message.
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Returns the server's DateTime. From here through EjecutarSQL, messages put two spaces
        /// between the type name and the text, e.g. System.TimeoutException, two spaces, then the
        /// inactivity message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Forwards the program code and returns nothing. Failures are not retried, so the update
        /// is sent at most once per call.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// The program array must be an object[]. The cast is inside the try, so a wrong type
        /// becomes COMException carrying the InvalidCastException type name. The output array from
        /// the service is handed back as an object.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] Parametros;
                Parametros = (object[])pArrPrograma;

                object[] p_DataOUT;

                com.BuscarPathProgramaArreglo(Parametros, pStParams, pStTipUsua, pStCodUsua, out p_DataOUT);

                pDataOUT = p_DataOUT;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged and does not reconnect on failure.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] Parametros;
                Parametros = (object[])pDataIN;

                int Resultado;

                Resultado = com.GenerarRMT(Parametros);

                return Resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// Sends the array to the service. Like GenerarRMT, it reports communication failures and
        /// timeouts without retrying.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] Parametros;
                Parametros = (object[])pDataIN;

                com.AsignaEmpresa(Parametros);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (System.TimeoutException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        /// <summary>
        /// EjecutarSQL reconnects once on either a communication failure or a timeout. After a
        /// communication failure the SQL is sent again after the relogin. After a timeout the
        /// server may already have run it, so it is not sent again and the timeout is reported.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // The cast is repeated in the retry clause because locals declared in the try
                // block are out of scope in a catch clause.
                object[] Parametros;
                Parametros = (object[])pDataIN;
                object[] p_DataOUT;

                int Resultado;

                Resultado = com.EjecutarSQL(Parametros, out p_DataOUT, out pStError);

                pDataOUT = p_DataOUT;
                return Resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.Message);
                throw ex2;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // If the relogin returns 1, InicializaServer throws and the SQL is not resent.
                InicializaServer();
                object[] Parametros;
                Parametros = (object[])pDataIN;
                object[] p_DataOUT;

                int Resultado;

                Resultado = com.EjecutarSQL(Parametros, out p_DataOUT, out pStError);

                pDataOUT = p_DataOUT;
                return Resultado;
            }
            catch (System.TimeoutException ex1)
            {
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception ex)
            {
                System.Runtime.InteropServices.COMException ex2 = new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
                throw ex2;
            }
        }

        #region IDisposable Members

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Closes the channel gracefully when it can. A faulted channel is aborted instead, because
        /// Close would throw on it. Nothing happens if Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                    return;
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
        #endregion
    }
}
