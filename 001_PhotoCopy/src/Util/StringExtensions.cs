/*
 * Formats byte counts with a fitting unit, and file counts with a singular or plural noun.
 */
namespace PhotoCopy.Util;

public static class StringExtensions
{
	public static string ToSizeText(this long sizeBytes)
	{
		if (sizeBytes.ToSizeTextWithUnit(1, "Bytes", out var sizeText))
		{
			return sizeText;
		}
		if (sizeBytes.ToSizeTextWithUnit(1024, "kBytes", out sizeText))
		{
			return sizeText;
		}
		if (sizeBytes.ToSizeTextWithUnit(1024 * 1024, "MBytes", out sizeText))
		{
			return sizeText;
		}
		if (sizeBytes.ToSizeTextWithUnit(1024 * 1024 * 1024, "GBytes", out sizeText))
		{
			return sizeText;
		}

		return $"{sizeBytes:N0} Bytes";
	}

	public static string NoOfFilesFormatted(this int noOfFiles)
	{
		return $"{noOfFiles} {(noOfFiles == 1 ? "file" : "files")}";
	}

	private static bool ToSizeTextWithUnit(this long sizeBytes, long multiplier, string unitText, out string sizeText)
	{
		// A unit applies from 10 up to 10240 of it, and bytes are tried first. So 5000 gives
		// "5,000 Bytes" and 20480 gives "20 kBytes". Values under 10 bytes or above 10240 GBytes
		// fall back to plain bytes, and N0 rounds to whole units.
		if (sizeBytes >= 10 * multiplier && sizeBytes <= 10 * 1024 * multiplier)
		{
			sizeText = $"{sizeBytes / (double)multiplier:N0} {unitText}";
			return true;
		}

		sizeText = null;
		return false;
	}
}
