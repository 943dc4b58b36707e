/*
 * KNmPinde is a COM object that forwards Midas IAppServer calls and a set of application calls to
 * a session-based WCF service through one client channel. Set_Appserver must run before anything
 * else, because it builds the channel and saves the server and port. ProgramLogin then saves its
 * input so that InicializaServer can rebuild the channel and log in again. Every method turns
 * service errors into COMException. Only some methods reconnect and retry once after a
 * communication failure. Dispose closes the channel, or aborts it if it is faulted.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;
using Midas;

namespace KNmPindeBD
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("3515B776-1E3A-4997-BE71-EF21BEE2BEF7")]
    [ProgId("KNmPindeBD.KNmPinde")]
    public class KNmPinde : IAppServer, IKNmPinde, IDisposable
    {

        /// <summary>
        /// Put after the exception's type name, in place of the exception's own message, in the
        /// COMException raised for communication and timeout failures.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Channel to the WCF service, created by Set_Appserver. Until then it is null, and any
        /// forwarding call inside a try block ends in the general catch as a COMException.
        /// </summary>
        private ServiceReference.IKNmPindeWCF com;
        /// <summary>
        /// Login input kept by ProgramLogin so InicializaServer can log in again with the same data
        /// after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Out values of the replayed login. g_Txterror supplies the COMException text when that
        /// login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Saved by Set_Appserver so InicializaServer can rebuild the channel to the same endpoint.
        /// </summary>
        private string g_servidor;
        private string g_puerto;

        //*********************************************
        //****** Llamado al método de Midas ***********
        //************************************************
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object vReturnVal = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result from the service goes back to the COM caller as DBNull.Value,
                // which interop passes as a null variant.
                if ((vReturnVal == null))
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return vReturnVal;
                }
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // A communication failure causes one reconnect-and-login and a single retry. If
                // the retry fails as well, its exception leaves this catch block as it is, without
                // being turned into a COMException.
                InicializaServer();

                object vReturnVal = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if ((vReturnVal == null))
                {
                    return System.DBNull.Value;
                }
                else
                {
                    return vReturnVal;
                }
            }
            catch (System.TimeoutException e)
            {
                // On a timeout the channel is rebuilt for later calls, but the update is not
                // retried and the caller gets an error.
                InicializaServer();

                throw new COMException(e.GetType().FullName + Message);


            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull becomes "" so that the step below wraps it as a one-element array instead of
            // passing DBNull.
            if ((Params is System.DBNull))
            {
                Params = "";
            }
            object[] arreglo;
            // The contract takes object[]. An array is passed as it is, and any other value is
            // wrapped as the only element. For example, Params = 5 gives arreglo = {5}, and Params
            // = DBNull gives {""}.
            if (Params is object[] && !(Params is System.DBNull))
            {
                arreglo = (object[])Params;
            }
            else
            {
                arreglo = new object[1];
                arreglo[0] = Params;
            }


            try
            {
                // arreglo goes by ref, but its returned contents are not copied back. The caller's
                // Params is reset to "" after every successful call.
                object vReturnVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData);
                Params = "";
                return vReturnVal;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                InicializaServer();

                object vReturnVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData);
                Params = "";
                return vReturnVal;

            }
            catch (System.TimeoutException e)
            {
                // Here, unlike most other methods, a timeout also reconnects and retries once.
                InicializaServer();

                object vReturnVal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData);
                Params = "";
                return vReturnVal;

            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arreglo;
            // Data must be object[] or DBNull. The cast runs before the try block, so a failed
            // cast reaches the caller as InvalidCastException and not as COMException.
            if (!(Data is System.DBNull))
            {
                arreglo = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding "".
                arreglo = new object[1];
                arreglo[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, arreglo);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Reconnect and log in, then retry once. A failure of the retry leaves this catch
                // block as it is.
                InicializaServer();

                return com.AS_DataRequest(ProviderName, arreglo);

            }

            catch (System.TimeoutException e)
            {
                // A timeout here neither reconnects nor retries.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Same single reconnect-and-retry as the other Midas reads.
                InicializaServer();

                return com.AS_GetProviderNames();
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                // OwnerData is passed through by ref, so whatever the service returns replaces the
                // caller's value.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                InicializaServer();

                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Reconnect and retry once, and OwnerData is passed by ref again on the retry.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Unlike the other Midas methods, a communication failure here is not retried. It
                // is reported with the exception's own message.
                throw new COMException(e.Message);
            }
            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the saved server and port, then replays the last ProgramLogin
        /// input. A login result of 1 is raised with the service's error text. ProgramLogin returns
        /// 0 on communication or timeout failures, so such a failed re-login goes unnoticed here
        /// and shows up in the call retried afterwards.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast and the call, so it is kept even if either of them fails.
                g_data_in = p_data_in;
                // The input must be an object[]. Any other type throws InvalidCastException, which
                // the general catch turns into a COMException with only the message.
                object[] vNuevoArreglo = (object[])(p_data_in);
                object[] vArrDataOUT;
                int vReturnVal = com.ProgramLogin(vNuevoArreglo, out vArrDataOUT, out p_txtError);
                p_data_out = vArrDataOUT;
                return vReturnVal;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // Communication and timeout failures are returned, not thrown. p_data_out is 0,
                // p_txtError holds the message, and the result is 0, a value InicializaServer does
                // not treat as a failure.
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }

            catch (System.TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] vArrDataIN;
            // DBNull is sent as {""}. Any other value must be object[], and this cast runs outside
            // the try block.
            if ((pDataIN is System.DBNull))
            {
                vArrDataIN = new object[1];
                vArrDataIN[0] = "";
            }
            else
            {
                vArrDataIN = (object[])(pDataIN);
            }

            try
            {
                object[] pVarDataOUT;
                int vReturnVal = com.Generic(vArrDataIN, out pVarDataOUT);
                pDataOUT = pVarDataOUT;
                return vReturnVal;

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                // No reconnect or retry. The caller gets the type name plus Message.
                throw new COMException(e.GetType().FullName + Message);
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }

        }
        ////****BuscarFechaServidor*********
        public DateTime BuscarFechaServidor()
        {

            try
            {

                // No reconnect on any failure. Each error becomes a COMException, and the parts of
                // the text are joined by two spaces.
                return com.BuscarFechaServidor();

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }



        }

        ////******************ActualizarSalidas*********************
        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {
                // Failures are turned into COMException in the same way as BuscarFechaServidor,
                // and there is no retry.
                com.ActualizarSalidas(pStCodProg);

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }

            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try block, so an input that is not an object[] comes back
                // as a COMException naming InvalidCastException.
                object[] vOArrPrograma = (object[])(pArrPrograma);
                object[] pVArrProgram;
                com.BuscarPathProgramaArreglo(vOArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pVArrProgram);
                pDataOUT = pVArrProgram;

            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }


            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }

            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {

                // The input must be object[]. Errors are wrapped, and there is no reconnect.
                object[] vDataIN = (object[])(pDataIN);
                return com.GenerarRMT(vDataIN);


            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }


            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same input rule and error handling as GenerarRMT. No result is returned.
                object[] vNpDataIN = (object[])(pDataIN);
                com.AsignaEmpresa(vNpDataIN);


            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }

            catch (System.ServiceModel.CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }


            catch (System.TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pVIn = (object[])(pDataIN);
                object[] pVOut;
                int vReturnVal = com.EjecutarSQL(pVIn, out pVOut, out pStError);
                pDataOUT = pVOut;
                return vReturnVal;
            }
            catch (System.ServiceModel.FaultException e)
            {
                throw new COMException(e.Message);
            }

            catch (System.ServiceModel.CommunicationException e)
            {
                // Reconnect and log in, then run the same input once more. The out values and the
                // result come from that retry, and a second failure leaves this catch block as it
                // is.
                InicializaServer();
                object[] pVIn = (object[])(pDataIN);
                object[] pVOut;
                int vReturnVal = com.EjecutarSQL(pVIn, out pVOut, out pStError);
                pDataOUT = pVOut;
                return vReturnVal;


            }
            catch (System.TimeoutException e)
            {
                // On a timeout the channel is rebuilt for later calls, but the statement is not
                // rerun.
                InicializaServer();
                throw new COMException(e.GetType().FullName + "  " + Message);

            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

        public void Set_Appserver(String pStServidor, string pStPuerto)
        {
            // Saved for InicializaServer, which reconnects with these values.
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            // Each call builds a new channel and replaces the field, and Dispose acts only on the
            // channel that is current when it runs.
            com = new ServiceWrapper<ServiceReference.IKNmPindeWCF>(pStServidor, pStPuerto).Channel;
        }
        private void OnChannelFaulted(Object sender, EventArgs e)
        {

        }
        public void Dispose()
        {
            if (com != null)
            {

                // A faulted WCF channel must be aborted, because Close on a faulted channel
                // throws. Otherwise Close ends the session normally.
                if (((System.ServiceModel.IClientChannel)(com)).State == System.ServiceModel.CommunicationState.Faulted)
                {


                    ((System.ServiceModel.IClientChannel)(com)).Abort();
                }
                else
                {
                    ((System.ServiceModel.IClientChannel)(com)).Close();
                }
            }
        }



    }
}
