/*
 * Connects to the application server at the host and port given as the first two arguments and
 * logs in with the third. It prints the result code and error text, and on success also prints the
 * server date and provider names.
 */
using System;
using KNmPindeBD;
using Midas;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            KNmPinde vServidor = new KNmPinde();
            // Fewer than three arguments throw IndexOutOfRangeException before any connection is
            // made.
            vServidor.Set_Appserver(args[0], args[1]);
            object vDatos;
            string vError;
            int vResultado = vServidor.ProgramLogin(new object[] { args[2] }, out vDatos, out vError);
            Console.WriteLine(vResultado + " " + vError);
            if (vResultado == 0)
            {
                Console.WriteLine(vServidor.BuscarFechaServidor());
                Console.WriteLine(((IAppServer)vServidor).AS_GetProviderNames());
            }
            vServidor.Dispose();
        }
    }
}
