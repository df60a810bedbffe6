/*
 * Pairs a source file with its target. The target FileInfo is built on the first access to Target
 * and reused after that, and an already known target is wrapped in the same lazy form.
 */
using PhotoCopy.Sources;
using System;
using System.IO;

namespace PhotoCopy;

public class TransferFile
{
	private readonly Lazy<FileInfo> targetFile;

	public FileInfoExternal Source { get; }
	public FileInfo Target => targetFile.Value;

	public TransferFile(FileInfoExternal sourceFile, FileInfo targetFile)
		: this(sourceFile, new Lazy<FileInfo>(() => targetFile))
	{ }

	public TransferFile(FileInfoExternal sourceFile, Lazy<FileInfo> targetFile)
	{
		Source = sourceFile;
		this.targetFile = targetFile;
	}
}
