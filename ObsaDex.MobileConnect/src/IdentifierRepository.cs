/*
 * Persists issued identifiers one per line in a text file in a folder under roaming application
 * data. Add appends a line, Verify looks for an exact whole-line match, and ClearAll deletes the
 * file. Every call resolves the path afresh and creates the folder if it is missing.
 */
using System;
using System.IO;

namespace ObsaDex.MobileConnect {
    public class IdentifierRepository : IIdentifierRepository {
        public bool Verify(string id)
        {
            var dataStorePath = GetDataStorePath();
            if (!File.Exists(dataStorePath)) {
                return false;
            }

            // Reads the whole file on each check, so cost grows with the number of ids added;
            // matching is exact and case-sensitive.
            var lines = File.ReadAllLines(dataStorePath);
            return Array.Exists(lines, item => item == id);
        }

        public void Add(string id) {
            var dataStorePath = GetDataStorePath();
            // Both branches leave the id on its own line, which the whole-line match in Verify
            // depends on.
            if (!File.Exists(dataStorePath)) {
                using (var sw = File.CreateText(dataStorePath)) {
                    sw.WriteLine(id);
                }
            } else {
                using (var w = File.AppendText(dataStorePath)) {
                    w.WriteLine(id);
                }
            }
        }

        public void ClearAll() {
            // File.Delete does nothing when the file is absent, so clearing twice is harmless.
            File.Delete(GetDataStorePath());
        }

        private static string GetDataStorePath() {
            var dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex\\SOLVOFENConnect");
            if (!Directory.Exists(dataDir)) {
                Directory.CreateDirectory(dataDir);
            }
            return Path.Combine(dataDir, "QRCodeIdentifiers.txt");
        }

    }
}
