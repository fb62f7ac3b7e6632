/*
 * Holds server file paths plus an Auto flag, counted as empty only when Auto is off and no path is
 * listed; Apply copies another instance's state into this one.
 */
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid.Modules.DocCreation.Models
{
    public class RKDFilesData
    {
        public List<string> FileServerPaths { get; } = new List<string>();
        public bool Auto { get; set; }

        public bool IsEmpty => !Auto && !FileServerPaths.Any();

        public RKDFilesData() { }

        public RKDFilesData(bool auto, IEnumerable<string> fileServerPaths)
        {
            Auto = auto;

            FileServerPaths.AddRange(fileServerPaths);
        }

        public void Apply(RKDFilesData data)
        {
            Auto = data.Auto;

            // Clearing first makes Apply a replacement rather than an append, and the getter-only
            // list object is reused, so anyone holding it sees the new paths.
            FileServerPaths.Clear();
            FileServerPaths.AddRange(data.FileServerPaths);
        }

        /// <summary>
        /// Uses the base hash, so two instances with equal contents still hash by reference.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
