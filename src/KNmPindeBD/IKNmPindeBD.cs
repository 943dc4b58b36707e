/*
 * Declares the COM-visible contract that the KNmPinde class implements for COM clients, which
 * forwards each member to the WCF operation of the same name.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmPindeBD
{
    [Guid("17A5C7A3-9E2C-44E3-BF34-03EFD6FB2D33")]
    [ComVisible(true)]
    public interface IKNmPinde
    {
        /// <summary>
        /// Call this first: the implementation builds the service channel here, and every other
        /// member uses that channel.
        /// </summary>
        void Set_Appserver(String pStServidor, string pStPuerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        //*************** Generic ***********************
        int Generic(object pDataIN, out object pDataOUT);
        //****BuscarFechaServidor*********
        DateTime BuscarFechaServidor();
        //******************ActualizarSalidas*********************
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
