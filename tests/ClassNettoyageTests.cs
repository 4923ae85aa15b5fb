/*
 * Tests ClassNettoyage's folder scan and size formatting against a temporary folder tree. The
 * ClassGlobals lists are static and outlive a single test, so each test clears the ones it checks.
 * FindFile's second argument chooses which category's lists receive the results.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RapidTools;
using Xunit;

namespace RapidTools.Tests
{
    public class ClassNettoyageTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets a new temp folder, which Dispose
        /// deletes recursively.
        /// </summary>
        private readonly string Racine = Directory.CreateTempSubdirectory("RapidTools").FullName;

        public void Dispose() => Directory.Delete(Racine, true);

        /// <summary>
        /// Writes a zero-filled file of Octets bytes at a path relative to Racine, creating parent
        /// folders, and returns the full path.
        /// </summary>
        private string Creer(string Chemin, int Octets)
        {
            string Fichier = Path.Combine(Racine, Chemin);
            Directory.CreateDirectory(Path.GetDirectoryName(Fichier)!);
            File.WriteAllBytes(Fichier, new byte[Octets]);
            return Fichier;
        }

        [Fact]
        public void FindFileRecordsEachFileAndFolderOfTheTreeOnce()
        {
            // The files sit at three depths to prove recursion, and their sizes add up:
            // 10+20+30+40 = 100.
            string[] Fichiers = { Creer("a.tmp", 10), Creer("b.log", 20), Creer(Path.Combine("x", "c.tmp"), 30), Creer(Path.Combine("x", "y", "d.tmp"), 40) };
            ClassGlobals.ListeFichiersTemp.Clear();
            ClassGlobals.ListeDossiersTemp.Clear();
            ClassGlobals.TailleTemp = 0;

            ClassNettoyage.FindFile(Racine, "Dossier %temp%");

            Assert.Equal(Fichiers.OrderBy(F => F), ClassGlobals.ListeFichiersTemp.OrderBy(F => F));
            // Only subfolders are recorded, not the scanned root itself.
            Assert.Equal(new[] { Path.Combine(Racine, "x"), Path.Combine(Racine, "x", "y") }, ClassGlobals.ListeDossiersTemp.OrderBy(D => D));
            Assert.Equal(100, ClassGlobals.TailleTemp);
        }

        [Fact]
        public void FindFileRecordsNothingForTheRecycleBinAMissingPathOrAnUnknownChoice()
        {
            Creer(Path.Combine("$RECYCLE.BIN", "a.tmp"), 10);
            Creer(Path.Combine("x", "b.tmp"), 10);
            ClassGlobals.ListeFichiersWU.Clear();
            ClassGlobals.ListeDossiersWU.Clear();
            ClassGlobals.ListeFichiersTemp.Clear();
            ClassGlobals.ListeDossiersTemp.Clear();
            ClassGlobals.ListeFichiersnVidia.Clear();
            ClassGlobals.ListeDossiersnVidia.Clear();
            ClassGlobals.ListeFichiersLogWindows.Clear();
            ClassGlobals.ListeDossiersLogWindows.Clear();

            // These three calls must add nothing: a recycle-bin folder, a path that does not
            // exist, and an unknown category name.
            ClassNettoyage.FindFile(Path.Combine(Racine, "$RECYCLE.BIN"), "Windows Update");
            ClassNettoyage.FindFile(Path.Combine(Racine, "absent"), "Windows Update");
            ClassNettoyage.FindFile(Racine, "Autre");

            Assert.Empty(ClassGlobals.ListeFichiersWU.Concat(ClassGlobals.ListeDossiersWU)
                .Concat(ClassGlobals.ListeFichiersTemp).Concat(ClassGlobals.ListeDossiersTemp)
                .Concat(ClassGlobals.ListeFichiersnVidia).Concat(ClassGlobals.ListeDossiersnVidia)
                .Concat(ClassGlobals.ListeFichiersLogWindows).Concat(ClassGlobals.ListeDossiersLogWindows));
        }

        /// <summary>
        /// The cases check both sides of each boundary: 1023 stays in bytes, 1024 becomes Ko, and 0
        /// and 1 use the singular "octet".
        /// </summary>
        [Theory]
        [InlineData(0, "0 octet")]
        [InlineData(1, "1 octet")]
        [InlineData(1023, "1023 octets")]
        [InlineData(1024, "1,00 Ko")]
        [InlineData(1024 * 1024, "1,00 Mo")]
        [InlineData(1024L * 1024 * 1024, "1,00 Go")]
        public void ConversionChoosesTheUnitAtEach1024Boundary(long Octets, string Attendu)
        {
            // With fr-FR the decimal separator is a comma, which gives "1,00 Ko".
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            Assert.Equal(Attendu, ClassNettoyage.Conversion(Octets));
        }
    }
}
