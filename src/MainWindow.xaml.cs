/*
 * Main window that handles startup, shutdown and menu actions. It publishes itself through the
 * static Instance so that other windows can reach its Class1. When it loads, it starts an update
 * check and may open the cleanup window straight away. On closing it saves the four cleanup
 * choices as JSON. Its buttons open the other tool windows modally or open regedit at a typed key,
 * and its menu items open web pages or report the update state held by ClassUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using WpfApp1;

namespace RapidTools
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set in the constructor and null until then; WindowCle uses it to ask Class1 to reload
        /// the keys after saving.
        /// </summary>
        public static MainWindow? Instance { get; private set; }
        ClassApplis Applis = new ClassApplis();
        public Class1 Class1 = new Class1();

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;

            Loaded += (s, e) =>
            {
                // The update check is started without being awaited, so the window shows while it
                // runs; MenuItemUpdate later reads the EtatUpdate that it leaves behind.
                _ = ClassUpdate.CheckForUpdatesAsync();
            };

            Closing += MainWindow_Closing;
            Class1.Initialisation();
            Loaded += MainWindow_Loaded;
        }
        private void MainWindow_Loaded(object Sender, RoutedEventArgs E)
        {
            // Starting the program with the /Cleaner argument, in any letter case, opens the
            // cleanup window at once; null sender and arguments are passed because the click
            // handler uses neither.
            if (Environment.GetCommandLineArgs().Any(A => A.Equals("/Cleaner", StringComparison.OrdinalIgnoreCase)))
                ButtonNettoyage_Click(null, null);
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Each flag is stored as the text from its ToString, keyed by the ClassGlobals field
            // name, and the file is overwritten on every close.
            var ChoixOptions = new Dictionary<string, string>
            {
                ["CaseWindowsUpdate"] = ClassGlobals.CaseWindowsUpdate.ToString(),
                ["CaseDossierTemp"] = ClassGlobals.CaseDossierTemp.ToString(),
                ["CaseNvidia"] = ClassGlobals.CaseNvidia.ToString(),
                ["CaseLogs"] = ClassGlobals.CaseLogs.ToString(),
            };

            string MonJson = JsonSerializer.Serialize(ChoixOptions, ClassGlobals.Options);
            File.WriteAllText(ClassGlobals.FichierJSON, MonJson);
        }

        private void TextBlockApplis_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Applis.ShowApplications(((TextBlock)sender).Text);
        }

        private void ComboBoxRegistre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBoxRegistre.SelectedItem is ComboBoxItem SelectedComboBoxItem)
            {
                string Texte = SelectedComboBoxItem.Content?.ToString() ?? string.Empty;
                // Only items whose text starts with HKEY are copied into the key box; picking any
                // other entry leaves the box unchanged.
                if (Texte.StartsWith("HKEY"))
                    TextBoxRegistre.Text = Texte;
            }
        }

        private void ButtonRegistre_Click(object sender, RoutedEventArgs e)
        {
            if (TextBoxRegistre.Text != "")
            {
                string MaRegistre = TextBoxRegistre.Text;
                // Short root names are expanded by case-sensitive replacement, e.g.
                // "HKLM\Software" becomes "HKEY_LOCAL_MACHINE\Software"; a lower-case form such as
                // "hklm" is left as typed.
                MaRegistre = MaRegistre.Replace("HKCR", "HKEY_CLASSES_ROOT").Replace("HKCU", "HKEY_CURRENT_USER").Replace("HKLM", "HKEY_LOCAL_MACHINE");

                if (MaRegistre.Contains("HKEY", StringComparison.CurrentCultureIgnoreCase))
                {
                    // regedit opens at the key stored in its own LastKey value, so this value must
                    // be written before the process starts for regedit to land on the requested
                    // key.
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", "LastKey", MaRegistre);
                    Process.Start(new ProcessStartInfo("regedit.exe") { UseShellExecute = true });

                    // The value is read back from the registry and shown, so the user sees the
                    // exact key handed to regedit.
                    string RegeditPath = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Applets\Regedit", "LastKey", string.Empty)?.ToString() ?? string.Empty;
                    TextBoxRegistreCle.Text = RegeditPath;
                }
            }
        }

        private void ButtonCles_Click(object sender, RoutedEventArgs e)
        {
            var Window = new WindowCle { Owner = this };
            Window.ShowDialog();
        }

        private void ButtonNettoyage_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the cleanup window closes, and the main window stays
            // disabled until then.
            var Window = new WindowNettoyage { Owner = this };
            Window.ShowDialog();
        }

        private void ButtonOutils_Click(object sender, RoutedEventArgs e)
        {
            var Window = new WindowOutils { Owner = this };
            Window.ShowDialog();
        }

        private void MenuItemAide_Click(object sender, RoutedEventArgs e)
        {
            string SiteWeb = "https://softwares.example/aide.php?ID=" + ClassUpdate.ID;
            System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = SiteWeb, UseShellExecute = true });
        }

        private void MenuItemSiteWeb_Click(object sender, RoutedEventArgs e)
        {
            string SiteWeb = @"https://softwares.example";
            System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = SiteWeb, UseShellExecute = true });
        }

        private void MenuItemUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Only -1, 0 and 1 are handled; any other state makes this menu item do nothing.
            switch (ClassUpdate.EtatUpdate)
            {
                case -1:
                    MessageBox.Show("Impossible de faire une vérification maintenant. Réessayez plus tard !", "Vérifier les mises à jour", MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                case 0:
                    MessageBox.Show("Ce programme est à jour.", "Vérifier les mises à jour", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case 1:
                    if (MessageBox.Show("Une jour mise à jour est disponible.", "Vérifier les mises à jour", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        string SiteWeb = "http://softwares.example/software.php?ID=" + ClassUpdate.ID;
                        System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = SiteWeb, UseShellExecute = true });
                    }
                    break;
            }
        }

        private void MenuItemApropos_Click(object sender, RoutedEventArgs e)
        {
            var Window = new WindowApropos { Owner = this };
            Window.ShowDialog();
        }
    }
}
