using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Windows.Controls;
using RapidTools;

namespace WpfApp1
{
    /// <summary>
    /// Fills the main window at start: the saved category choices and the registry key list.
    /// </summary>
    public class Class1
    {
        /// <summary>
        /// Reads back the choices that MainWindow_Closing saved; without the file they stay false.
        /// </summary>
        public void Initialisation()
        {
            if (File.Exists(ClassGlobals.FichierJSON))
            {
                var ChoixOptions = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ClassGlobals.FichierJSON)) ?? new Dictionary<string, string>();
                ClassGlobals.CaseWindowsUpdate = ChoixOptions.GetValueOrDefault("CaseWindowsUpdate") == bool.TrueString;
                ClassGlobals.CaseDossierTemp = ChoixOptions.GetValueOrDefault("CaseDossierTemp") == bool.TrueString;
                ClassGlobals.CaseNvidia = ChoixOptions.GetValueOrDefault("CaseNvidia") == bool.TrueString;
                ClassGlobals.CaseLogs = ChoixOptions.GetValueOrDefault("CaseLogs") == bool.TrueString;
            }

            ChargeCles();
        }

        /// <summary>
        /// Fills the main window's list with the non-empty lines of Clés.txt, replacing what was
        /// there. Lines that do not start with HKEY stay as headings.
        /// </summary>
        public void ChargeCles()
        {
            var ComboBox = MainWindow.Instance?.ComboBoxRegistre;
            if (ComboBox == null) return;
            ComboBox.Items.Clear();

            string Chemin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Clés.txt");
            if (!File.Exists(Chemin)) return;

            foreach (string Ligne in File.ReadAllLines(Chemin, Encoding.UTF8))
            {
                if (!string.IsNullOrWhiteSpace(Ligne))
                    ComboBox.Items.Add(new ComboBoxItem { Content = Ligne.Trim() });
            }
        }
    }
}
