/*
 * Maps the text of a clicked label to a Windows command and hands that command to the shell, so
 * one lookup serves every label that names a program. The label text must match a key exactly. If
 * the text matches no key, nothing happens. If the program fails to start, a message box shows the
 * error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace RapidTools
{
    /// <summary>
    /// Starts the Windows program behind a label of the main window or of the tools window. The
    /// label's text is the key, so the table must match the labels.
    /// </summary>
    internal class ClassApplis
    {
        /// <summary>
        /// The default comparer is ordinal, so case and accents must match the label exactly:
        /// "Défragmenteur" is found, but "Defragmenteur" or "powershell" is not. The values mix
        /// .exe, .msc and .cpl names.
        /// </summary>
        private static readonly Dictionary<string, string> Applications = new Dictionary<string, string>
        {
            ["Panneau de configuration"] = "control.exe",
            ["Gestionnaire des tâches"] = "taskmgr.exe",
            ["Invite de commandes"] = "cmd.exe",
            ["PowerShell"] = "powershell.exe",
            ["Éditeur du Registre"] = "regedit.exe",
            ["Services"] = "services.msc",
            ["Observateur d'événements"] = "eventvwr.msc",
            ["Gestion de l'ordinateur"] = "compmgmt.msc",
            ["Gestion des disques"] = "diskmgmt.msc",
            ["Nettoyage de disque"] = "cleanmgr.exe",
            ["Défragmenteur"] = "dfrgui.exe",
            ["Pare-feu Windows"] = "firewall.cpl",
            ["Programmes et fonctionnalités"] = "appwiz.cpl",
            ["Options d'alimentation"] = "powercfg.cpl",
            ["Connexions réseau"] = "ncpa.cpl",
            ["Propriétés système"] = "sysdm.cpl",
            ["Configuration du système"] = "msconfig.exe",
            ["Moniteur de ressources"] = "resmon.exe",
            ["Analyseur de performances"] = "perfmon.exe",
            ["Planificateur de tâches"] = "taskschd.msc",
            ["Utilisateurs et groupes locaux"] = "lusrmgr.msc",
            ["Éditeur de stratégie de groupe"] = "gpedit.msc",
            ["Outil de diagnostic DirectX"] = "dxdiag.exe",
            ["Connexion Bureau à distance"] = "mstsc.exe",
            ["Table des caractères"] = "charmap.exe",
            ["Clavier visuel"] = "osk.exe",
            ["Bloc-notes"] = "notepad.exe",
            ["Calculatrice"] = "calc.exe",
            ["Gestionnaire de périphériques"] = "devmgmt.msc",
            ["Informations système"] = "msinfo32.exe",
        };

        /// <summary>
        /// An unknown name starts nothing; a program that fails to start shows the error.
        /// </summary>
        public void ShowApplications(string Appli)
        {
            // TryGetValue avoids a KeyNotFoundException for unknown text, so this path returns
            // quietly.
            if (!Applications.TryGetValue(Appli, out string? Commande)) return;

            try
            {
                // UseShellExecute is false by default on .NET Core, and only the shell can open
                // .msc and .cpl files, which are not executables. Without this flag, only the .exe
                // entries could start.
                Process.Start(new ProcessStartInfo(Commande) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // The message box shows the exception text, for example when the command cannot be
                // found on this machine.
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
