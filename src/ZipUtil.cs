using System.IO;
using System.IO.Compression;

/// <summary>
/// Unpacks a zip archive into a folder, replacing files already there.
/// </summary>
public class ZipUtil
{
	public static void Unzip(string zipFilePath, string location)
	{
		Directory.CreateDirectory(location);
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
