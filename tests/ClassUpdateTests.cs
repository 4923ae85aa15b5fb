/*
 * Tests ClassUpdate against a local HttpListener that answers one request with a chosen body,
 * pointing the check at it through RAPIDTOOLS_SITE. That variable and EtatUpdate are process-wide,
 * so each call sets them again before reading.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RapidTools;
using Xunit;

namespace RapidTools.Tests
{
    public class ClassUpdateTests
    {
        /// <summary>
        /// Port 0 lets the system choose a free port. The listener stops at once so that
        /// HttpListener can bind the same port.
        /// </summary>
        private static int PortLibre()
        {
            var Ecoute = new TcpListener(IPAddress.Loopback, 0);
            Ecoute.Start();
            int Port = ((IPEndPoint)Ecoute.LocalEndpoint).Port;
            Ecoute.Stop();
            return Port;
        }

        /// <summary>
        /// Runs the check against a server on this machine that answers Reponse to update.php.
        /// </summary>
        private static async Task<int> Verifier(string Reponse)
        {
            int Port = PortLibre();
            using var Serveur = new HttpListener();
            Serveur.Prefixes.Add($"http://127.0.0.1:{Port}/");
            Serveur.Start();
            Environment.SetEnvironmentVariable("RAPIDTOOLS_SITE", $"http://127.0.0.1:{Port}");

            // Serves exactly one request in the background and returns its RawUrl, so the query
            // string can be checked.
            var Demande = Task.Run(async () =>
            {
                var Contexte = await Serveur.GetContextAsync();
                Contexte.Response.OutputStream.Write(Encoding.UTF8.GetBytes(Reponse));
                Contexte.Response.Close();
                return Contexte.Request.RawUrl;
            });
            await ClassUpdate.CheckForUpdatesAsync();
            Assert.Equal("/update.php?ID=" + ClassUpdate.ID, await Demande);
            return ClassUpdate.EtatUpdate;
        }

        [Fact]
        public async Task ComparesThePublishedVersionWithTheProgramsOwn()
        {
            Version Programme = typeof(ClassUpdate).Assembly.GetName().Version!;

            Assert.Equal(1, await Verifier(new Version(Programme.Major + 1, 0, 0).ToString()));
            // The trailing newline shows that the body is trimmed before parsing. An equal version
            // gives 0.
            Assert.Equal(0, await Verifier(Programme.ToString() + "\n"));
        }

        [Fact]
        public async Task AFailedCheckGivesMinusOne()
        {
            Assert.Equal(-1, await Verifier("<html>Erreur</html>"));

            // A successful check first sets EtatUpdate to 0. The -1 that follows therefore comes
            // from the refused connection on a port with no listener, not from an earlier test.
            await Verifier(typeof(ClassUpdate).Assembly.GetName().Version!.ToString());
            Environment.SetEnvironmentVariable("RAPIDTOOLS_SITE", $"http://127.0.0.1:{PortLibre()}");
            await ClassUpdate.CheckForUpdatesAsync();
            Assert.Equal(-1, ClassUpdate.EtatUpdate);
        }
    }
}
