/*
 * Edits the key list kept in Clés.txt next to the executable. The constructor loads the file as
 * UTF-8 into the text box, showing a warning and leaving the box empty if reading fails. Saving
 * overwrites the file, asks the main window's Class1 to reload the keys, then closes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using WpfApp1;

namespace RapidTools
{
    public partial class WindowCle : Window
    {
        public WindowCle()
        {
            InitializeComponent();
            try
            {
                using (StreamReader SR = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Clés.txt"), Encoding.UTF8))
                {
                    TextBoxCle.Text = SR.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ButtonEnregistrerCles_Click(object sender, RoutedEventArgs e)
        {
            string Chemin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Clés.txt");

            try
            {
                File.WriteAllText(Chemin, TextBoxCle.Text, Encoding.UTF8);
                // The keys are reloaded only after a successful write; if the write fails, the
                // window stays open with the text still in it.
                RapidTools.MainWindow.Instance?.Class1.ChargeCles();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur lors de l'enregistrement : " + ex.Message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
