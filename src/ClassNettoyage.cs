/*
 * Scans up to four categories of disposable files, picked with the cleanup window's checkboxes,
 * and shows a count and a size for each category plus a grand total. For each ticked category,
 * Scanner resets that category's shared lists and size in ClassGlobals and calls FindFile on its
 * root folders. FindFile walks those folders recursively and appends file paths, folder paths and
 * file lengths into the lists selected by its Choix tag. Scanner then adds a flat size for each
 * folder, formats the figures with Conversion and writes them to the window. CasesACocher puts the
 * saved choices onto the checkboxes that Scanner later reads.
 */
using System;
using System.IO;
using System.Windows;

namespace RapidTools
{
    internal class ClassNettoyage
    {
        /// <summary>
        /// Copies the four saved category flags from ClassGlobals onto the matching checkboxes, and
        /// does nothing when no cleanup window instance exists.
        /// </summary>
        public static void CasesACocher()
        {
            var Window = WindowNettoyage.Instance;
            if (Window == null) return;

            Window.CheckBoxWindowsUpdate.IsChecked = ClassGlobals.CaseWindowsUpdate;
            Window.CheckBoxDossierTemp.IsChecked = ClassGlobals.CaseDossierTemp;
            Window.CheckBoxnVidia.IsChecked = ClassGlobals.CaseNvidia;
            Window.CheckBoxLogWindows.IsChecked = ClassGlobals.CaseLogs;
        }

        
        /// <summary>
        /// Works on WPF controls directly, so it must run on the window's UI thread. The cleanup
        /// button stays disabled for the whole scan and is enabled again afterwards, even when the
        /// catch below has reported an error.
        /// </summary>
        public static void Scanner()
        {
            if (WindowNettoyage.Instance == null) return;
            WindowNettoyage.Instance.ButtonNettoyage.IsEnabled = false;

            try
            {
                long tailleFinale;
                int nombreFichiers;
                int nombreDossiers;

                // Only ticked categories are rescanned; unticked ones keep the lists and size left
                // by an earlier scan.
                if (WindowNettoyage.Instance.CheckBoxWindowsUpdate.IsChecked == true)
                {
                    WindowNettoyage.Instance.ProgressBarWindowsUpdate.IsIndeterminate = true;
                    // FindFile only appends, so without this reset a second scan would double
                    // every count and size.
                    ClassGlobals.ListeFichiersWU.Clear();
                    ClassGlobals.ListeDossiersWU.Clear();
                    ClassGlobals.TailleWU = 0;

                    if (!Directory.Exists(ClassGlobals.WinDir + @"\SoftwareDistribution\Download"))
                        Directory.CreateDirectory(ClassGlobals.WinDir + @"\SoftwareDistribution\Download");

                    FindFile(ClassGlobals.WinDir + @"\SoftwareDistribution\Download", "Windows Update");
                    // Folders get no length of their own here, so each found folder counts as a
                    // flat 4096 bytes; e.g. 3 subfolders add 12288 bytes, which Conversion shows
                    // as 12.00 Ko.
                    ClassGlobals.TailleWU += ClassGlobals.ListeDossiersWU.Count * 4096;

                    nombreFichiers = ClassGlobals.ListeFichiersWU.Count;
                    nombreDossiers = ClassGlobals.ListeDossiersWU.Count;
                    // The plural "s" is added only for counts above 1, so 0 and 1 read singular,
                    // e.g. "1 fichier et 0 dossier".
                    WindowNettoyage.Instance.TextBlockWindowsUpdate.Text = $"{nombreFichiers} fichier{(nombreFichiers > 1 ? "s" : "")} et {nombreDossiers} dossier{(nombreDossiers > 1 ? "s" : "")}";

                    WindowNettoyage.Instance.TextBlockWindowsUpdateTaille.Text = "Taille à supprimer : " + Conversion(ClassGlobals.TailleWU);
                    WindowNettoyage.Instance.ProgressBarWindowsUpdate.IsIndeterminate = false;
                }

                if (WindowNettoyage.Instance.CheckBoxDossierTemp.IsChecked == true)
                {
                    WindowNettoyage.Instance.ProgressBarTemp.IsIndeterminate = true;
                    ClassGlobals.ListeFichiersTemp.Clear();
                    ClassGlobals.ListeDossiersTemp.Clear();
                    ClassGlobals.TailleTemp = 0;

                    FindFile(Path.GetTempPath(), "Dossier %temp%");
                    ClassGlobals.TailleTemp += ClassGlobals.ListeDossiersTemp.Count * 4096;

                    nombreFichiers = ClassGlobals.ListeFichiersTemp.Count;
                    nombreDossiers = ClassGlobals.ListeDossiersTemp.Count;
                    WindowNettoyage.Instance.TextBlockTemp.Text = $"{nombreFichiers} fichier{(nombreFichiers > 1 ? "s" : "")} et {nombreDossiers} dossier{(nombreDossiers > 1 ? "s" : "")}";

                    WindowNettoyage.Instance.TextBlockTempTaille.Text = "Taille à supprimer : " + Conversion(ClassGlobals.TailleTemp);
                    WindowNettoyage.Instance.ProgressBarTemp.IsIndeterminate = false;
                }

                if (WindowNettoyage.Instance.CheckBoxnVidia.IsChecked == true)
                {
                    WindowNettoyage.Instance.ProgressBarnVidia.IsIndeterminate = true;
                    ClassGlobals.ListeFichiersnVidia.Clear();
                    ClassGlobals.ListeDossiersnVidia.Clear();
                    ClassGlobals.TaillenVidia = 0;

                    // All seven roots are scanned under the same tag, so they add into one set of
                    // lists and one size; roots that do not exist are skipped by FindFile.
                    FindFile(Path.Combine(ClassGlobals.ProgramFiles, @"NVIDIA Corporation\Installer2"), "nVidia");
                    FindFile(Path.Combine(ClassGlobals.ProgramData, @"NVIDIA Corporation\Downloader"), "nVidia");
                    FindFile(Path.Combine(ClassGlobals.ProgramData, @"NVIDIA Corporation\NV_Cache"), "nVidia");
                    FindFile(Path.Combine(ClassGlobals.LocalAppData, @"NVIDIA\GLCache"), "nVidia");
                    FindFile(Path.Combine(ClassGlobals.LocalAppData, @"NVIDIA\DXCache"), "nVidia");
                    FindFile(Path.Combine(ClassGlobals.LocalAppData, @"NVIDIA\NV_Cache"), "nVidia");
                    FindFile(@"C:\NVIDIA", "nVidia");

                    ClassGlobals.TaillenVidia += ClassGlobals.ListeDossiersnVidia.Count * 4096;

                    nombreFichiers = ClassGlobals.ListeFichiersnVidia.Count;
                    nombreDossiers = ClassGlobals.ListeDossiersnVidia.Count;
                    WindowNettoyage.Instance.TextBlocknVidia.Text = $"{nombreFichiers} fichier{(nombreFichiers > 1 ? "s" : "")} et {nombreDossiers} dossier{(nombreDossiers > 1 ? "s" : "")}";

                    WindowNettoyage.Instance.TextBlocknVidiaTaille.Text = "Taille à supprimer : " + Conversion(ClassGlobals.TaillenVidia);
                    WindowNettoyage.Instance.ProgressBarnVidia.IsIndeterminate = false;
                }

                if (WindowNettoyage.Instance.CheckBoxLogWindows.IsChecked == true)
                {
                    WindowNettoyage.Instance.ProgressBarLogWindows.IsIndeterminate = true;
                    ClassGlobals.ListeFichiersLogWindows.Clear();
                    ClassGlobals.ListeDossiersLogWindows.Clear();
                    ClassGlobals.TailleLogWindows = 0;

                    FindFile(@"C:\Windows\Logs\CBS", "Log Windows");
                    ClassGlobals.TailleLogWindows += ClassGlobals.ListeDossiersLogWindows.Count * 4096;

                    nombreFichiers = ClassGlobals.ListeFichiersLogWindows.Count;
                    nombreDossiers = ClassGlobals.ListeDossiersLogWindows.Count;
                    WindowNettoyage.Instance.TextBlockLogWindows.Text = $"{nombreFichiers} fichier{(nombreFichiers > 1 ? "s" : "")} et {nombreDossiers} dossier{(nombreDossiers > 1 ? "s" : "")}";

                    WindowNettoyage.Instance.TextBlockLogWindowsTaille.Text = "Taille à supprimer : " + Conversion(ClassGlobals.TailleLogWindows);
                    WindowNettoyage.Instance.ProgressBarLogWindows.IsIndeterminate = false;
                }

                // Adds all four category sizes, whether or not each category was rescanned in this
                // call.
                tailleFinale = ClassGlobals.TailleWU + ClassGlobals.TailleTemp + ClassGlobals.TaillenVidia + ClassGlobals.TailleLogWindows;
                WindowNettoyage.Instance.TextBlockTailleTotale.Text = "Taille totale à supprimer : " + Conversion(tailleFinale);
                WindowNettoyage.Instance.TextBlockNettoyage.Text = "Effectuer le nettoyage";
            }
            catch (Exception ex)
            {
                // An exception that escapes FindFile's own handling, such as one from creating the
                // download folder, stops the remaining categories and is reported here.
                MessageBox.Show("Une erreur est survenue lors du scan des dossiers : " + ex.Message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            WindowNettoyage.Instance.ButtonNettoyage.IsEnabled = true;
        }

        /// <summary>
        /// Records every file and subfolder beneath Chemin into the ClassGlobals lists chosen by
        /// Choix. Choix must exactly match one of the four case-sensitive tags; any other value
        /// walks the tree but records nothing. A folder's files are recorded before its subfolders,
        /// and each subfolder is recorded before the walk descends into it.
        /// </summary>
        public static void FindFile(string Chemin, string Choix)
        {
            // Blank or missing paths return quietly, which lets Scanner pass roots that may not
            // exist.
            if (string.IsNullOrWhiteSpace(Chemin) || !Directory.Exists(Chemin))
                return;

            // This is a substring test on the whole path, so a path that contains either system
            // folder name at any depth is skipped along with everything under it.
            if (Chemin.Contains("System Volume Information", StringComparison.OrdinalIgnoreCase) ||
                Chemin.Contains("$RECYCLE.BIN", StringComparison.OrdinalIgnoreCase))
                return;

            // Enumeration is lazy, so an access or path error raised partway through a folder ends
            // the walk of that folder but keeps the entries already added; errors inside this try
            // never reach Scanner.
            try
            {
                foreach (var file in Directory.EnumerateFiles(Chemin, "*", SearchOption.TopDirectoryOnly))
                {
                    // A file that vanishes or can't be read meanwhile is skipped alone.
                    long Taille;
                    // FileNotFoundException derives from IOException, so a file deleted between
                    // enumeration and this read is skipped as well.
                    try { Taille = new FileInfo(file).Length; }
                    catch (IOException) { continue; }

                    if (Choix == "Windows Update")
                    {
                        ClassGlobals.ListeFichiersWU.Add(file);
                        ClassGlobals.TailleWU += Taille;
                    }
                    if (Choix == "Dossier %temp%")
                    {
                        ClassGlobals.ListeFichiersTemp.Add(file);
                        ClassGlobals.TailleTemp += Taille;
                    }
                    if (Choix == "nVidia")
                    {
                        ClassGlobals.ListeFichiersnVidia.Add(file);
                        ClassGlobals.TaillenVidia += Taille;
                    }
                    if (Choix == "Log Windows")
                    {
                        ClassGlobals.ListeFichiersLogWindows.Add(file);
                        ClassGlobals.TailleLogWindows += Taille;
                    }
                }

                // Each folder is added before the recursion, so it is still counted when its own
                // contents turn out to be unreadable.
                foreach (var dir in Directory.EnumerateDirectories(Chemin))
                {
                    if (Choix == "Windows Update")
                        ClassGlobals.ListeDossiersWU.Add(dir);
                    if (Choix == "Dossier %temp%")
                        ClassGlobals.ListeDossiersTemp.Add(dir);
                    if (Choix == "nVidia")
                        ClassGlobals.ListeDossiersnVidia.Add(dir);
                    if (Choix == "Log Windows")
                        ClassGlobals.ListeDossiersLogWindows.Add(dir);

                    FindFile(dir, Choix);
                }
            }
            catch (UnauthorizedAccessException) { /* Silent skip */ }
            catch (PathTooLongException) { /* Silent skip */ }
            catch (Exception) { }
        }

        /// <summary>
        /// Formats a byte count in 1024-based steps, using the largest unit the value reaches and
        /// two decimals in the current culture's number format; e.g. 1536 gives 1.50 Ko and 1048576
        /// gives 1.00 Mo.
        /// </summary>
        public static string Conversion(long Octets)
        {
            if (Octets >= (1024L * 1024 * 1024))
            {
                double Gigaoctets = Octets / (1024.0 * 1024 * 1024);
                return Gigaoctets.ToString("N2") + " Go";
            }
            if (Octets >= (1024 * 1024))
            {
                double Megaoctets = Octets / (1024.0 * 1024);
                return Megaoctets.ToString("N2") + " Mo";
            }
            if (Octets >= 1024)
            {
                double Kilooctets = Octets / 1024.0;
                return Kilooctets.ToString("N2") + " Ko";
            }
            // Below 1024 the raw count is shown; it reads singular for 0, for 1 and for any
            // negative value.
            return Octets <= 1 ? $"{Octets} octet" : $"{Octets} octets";
        }
    }
}
