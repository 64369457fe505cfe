/*
 * Opens the CSV file named by the first argument, or a fixed default path, reads all rows, and
 * prints each field followed by a separator.
 */
using Utils;
using System;

namespace CSVImporterTestProject
{
    class Program
    {
        static void Main(string[] args)
        {
            var importer = new CSVImporter();

			importer.OpenFile(args.Length > 0 ? args[0] : @"C:\Projects\P7\zendano\data\logs\dhil-N-17-10-13.csv");
			var rows = importer.ReadAll();
			for (var i = 0; i < rows.Count; i++)
			{
				var r = rows[i];
				for (var j = 0; j < r.Length; j++)
				{
					Console.Write("{0} -- ", r[j]);
				}
				Console.WriteLine();
			}
            // Blocks on console input so the output stays visible before exit.
            Console.Read();
        }
    }
}
