// Stand-in for the third-party zip library (namespaces Resco.IO and Resco.IO.Zip): a zip archive
// file opened to be created or read, built on System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;

namespace Resco.IO.Zip
{
	public delegate void ProgressDelegate(object sender, string name, int percent);

	public enum ZipArchiveMode { Create, Open }

	public class ZipArchive
	{
		FileStream stream;
		List<string[]> added = new List<string[]>();
		List<ProgressDelegate> progress = new List<ProgressDelegate>();

		// Create makes a new (emptied) archive file, Open reads an existing one; the file stays open until Close.
		public ZipArchive(string path, ZipArchiveMode mode, FileShare share)
		{
			if (mode == ZipArchiveMode.Create)
				stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, share);
			else
				stream = new FileStream(path, FileMode.Open, FileAccess.Read, share);
		}

		// Queues a file for Update, stored under folder (root for "") by its own name; the flag changes
		// nothing here, as a single file is added.
		public void Add(string file, string folder, bool recurse, ProgressDelegate progressDelegate)
		{
			string name = Path.GetFileName(file);
			folder = folder.Replace('\\', '/').Trim('/');
			if (folder.Length > 0)
				name = folder + "/" + name;
			added.Add(new string[] { file, name });
			progress.Add(progressDelegate);
		}

		// Writes the archive with all added files.
		public void Update()
		{
			stream.SetLength(0);
			using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
			{
				for (int i = 0; i < added.Count; i++)
				{
					Report(progress[i], added[i][1], 0);
					System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, added[i][0], added[i][1]);
					Report(progress[i], added[i][1], 100);
				}
			}
			stream.Flush();
		}

		// Unpacks every entry under folder ("\\" for all) into destination, keeping subfolders; an entry
		// whose path leads out of destination (such as "../x") is left out.
		public void Extract(string folder, string destination, ProgressDelegate progressDelegate)
		{
			string root = Path.GetFullPath(destination).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string prefix = folder.Replace('\\', '/').Trim('/');
			if (prefix.Length > 0)
				prefix += "/";
			stream.Position = 0;
			using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read, true))
			{
				int done = 0;
				foreach (System.IO.Compression.ZipArchiveEntry entry in zip.Entries)
				{
					done++;
					if (!entry.FullName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
						continue;
					string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Substring(prefix.Length).Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar)));
					if (!target.StartsWith(root, StringComparison.Ordinal))
						continue;
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					if (entry.Name.Length > 0)
						System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, target, true);
					Report(progressDelegate, entry.FullName, done * 100 / zip.Entries.Count);
				}
			}
		}

		// Entries are written straight into the archive, so there are no temporary files to remove.
		public void CleanTemp()
		{
		}

		public void Close()
		{
			stream.Dispose();
		}

		void Report(ProgressDelegate d, string name, int percent)
		{
			if (d != null)
				d(this, name, percent);
		}
	}
}
