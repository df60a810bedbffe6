/*
 * Describes a Windows logical disk and lists all of them through the WMI class Win32_LogicalDisk.
 * Each disk is built only when the sequence is enumerated. Missing WMI values become null strings,
 * or Unknown for the drive type.
 */
using System.Management;
using System.Runtime.Versioning;

namespace PhotoCopy;

public class LogicalDisk
{
	public LogicalDisk(string deviceId, string description, string volumeSerialNumber, DriveTypeEnum driveType)
	{
		DeviceId = deviceId;
		Description = description;
		VolumeSerialNumber = volumeSerialNumber;
		DriveType = driveType;
	}

	public string DeviceId { get; }
	public string Description { get; }
	public string VolumeSerialNumber { get; }
	public DriveTypeEnum DriveType { get; }
	public override string ToString()
	{
		// Uses reflection to join every public property value with commas.
		return string.Join(", ", GetType().GetProperties().Select(property => property.GetValue(this, null)));
	}

	[SupportedOSPlatform("windows")]
	public static IEnumerable<LogicalDisk> GetDisks()
	{
		var disks = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk").Get().Cast<ManagementObject>();
		foreach (var item in disks)
		{
			yield return new(
				item["DeviceID"]?.ToString(),
				item["Description"]?.ToString(),
				item["VolumeSerialNumber"]?.ToString(),
				(LogicalDisk.DriveTypeEnum)(Convert.ToInt32(item["DriveType"] ?? 0))
			);
		}
	}

	/// <summary>
	/// Follows the Win32 DriveType numbering from 0, so a WMI value of 2 maps to Removable.
	/// </summary>
	public enum DriveTypeEnum
	{
		Unknown,
		NoRootDirectory,
		Removable,
		Fixed,
		Network,
		CdRom,
		Ram
	}
}
