// Stand-in for serz.exe, the converter that ships with the game (a host program that is not rebuilt here).
// Written from the calls in Form1.cs alone: "serz.exe <folder>\Scenarios.bin" writes <folder>\Scenarios.xml
// beside it, and "serz.exe <folder>\Scenarios.xml" writes <folder>\Scenarios.bin beside it.
// Its .bin is this stand-in's own encoding, the XML text gzipped, not the game's format.
// It goes into the game's install folder, where the package manager looks for it.

using System;
using System.IO;
using System.IO.Compression;

namespace Serz
{
	public class Program
	{
		static void Main(string[] args)
		{
			string source = args[0];
			bool toXML = source.EndsWith(".bin", StringComparison.OrdinalIgnoreCase);
			string target = source.Substring(0, source.Length - 3) + (toXML ? "xml" : "bin");
			using (FileStream input = File.OpenRead(source))
			using (FileStream output = File.Create(target))
			{
				if (toXML)
				{
					using (GZipStream unzipped = new GZipStream(input, CompressionMode.Decompress))
					{
						unzipped.CopyTo(output);
					}
				}
				else
				{
					using (GZipStream zipped = new GZipStream(output, CompressionMode.Compress))
					{
						input.CopyTo(zipped);
					}
				}
			}
		}
	}
}
