/*
 * Runs the AppServer program as a mono child process on a free loopback port and drives it through
 * KGnPbcaj proxies, checking each answer against what that server computes from the request.
 * KGnPbcajTests share one Server through xUnit's IClassFixture, so rows stored by one test stay in
 * the server's static provider table for the others, and each test logs in through its own proxy
 * from Connect. Server failures are checked as COMException messages on the caller's side.
 * ReconnectTests own a separate Server because they kill and restart the process, which drops
 * every session and stored provider.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using KGnPbcajBD;
using Xunit;

namespace KGnPbcajBD.Tests
{
    /// <summary>
    /// Runs the stand-in application server from stubs/AppServer as its own process on a free
    /// loopback port, with the one user that the tests log in as.
    /// </summary>
    public sealed class Server : IDisposable
    {
        public readonly string BaseAddress;
        private Process process;

        public Server()
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped right
            // after its port is read, so that the child process can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The trailing slash is needed because the listen address passed to the child is built
            // by plain string concatenation with the service name.
            BaseAddress = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Start();
        }

        public void Start()
        {
            // AppServer.exe is expected beside the test assembly and is run under mono; ana with
            // password secreta is the only user it accepts.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe");
            process = new Process();
            process.StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + BaseAddress + "KGnPbcajWCF ana=secreta")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // The child prints its Listening line only after host.Open, so waiting for it keeps a
            // test from connecting before the endpoint accepts; after 30 seconds the assertion
            // fails instead.
            ManualResetEvent listening = new ManualResetEvent(false);
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null && e.Data.StartsWith("Listening"))
                {
                    listening.Set();
                }
            };
            process.Start();
            // Asynchronous reading goes on after startup, which keeps the child's per-call log
            // lines from filling the redirected pipe.
            process.BeginOutputReadLine();
            Assert.True(listening.WaitOne(30000), "the stand-in server did not start");
        }

        /// <summary>
        /// The new process listens on the same address but starts with no sessions and no
        /// providers; proxies made earlier still hold channels to the killed process.
        /// </summary>
        public void Restart()
        {
            Dispose();
            Start();
        }

        /// <summary>
        /// The login result is ignored, so a wrong password still returns a proxy, one whose
        /// session has no user; the failure test relies on this.
        /// </summary>
        public KGnPbcaj Connect(string password = "secreta")
        {
            KGnPbcaj proxy = new KGnPbcaj();
            proxy.Set_Appserver(BaseAddress, "KGnPbcajWCF");
            object dataOut;
            string error;
            proxy.ProgramLogin(new object[] { "ana", password }, out dataOut, out error);
            return proxy;
        }

        public void Dispose()
        {
            // Waiting for exit lets Restart bind the same port again.
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Tests of this class share one server process, so they use distinct provider names, and
    /// provider lists may hold entries from other tests.
    /// </summary>
    public class KGnPbcajTests : IClassFixture<Server>
    {
        private readonly Server server;

        public KGnPbcajTests(Server server)
        {
            this.server = server;
        }

        internal static void Store(KGnPbcaj proxy, string provider, string delta)
        {
            int errorCount;
            object ownerData = "";
            // The AppServer program returns null here; the proxy is expected to hand that back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, proxy.AS_ApplyUpdates(provider, delta, -1, out errorCount, ref ownerData));
        }

        private static object Read(KGnPbcaj proxy, string provider, int count, object filter, out int recsOut)
        {
            object ownerData = "";
            // Whatever filter is passed in, the proxy is expected to leave the ref argument as an
            // empty string.
            object result = proxy.AS_GetRecords(provider, count, out recsOut, 0, null, ref filter, ref ownerData);
            Assert.Equal("", filter);
            return result;
        }

        [Fact]
        public void ProgramLoginAcceptsKnownUserAndRefusesWrongPassword()
        {
            KGnPbcaj proxy = new KGnPbcaj();
            proxy.Set_Appserver(server.BaseAddress, "KGnPbcajWCF");
            object dataOut;
            string error;

            Assert.Equal(1, proxy.ProgramLogin(new object[] { "ana", "mala" }, out dataOut, out error));
            Assert.Equal("Usuario o clave no válidos", error);

            Assert.Equal(0, proxy.ProgramLogin(new object[] { "ana", "secreta" }, out dataOut, out error));
            // The second element is the session's company, which stays empty until AsignaEmpresa.
            Assert.Equal(new object[] { "ana", "" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void StoredRowsAreReadBackByCountAndFilter()
        {
            KGnPbcaj proxy = server.Connect();
            Store(proxy, "clientes", "1;Juan\n2;María\n3;Juana");
            int recsOut;

            // Count -1 takes no limit, and a DBNull filter acts as an empty one, which every row
            // contains.
            Assert.Equal("1;Juan\n2;María\n3;Juana", Read(proxy, "clientes", -1, DBNull.Value, out recsOut));
            Assert.Equal(3, recsOut);
            // Juan is in rows 1 and 3, but a count of 1 keeps only the first in stored order.
            Assert.Equal("1;Juan", Read(proxy, "clientes", 1, "Juan", out recsOut));
            Assert.Equal(1, recsOut);
            // For an array filter its first element is used, and Juana also contains Juan, so rows
            // 1 and 3 come back.
            Assert.Equal("1;Juan\n3;Juana", Read(proxy, "clientes", -1, new object[] { "Juan" }, out recsOut));
        }

        [Fact]
        public void ProviderOperationsAnswerFromStoredRows()
        {
            KGnPbcaj proxy = server.Connect();
            Store(proxy, "ciudades", "BOG;Bogotá\nMED;Medellín\nMAN;Manizales");
            object ownerData = "";

            Assert.Contains("ciudades", ((string)proxy.AS_GetProviderNames()).Split(','));
            // AS_GetParams answers with the provider's row count.
            Assert.Equal(3, proxy.AS_GetParams("ciudades", ref ownerData));
            // AS_RowRequest returns the first row that starts with the given text.
            Assert.Equal("MED;Medellín", proxy.AS_RowRequest("ciudades", "MED", 0, ref ownerData));
            // Two rows contain a capital M (MED and MAN); a DBNull argument matches all three.
            Assert.Equal(2, proxy.AS_DataRequest("ciudades", new object[] { "M" }));
            Assert.Equal(3, proxy.AS_DataRequest("ciudades", DBNull.Value));

            object parameters = "M";
            // AS_Execute removes every row containing M and returns the removed count through the
            // ref argument, leaving one row.
            proxy.AS_Execute("ciudades", "", ref parameters, ref ownerData);
            Assert.Equal(2, parameters);
            Assert.Equal(1, proxy.AS_GetParams("ciudades", ref ownerData));
        }

        [Fact]
        public void SessionOperationsReachTheServer()
        {
            KGnPbcaj proxy = server.Connect();
            object dataOut;
            string error;

            // The server echoes its input and returns its length; a DBNull argument is expected to
            // arrive as a one-element array holding an empty string.
            Assert.Equal(1, proxy.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            // The server runs on the same machine, so its local time falls within a minute of the
            // test's.
            Assert.InRange(proxy.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            proxy.ActualizarSalidas("NM001");
            Assert.Equal(2, proxy.GenerarRMT(new object[] { "a", "b" }));

            // The company is kept per session and prefixes each program code in the returned
            // paths.
            proxy.AsignaEmpresa(new object[] { "EMP1" });
            proxy.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "", "", out dataOut);
            Assert.Equal(new object[] { "EMP1/NM001.exe", "EMP1/NM002.exe" }, (object[])dataOut);

            // EjecutarSQL returns every element after the statement; an empty statement gives 1
            // and an error text.
            Assert.Equal(0, proxy.EjecutarSQL(new object[] { "SELECT 1", "x" }, out dataOut, out error));
            Assert.Equal(new object[] { "x" }, (object[])dataOut);
            Assert.Equal(1, proxy.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void FailuresReachTheCallerAsComExceptions()
        {
            KGnPbcaj anonymous = server.Connect("mala");
            // A session without a user makes every guarded operation fault, and the fault text
            // becomes the COMException message.
            Assert.Equal("Sesión no iniciada", Assert.Throws<COMException>(() => anonymous.GenerarRMT(new object[0])).Message);

            KGnPbcaj proxy = server.Connect();
            object ownerData = "";
            Assert.Equal("Proveedor desconocido: nada", Assert.Throws<COMException>(() => proxy.AS_GetParams("nada", ref ownerData)).Message);

            COMException cast = Assert.Throws<COMException>(() => proxy.GenerarRMT("a"));
            // A string where an array is expected fails before reaching the server; the message
            // starts with the exception type name and two spaces.
            Assert.StartsWith("System.InvalidCastException  ", cast.Message);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KGnPbcaj proxy = server.Connect();
            proxy.Dispose();
            COMException closed = Assert.Throws<COMException>(() => proxy.GenerarRMT(new object[0]));
            Assert.Contains("ObjectDisposedException", closed.Message);
        }
    }

    /// <summary>
    /// A fresh Server per test, since Restart would cut the sessions and stored rows that the
    /// fixture-sharing tests depend on.
    /// </summary>
    public class ReconnectTests
    {
        [Fact]
        public void AfterServerRestartOnlyReconnectingCallsLogInAgain()
        {
            using (Server server = new Server())
            {
                KGnPbcaj names = server.Connect();
                KGnPbcaj updates = server.Connect();
                KGnPbcaj records = server.Connect();
                KGnPbcaj sql = server.Connect();
                // All four proxies logged in before the restart, so each now holds a session the
                // new process does not know.
                server.Restart();

                // AS_GetProviderNames is not retried; it reports the inactivity message asking to
                // log in again.
                COMException inactive = Assert.Throws<COMException>(() => names.AS_GetProviderNames());
                Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", inactive.Message);

                // A timed-out write may have reached the server, so it is reported and not sent again.
                COMException timedOut = Assert.Throws<COMException>(() => KGnPbcajTests.Store(updates, "sucursales", "1;Norte"));
                Assert.StartsWith("System.TimeoutException", timedOut.Message);
                // The repeated Store succeeds, so after the timeout the same proxy reached the new
                // process with a working login.
                KGnPbcajTests.Store(updates, "sucursales", "1;Norte");
                int recsOut;
                object filter = "";
                object ownerData = "";
                // The records proxy reads the row written through the updates proxy because
                // providers are shared by all sessions of the new process.
                Assert.Equal("1;Norte", records.AS_GetRecords("sucursales", -1, out recsOut, 0, "", ref filter, ref ownerData));
                object dataOut;
                string error;
                timedOut = Assert.Throws<COMException>(() => sql.EjecutarSQL(new object[] { "SELECT 1", "y" }, out dataOut, out error));
                Assert.StartsWith("System.TimeoutException  ", timedOut.Message);
                // Like AS_ApplyUpdates, EjecutarSQL first reports the timeout and then succeeds on
                // the next call.
                Assert.Equal(0, sql.EjecutarSQL(new object[] { "SELECT 1", "y" }, out dataOut, out error));
                Assert.Equal(new object[] { "y" }, (object[])dataOut);
            }
        }
    }
}
