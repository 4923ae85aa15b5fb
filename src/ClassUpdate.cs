using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace RapidTools
{
    /// <summary>
    /// Asks the site for the newest published version of this program. The site is
    /// https://softwares.example unless the environment variable RAPIDTOOLS_SITE names another.
    /// </summary>
    internal static class ClassUpdate
    {
        /// <summary>
        /// The program's number on the site.
        /// </summary>
        public const int ID = 12;

        /// <summary>
        /// -1 until a check succeeds or when it failed, 0 when up to date, 1 when a newer version
        /// is published.
        /// </summary>
        public static int EtatUpdate = -1;

        /// <summary>
        /// Never throws: any failure, including a body that is not a version, sets -1.
        /// </summary>
        public static async Task CheckForUpdatesAsync()
        {
            try
            {
                string Site = Environment.GetEnvironmentVariable("RAPIDTOOLS_SITE") ?? "https://softwares.example";
                using var Client = new HttpClient();
                string Reponse = await Client.GetStringAsync(Site + "/update.php?ID=" + ID);

                Version VersionSite = Version.Parse(Reponse.Trim());
                Version VersionProgramme = Assembly.GetExecutingAssembly().GetName().Version!;
                EtatUpdate = VersionSite > VersionProgramme ? 1 : 0;
            }
            catch (Exception)
            {
                EtatUpdate = -1;
            }
        }
    }
}
