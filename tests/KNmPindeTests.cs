/*
 * Tests the KNmPinde client against an in-process ServidorKactus host on a local TCP port. They
 * check that calls return what the server echoes or stores, that DBNull and null values come back
 * converted as the client is expected to convert them, that errors surface as COMException, and
 * how the client behaves after the host restarts. xUnit builds a new class instance for each test,
 * so each test opens its own host in the field initializer, and the constructor then points the
 * client at it. Dispose tears the host down so the next test can bind the same port.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmPindeWCF;
using Xunit;

namespace KNmPindeBD.Tests
{
    public class KNmPindeTests : IDisposable
    {
        /// <summary>
        /// Every test binds this same port; that works because xUnit runs the tests of one class
        /// one after another and each test's host is torn down before the next opens.
        /// </summary>
        private const string Puerto = "18090";
        /// <summary>
        /// Field initializers run before the constructor body, so the host is already listening
        /// when Set_Appserver is called.
        /// </summary>
        private ServiceHost g_host = ServidorKactus.AbrirHost(Puerto);
        private KNmPinde g_pinde = new KNmPinde();

        public KNmPindeTests()
        {
            g_pinde.Set_Appserver("127.0.0.1", Puerto);
        }

        public void Dispose()
        {
            // Abort is used rather than Close because Close on a faulted host throws, while Abort
            // does not.
            g_host.Abort();
        }

        private int Login(string pStUsuario, out object pDataOUT, out string pStError)
        {
            return g_pinde.ProgramLogin(new object[] { pStUsuario }, out pDataOUT, out pStError);
        }

        /// <summary>
        /// Logs in as "ana" and ignores the result; tests call it first because the server rejects
        /// calls with "Sesión no iniciada" until a login has succeeded on the session.
        /// </summary>
        private void Login()
        {
            object vDatos;
            string vError;
            Login("ana", out vDatos, out vError);
        }

        /// <summary>
        /// Closing first frees the port, since TCP port sharing is off by default and a second
        /// listener on it would fail to open. The new host starts with no logged-in user, but the
        /// static packet and parameter dictionaries in ServidorKactus keep their contents.
        /// </summary>
        private void ReabrirHost()
        {
            g_host.Close();
            g_host = ServidorKactus.AbrirHost(Puerto);
        }

        [Fact]
        public void ProgramLoginDevuelveElUsuarioOElError()
        {
            object vDatos;
            string vError;
            // An empty user name makes the server return code 1 with an error text instead of
            // storing a session user.
            Assert.Equal(1, Login("", out vDatos, out vError));
            Assert.Equal("Usuario requerido", vError);
            Assert.Equal(0, Login("ana", out vDatos, out vError));
            Assert.Equal(new object[] { "ana" }, vDatos);
        }

        [Fact]
        public void BuscarFechaServidorDevuelveElRelojDelServidor()
        {
            Login();
            Assert.InRange(g_pinde.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ApplyUpdatesYGetRecordsGuardanYLeenElPaquete()
        {
            Login();
            byte[] vPaquete = { 1, 2, 3 };
            int vErrores;
            object vOwner = null;
            // The server returns null here, and the test expects the client to hand that back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, g_pinde.AS_ApplyUpdates("dspDatos", vPaquete, 0, out vErrores, ref vOwner));
            Assert.Equal(0, vErrores);
            int vRegistros;
            object vParams = DBNull.Value;
            // The byte array was stored under "dspDatos" by the previous call, so the server finds
            // it and reports RecsOut as 1.
            Assert.Equal(vPaquete, g_pinde.AS_GetRecords("dspDatos", -1, out vRegistros, 0, null, ref vParams, ref vOwner));
            Assert.Equal(1, vRegistros);
            // The server leaves Params untouched, and the test expects DBNull.Value sent in Params
            // to come back as an empty string.
            Assert.Equal("", vParams);
            // Contains is used instead of Equal because the server's provider dictionary is static
            // and may still hold names saved by earlier tests.
            Assert.Contains("dspDatos", (string)g_pinde.AS_GetProviderNames());
        }

        [Fact]
        public void ExecuteParamsRowRequestYDataRequestLleganAlServidor()
        {
            Login();
            object vParams = "p1";
            object vOwner = null;
            g_pinde.AS_Execute("dspEjecutar", "select 1", ref vParams, ref vOwner);
            // AS_Execute stored the parameters under the provider name, and AS_GetParams reads
            // them back from the same dictionary.
            Assert.Equal("p1", g_pinde.AS_GetParams("dspEjecutar", ref vOwner));
            Assert.Equal("fila", g_pinde.AS_RowRequest("dspEjecutar", "fila", 0, ref vOwner));
            // The server answers with the length of the array it receives, so a result of 1 shows
            // that the client sends DBNull.Value as a one-element array.
            Assert.Equal(1, g_pinde.AS_DataRequest("dspEjecutar", DBNull.Value));
            Assert.Equal(2, g_pinde.AS_DataRequest("dspEjecutar", new object[] { "a", 5 }));
        }

        [Fact]
        public void GenericDevuelveLosValoresYEnviaDBNullComoVacio()
        {
            Login();
            object[] vEntrada = { "a", new object[] { 1, "b" } };
            object vSalida;
            Assert.Equal(2, g_pinde.Generic(vEntrada, out vSalida));
            Assert.Equal(vEntrada, vSalida);
            // The server echoes the array and returns its length, so DBNull.Value is expected to
            // travel as a single empty string: count 1, output { "" }.
            Assert.Equal(1, g_pinde.Generic(DBNull.Value, out vSalida));
            Assert.Equal(new object[] { "" }, vSalida);
        }

        [Fact]
        public void EjecutarSQLDevuelveLosValores()
        {
            Login();
            object vSalida;
            string vError;
            Assert.Equal(0, g_pinde.EjecutarSQL(new object[] { "select 1" }, out vSalida, out vError));
            Assert.Equal(new object[] { "select 1" }, vSalida);
            Assert.Equal("", vError);
        }

        [Fact]
        public void LasOperacionesDelServidorLleganConSusValores()
        {
            Login();
            TextWriter vConsola = Console.Out;
            // The host runs in this process, so the server's Console.WriteLine output goes to this
            // writer while it is installed.
            StringWriter vSalidaServidor = new StringWriter();
            Console.SetOut(vSalidaServidor);
            try
            {
                g_pinde.ActualizarSalidas("PRG01");
                g_pinde.AsignaEmpresa(new object[] { "EMP9" });
            }
            finally
            {
                // Restoring the console in finally keeps later output on the real console even
                // when a call throws.
                Console.SetOut(vConsola);
            }
            Assert.Contains("ActualizarSalidas: PRG01", vSalidaServidor.ToString());
            Assert.Contains("AsignaEmpresa: EMP9", vSalidaServidor.ToString());
            // The server returns the length of the array it receives: two items give 2.
            Assert.Equal(2, g_pinde.GenerarRMT(new object[] { "a", "b" }));
            object vSalida;
            g_pinde.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "par", "tip", "cod", out vSalida);
            // The server appends the three strings after the program array, so { "P1", "P2" }
            // becomes five items.
            Assert.Equal(new object[] { "P1", "P2", "par", "tip", "cod" }, vSalida);
        }

        [Fact]
        public void GetRecordsReconectaYVuelveAIniciarSesion()
        {
            Login();
            int vErrores;
            int vRegistros;
            object vOwner = null;
            object vParams = DBNull.Value;
            g_pinde.AS_ApplyUpdates("dspPerdida", new byte[] { 7 }, 0, out vErrores, ref vOwner);
            // Restarting the host drops the session and its login. The test expects GetRecords to
            // reconnect and log in again, and the packet is still found because it sits in a
            // static dictionary.
            ReabrirHost();
            Assert.Equal(new byte[] { 7 }, g_pinde.AS_GetRecords("dspPerdida", -1, out vRegistros, 0, "", ref vParams, ref vOwner));
        }

        [Fact]
        public void LosErroresLleganComoCOMException()
        {
            object vSalida;
            // No login has happened yet, so the server throws a FaultException with this text. The
            // test expects it to reach the caller as a COMException carrying the same message.
            Assert.Contains("Sesión no iniciada", Assert.Throws<COMException>(() => g_pinde.BuscarFechaServidor()).Message);
            Login();
            ReabrirHost();
            // Unlike GetRecords, Generic is expected not to recover after the restart and to fail
            // with this inactivity message.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => g_pinde.Generic(new object[] { "a" }, out vSalida)).Message);
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            Login();
            g_pinde.Dispose();
            // Once the client is disposed, any further call is expected to fail as a COMException.
            Assert.Throws<COMException>(() => g_pinde.BuscarFechaServidor());
        }
    }
}
