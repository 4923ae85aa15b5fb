using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace RapidTools
{
    /// <summary>
    /// Shared state: the saved category choices, what the last scan found in each category, the
    /// system folders that the scan looks in and the settings file.
    /// </summary>
    internal static class ClassGlobals
    {
        public static bool CaseWindowsUpdate;
        public static bool CaseDossierTemp;
        public static bool CaseNvidia;
        public static bool CaseLogs;

        public static List<string> ListeFichiersWU = new List<string>();
        public static List<string> ListeDossiersWU = new List<string>();
        public static long TailleWU;

        public static List<string> ListeFichiersTemp = new List<string>();
        public static List<string> ListeDossiersTemp = new List<string>();
        public static long TailleTemp;

        public static List<string> ListeFichiersnVidia = new List<string>();
        public static List<string> ListeDossiersnVidia = new List<string>();
        public static long TaillenVidia;

        public static List<string> ListeFichiersLogWindows = new List<string>();
        public static List<string> ListeDossiersLogWindows = new List<string>();
        public static long TailleLogWindows;

        public static string WinDir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        public static string ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        public static string ProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        public static string LocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// The category choices, written by MainWindow on close and read back by Class1 at start.
        /// It sits next to the executable, like Clés.txt.
        /// </summary>
        public static string FichierJSON = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RapidTools.json");
        public static JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };
    }
}
