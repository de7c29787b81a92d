using System;
using System.Collections.Generic;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A measuring procedure: its name and its measurements' names in the order they are taken.
    /// Saved as one file named by its id.
    /// </summary>
    public class Procedure
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public List<string> Measurements { get; set; } = new List<string>();

        public void Save() => ModelStore.Save(this, Id.ToString());

        public static List<Procedure> LoadAll() => ModelStore.LoadAll<Procedure>();
    }
}
