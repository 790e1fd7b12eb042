// Stand-in for the application server that KGnPbcaj calls. The real server can't be had here, so
// this console program hosts the IKGnPbcajWCF contract over net.tcp with one service instance per
// session, and answers every call from what the caller sent and from its own memory.
// Usage: AppServer.exe <address> <user=password> [<user=password> ...]
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KGnPbcajBD.ServiceReference;

namespace AppServer
{
    // Mono's WCF sends a FaultException's own text to the caller only with exception details on.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IKGnPbcajWCF
    {
        private static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        // Providers are shared by all sessions, so that a caller that reconnects finds them again.
        private static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>();

        private string user;
        private string company = "";

        public static void Main(string[] args)
        {
            foreach (string pair in args.Skip(1))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                Users[parts[0]] = parts[1];
            }
            ServiceHost host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IKGnPbcajWCF), new NetTcpBinding(SecurityMode.None), args[0]);
            host.Open();
            Console.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Call(string operation, params object[] values)
        {
            Console.WriteLine("{0}({1}) user={2}", operation, string.Join(", ", values), user);
            if (user == null)
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        private static List<string> Provider(string name)
        {
            List<string> rows;
            if (!Providers.TryGetValue(name, out rows))
            {
                throw new FaultException("Proveedor desconocido: " + name);
            }
            return rows;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Call("AS_ApplyUpdates", ProviderName, Delta);
            lock (Providers)
            {
                if (!Providers.ContainsKey(ProviderName))
                {
                    Providers[ProviderName] = new List<string>();
                }
                Providers[ProviderName].AddRange(Convert.ToString(Delta).Split('\r', '\n').Where(line => line != ""));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Call("AS_GetRecords", ProviderName, Count, Params[0]);
            lock (Providers)
            {
                string filter = Convert.ToString(Params[0]);
                IEnumerable<string> rows = Provider(ProviderName).Where(row => row.Contains(filter));
                if (Count >= 0)
                {
                    rows = rows.Take(Count);
                }
                List<string> found = rows.ToList();
                RecsOut = found.Count;
                return string.Join("\n", found);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Call("AS_DataRequest", ProviderName, Data[0]);
            lock (Providers)
            {
                return Provider(ProviderName).Count(row => row.Contains(Convert.ToString(Data[0])));
            }
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            lock (Providers)
            {
                return string.Join(",", Providers.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Call("AS_GetParams", ProviderName);
            lock (Providers)
            {
                return Provider(ProviderName).Count;
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Call("AS_RowRequest", ProviderName, Row);
            lock (Providers)
            {
                return Provider(ProviderName).FirstOrDefault(row => row.StartsWith(Convert.ToString(Row)));
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Call("AS_Execute", ProviderName, CommandText, Params);
            lock (Providers)
            {
                string text = Convert.ToString(Params);
                Params = Provider(ProviderName).RemoveAll(row => row.Contains(text));
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin({0})", pDataIN[0]);
            string password;
            if (Users.TryGetValue(Convert.ToString(pDataIN[0]), out password) && password == Convert.ToString(pDataIN[1]))
            {
                user = Convert.ToString(pDataIN[0]);
                pDataOUT = new object[] { user, company };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave no válidos";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Console.WriteLine("BuscarFechaServidor()");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma);
            pDataOUT = pArrPrograma.Select(code => (object)(company + "/" + code + ".exe")).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", pDataIN);
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", pDataIN);
            if (Convert.ToString(pDataIN[0]) == "")
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = pDataIN.Skip(1).ToArray();
            pStError = "";
            return 0;
        }
    }
}
