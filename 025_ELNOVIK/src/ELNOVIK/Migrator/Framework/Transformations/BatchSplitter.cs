using System;
using System.Collections.Generic;
using System.Text;

namespace ELNOVIK.Migrator.Framework.Transformations
{
    /// <summary>
    /// Splits a script into the batches SQL Server runs one by one: a line holding only GO ends a
    /// batch. Empty batches are dropped.
    /// </summary>
    public static class BatchSplitter
    {
        public static IList<string> Split(string script)
        {
            var batches = new List<string>();
            var batch = new StringBuilder();
            foreach (var line in (script ?? string.Empty).Split('\n'))
            {
                if (string.Equals(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase))
                {
                    Add(batches, batch);
                    continue;
                }
                batch.Append(line).Append('\n');
            }
            Add(batches, batch);
            return batches;
        }

        private static void Add(List<string> batches, StringBuilder batch)
        {
            var text = batch.ToString().TrimEnd('\r', '\n');
            if (text.Trim().Length > 0)
                batches.Add(text);
            batch.Clear();
        }
    }
}
