using System;
using System.ServiceModel;

namespace KGnPbcajBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://kactus", ConfigurationName = "ServiceReference.IKGnPbcajWCF", SessionMode = SessionMode.Required)]
    public interface IKGnPbcajWCF
    {
        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_ApplyUpdates", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_ApplyUpdatesResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_GetRecords", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_GetRecordsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_DataRequest", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_DataRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_GetParams", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_GetParamsResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_RowRequest", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_RowRequestResponse")]
        [ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AS_Execute", ReplyAction = "http://kactus/IKGnPbcajWCF/AS_ExecuteResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/ProgramLogin", ReplyAction = "http://kactus/IKGnPbcajWCF/ProgramLoginResponse")]
        [ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/Generic", ReplyAction = "http://kactus/IKGnPbcajWCF/GenericResponse")]
        [ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKGnPbcajWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKGnPbcajWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKGnPbcajWCF/BuscarPathProgramaArregloResponse")]
        [ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/GenerarRMT", ReplyAction = "http://kactus/IKGnPbcajWCF/GenerarRMTResponse")]
        [ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKGnPbcajWCF/AsignaEmpresaResponse")]
        [ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);

        [OperationContract(Action = "http://kactus/IKGnPbcajWCF/EjecutarSQL", ReplyAction = "http://kactus/IKGnPbcajWCF/EjecutarSQLResponse")]
        [ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
