// Does a COM caller's part: logs in through KGnPbcaj, stores rows, reads them back.
// Usage: Example.exe <base address> <service name> <user> <password> <provider> <row> [<row> ...]
using System;
using System.Linq;
using KGnPbcajBD;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            KGnPbcaj server = new KGnPbcaj();
            server.Set_Appserver(args[0], args[1]);

            object dataOut;
            string error;
            int code = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
            // If dataOut is null or not an object array, the as-cast yields null and the empty
            // fallback makes the line print an empty list.
            object[] values = dataOut as object[] ?? new object[0];
            Console.WriteLine("ProgramLogin: {0} [{1}] {2}", code, string.Join(", ", values), error);
            // Storing and reading run only after a login that returned 0.
            if (code == 0)
            {
                int errorCount;
                object ownerData = "";
                // All arguments after the provider become one newline-joined delta, one row each.
                server.AS_ApplyUpdates(args[4], string.Join("\n", args.Skip(5)), -1, out errorCount, ref ownerData);

                int recsOut;
                object filter = "";
                // Count -1 and an empty filter ask for every row of the provider.
                object rows = server.AS_GetRecords(args[4], -1, out recsOut, 0, "", ref filter, ref ownerData);
                Console.WriteLine("AS_GetRecords: {0} rows", recsOut);
                Console.WriteLine(rows);
                Console.WriteLine("BuscarFechaServidor: {0}", server.BuscarFechaServidor());
            }
            server.Dispose();
        }
    }
}
