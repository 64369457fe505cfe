/*
 * Creates a standardized F3 channel, prints its Data through two reference types, then waits for a
 * key.
 */
using System;
using EEG.Data;

namespace EEG.Engine {
	class Program {

		// Data Channel test
		static void Main(string[] args) {
			StandardizedDataChannel dataCh = new StandardizedDataChannel(ChannelName.F3, 4000);

			Channel dCh = dataCh;
			// Printing both shows whether Data reads the same through the Channel reference as
			// through the derived type.
			Console.WriteLine("Data: {0}\nData: {1}", dCh.Data, dataCh.Data);
			Console.ReadKey();
		}
	}
}
