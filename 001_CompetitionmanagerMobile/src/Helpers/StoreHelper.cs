/*
 * Saves, lists, deletes and copies tournaments as JSON files, one per tournament and named after
 * it. Every read and write uses the same serializer settings. A copy is therefore made by
 * serializing and reading back, which gives a new object graph that shares nothing with the
 * original. A file is found only through the tournament's Name, so the name is its key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CompetitionmanagerMobile
{
    /// <summary>
    /// Speichert jedes Turnier als JSON-Datei (Name des Turniers) im Ordner "Tuniere" der lokalen App-Daten.
    /// </summary>
    public static class StoreHelper
    {
        // Konkrete Typen zurück, gemeinsame Objekte (Teams, Gruppen, Spiele) bleiben gemeinsam, Standardlisten werden ersetzt.
        private static JsonSerializerSettings Einstellungen
        {
            get
            {
                // A new settings object is built on each access.
                // PreserveReferencesHandling.Objects writes $id/$ref markers, so a team referenced
                // by several games is read back as one object rather than several copies.
                return new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                };
            }
        }

        private static string Ordner
        {
            get
            {
                // The Create option makes the application-data folder if it is missing.
                // CreateDirectory then adds the subfolder and does nothing if it already exists,
                // so this check runs on every access.
                string ordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Tuniere");
                Directory.CreateDirectory(ordner);
                return ordner;
            }
        }

        private static string Datei(string Name)
        {
            return Path.Combine(Ordner, Name + ".json");
        }

        private static string Schreiben(Tunier tunier)
        {
            // Passing typeof(Tunier) as the declared type lets TypeNameHandling.Auto write the
            // root's runtime type whenever it differs from Tunier, and Lesen needs that to
            // recreate the same type.
            return JsonConvert.SerializeObject(tunier, typeof(Tunier), Einstellungen);
        }

        private static Tunier Lesen(string json)
        {
            return JsonConvert.DeserializeObject<Tunier>(json, Einstellungen);
        }

        public static List<object> AlleTuniereAuslesen()
        {
            List<object> tuniere = new List<object>();
            // Sorting by path lists tournaments alphabetically by name. A file that is not valid
            // JSON makes the whole listing throw.
            foreach (string datei in Directory.GetFiles(Ordner, "*.json").OrderBy(x => x))
            {
                tuniere.Add(Lesen(File.ReadAllText(datei)));
            }
            return tuniere;
        }

        public static void TunierSpeichern(Tunier tunier)
        {
            // WriteAllText replaces an existing file, so saving under a name already in use
            // overwrites that tournament.
            File.WriteAllText(Datei(tunier.Name), Schreiben(tunier));
        }

        public static void RemoveTunier(Tunier tunier)
        {
            File.Delete(Datei(tunier.Name));
        }

        /// <summary>
        /// Speichert eine Kopie unter dem ersten freien Namen "Name 2", "Name 3", ...
        /// </summary>
        public static void TunierKopieren(Tunier tunier)
        {
            Tunier kopie = Lesen(Schreiben(tunier));
            // Example: for "Cup" with "Cup 2.json" already present, the loop stops at 3 and the
            // copy is saved as "Cup 3". The original keeps its name and file.
            int i = 2;
            while (File.Exists(Datei(tunier.Name + " " + i)))
            {
                i++;
            }
            kopie.Name = tunier.Name + " " + i;
            TunierSpeichern(kopie);
        }
    }
}
