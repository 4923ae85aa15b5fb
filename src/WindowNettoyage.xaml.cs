/*
 * Sets up the cleanup window, scans on opening, then either rescans or deletes the scanned files
 * and folders of each checked category. Deletion runs on a worker thread over lists held in
 * ClassGlobals and updates each category's progress bar through the dispatcher. Checkbox states
 * are saved back to ClassGlobals on closing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using File = System.IO.File;

namespace RapidTools
{
    public partial class WindowNettoyage : Window
    {
        public static WindowNettoyage Instance { get; private set; }

        public WindowNettoyage()
        {
            InitializeComponent();
            // Instance is assigned before the calls below and is not reset when the window closes.
            Instance = this;
            Closing += WindowNettoyage_Closing;

            ClassNettoyage.CasesACocher();
            ClassNettoyage.Scanner();
        }

        private void WindowNettoyage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An indeterminate (null) checkbox counts as unchecked.
            ClassGlobals.CaseWindowsUpdate = CheckBoxWindowsUpdate.IsChecked ?? false;
            ClassGlobals.CaseDossierTemp = CheckBoxDossierTemp.IsChecked ?? false;
            ClassGlobals.CaseNvidia = CheckBoxnVidia.IsChecked ?? false;
            ClassGlobals.CaseLogs = CheckBoxLogWindows.IsChecked ?? false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // After any checkbox change, the next button click rescans instead of deleting from
            // lists built for the previous selection.
            TextBlockNettoyage.Text = "Scanner les dossiers";
        }

        private async void ButtonNettoyage_Click(object sender, RoutedEventArgs e)
        {
            // The label picks the action: this exact text means scan, and any other text means
            // clean.
            if (TextBlockNettoyage.Text == "Scanner les dossiers")
            {
                ClassNettoyage.Scanner();
            }
            else
            {
                ButtonNettoyage.IsEnabled = false;
                Mouse.OverrideCursor = Cursors.Wait;

                // Checkbox states are read here on the UI thread, because the worker below cannot
                // touch controls directly.
                var FaireWindowsUpdate = CheckBoxWindowsUpdate.IsChecked ?? false;
                var FaireTemp = CheckBoxDossierTemp.IsChecked ?? false;
                var FaireNvidia = CheckBoxnVidia.IsChecked ?? false;
                var FaireLogWindows = CheckBoxLogWindows.IsChecked ?? false;

                try
                {
                    // Categories are cleaned one after another off the UI thread, and any
                    // exception from the worker is dropped by the empty catch.
                    await Task.Run(() =>
                    {
                        if (FaireWindowsUpdate)
                        {
                            NettoyerCategorie(ClassGlobals.ListeFichiersWU, ClassGlobals.ListeDossiersWU, ProgressBarWindowsUpdate);
                        }

                        if (FaireTemp)
                        {
                            NettoyerCategorie(ClassGlobals.ListeFichiersTemp, ClassGlobals.ListeDossiersTemp, ProgressBarTemp);
                        }

                        if (FaireNvidia)
                        {
                            NettoyerCategorie(ClassGlobals.ListeFichiersnVidia, ClassGlobals.ListeDossiersnVidia, ProgressBarnVidia);
                        }

                        if (FaireLogWindows)
                        {
                            NettoyerCategorie(ClassGlobals.ListeFichiersLogWindows, ClassGlobals.ListeDossiersLogWindows, ProgressBarLogWindows);
                        }
                    });
                }
                catch (Exception)
                {
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                    ButtonNettoyage.IsEnabled = true;
                    // Rescanning refreshes the total, which is then compared against the
                    // empty-total text to decide whether anything remains.
                    ClassNettoyage.Scanner();

                    // A rescanned total of exactly this text means nothing is left, so the button
                    // is disabled; any other text means some items could not be deleted.
                    if (TextBlockTailleTotale.Text == "Taille totale à supprimer : 0 octet")
                    {
                        ButtonNettoyage.IsEnabled = false;
                    }
                    else
                    {
                        MessageBox.Show("Nettoyage terminé !\nIl reste des fichiers à supprimer mais ceux-ci ne peuvent être supprimés pour le moment.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each file, then each folder with its contents, ignoring failures item by item.
        /// Runs on a worker thread, so the progress bar is only changed through Dispatcher.Invoke.
        /// </summary>
        private void NettoyerCategorie(List<string> Fichiers, List<string> Dossiers, System.Windows.Controls.ProgressBar ProgressBar)
        {
            var TotalFichiers = Fichiers.Count;
            var TotalDossiers = Dossiers.Count;

            if (ProgressBar != null)
            {
                Dispatcher.Invoke(() => 
                {
                    ProgressBar.Maximum = TotalFichiers;
                    ProgressBar.Value = 0;
                });
            }

            for (var I = 0; I < TotalFichiers; I++)
            {
                try 
                { 
                    File.Delete(Fichiers[I]); 
                } 
                catch 
                { 
                }
                if (ProgressBar != null) 
                { 
                    Dispatcher.Invoke(() => ProgressBar.Value = I + 1); 
                }
            }

            // Folder deletions do not move the progress bar.
            for (var I = 0; I < TotalDossiers; I++)
            {
                try 
                { 
                    System.IO.Directory.Delete(Dossiers[I], true); 
                } 
                catch 
                { 
                }
            }

            // Both lists are emptied even when some deletions failed.
            Fichiers.Clear();
            Dossiers.Clear();
        }
    }
}
