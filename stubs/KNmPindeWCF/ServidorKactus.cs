// Stands in for the Kactus application server: a plain ServiceHost that answers KNmPinde from what it receives.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KNmPindeBD.ServiceReference;

namespace KNmPindeWCF
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IKNmPindeWCF
    {
        private static Dictionary<string, object> g_paquetes = new Dictionary<string, object>();
        private static Dictionary<string, object> g_parametros = new Dictionary<string, object>();
        private string g_usuario;
        private string g_empresa;

        public static ServiceHost AbrirHost(string pStPuerto)
        {
            ServiceHost vHost = new ServiceHost(typeof(ServidorKactus));
            vHost.AddServiceEndpoint(typeof(IKNmPindeWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + pStPuerto + "/IKNmPindeWCF");
            vHost.Open();
            return vHost;
        }

        public static void Main(string[] args)
        {
            ServiceHost vHost = AbrirHost(args[0]);
            Console.WriteLine("KNmPindeWCF escuchando en " + vHost.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        private void VerificarSesion()
        {
            if (g_usuario == null)
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            VerificarSesion();
            g_paquetes[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            VerificarSesion();
            object vPaquete;
            RecsOut = g_paquetes.TryGetValue(ProviderName, out vPaquete) ? 1 : 0;
            return vPaquete;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            VerificarSesion();
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            VerificarSesion();
            return string.Join(",", g_paquetes.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            VerificarSesion();
            object vParams;
            g_parametros.TryGetValue(ProviderName, out vParams);
            return vParams;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            VerificarSesion();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            VerificarSesion();
            g_parametros[ProviderName] = Params;
            Console.WriteLine("AS_Execute: " + ProviderName + " " + CommandText + " " + Params);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string vUsuario = pDataIN == null || pDataIN.Length == 0 ? null : Convert.ToString(pDataIN[0]);
            if (string.IsNullOrEmpty(vUsuario))
            {
                pDataOUT = new object[0];
                pStError = "Usuario requerido";
                return 1;
            }
            g_usuario = vUsuario;
            pDataOUT = new object[] { g_usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            VerificarSesion();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            VerificarSesion();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            VerificarSesion();
            Console.WriteLine("ActualizarSalidas: " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            VerificarSesion();
            List<object> vDatos = new List<object>(pArrPrograma);
            vDatos.Add(pStParams);
            vDatos.Add(pStTipUsua);
            vDatos.Add(pStCodUsua);
            pDataOUT = vDatos.ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            VerificarSesion();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            VerificarSesion();
            g_empresa = Convert.ToString(pDataIN[0]);
            Console.WriteLine("AsignaEmpresa: " + string.Join(",", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            VerificarSesion();
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
