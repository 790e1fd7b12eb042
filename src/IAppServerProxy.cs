/*
 * Declares the COM-visible interface, under a fixed GUID, through which COM clients set up the
 * service connection, log in and call the remaining operations with object-typed data.
 */
using System;
using System.Runtime.InteropServices;

namespace KGnPbcajBD
{
    [Guid("070F7DE3-2781-4825-AE42-45F727808293")]
    [ComVisible(true)]
    public interface IAppServerProxy
    {
        /// <summary>
        /// Must be called before any other member on the implementing class, because that class
        /// builds its service channel here.
        /// </summary>
        void Set_Appserver(string baseAddress, string serviceName);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
