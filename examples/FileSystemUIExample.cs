using System;
using System.Linq;
using FileSystemUI.ViewModels;

namespace Examples
{
	/// <summary>
	/// The cloud-drive dialog's list rows (FileSystemUI): <c>filesystemui &lt;name&gt; &lt;bytes&gt; &lt;date&gt; ...</c> puts those files
	/// in a folder node as a drive plug-in's import manager does and prints the name, size and date columns the dialog shows.
	/// The dialog window itself is WPF and doesn't run under Mono.
	/// </summary>
	public static class FileSystemUIExample
	{
		public static int Run(string[] args)
		{
			var folder = new FileSystemFolderViewModel(FileSystemFolderViewModel.FolderNameID.MYDRIVE, "root", FileSystemFolderViewModel.FileType.Folder, null, null);
			for (int i = 0; i < args.Length; i += 3)
			{
				folder.Items.Add(new FileSystemFolderViewModel(args[i], "id" + i, FileSystemFolderViewModel.FileType.File, args.ElementAtOrDefault(i + 1), args.ElementAtOrDefault(i + 2)));
			}
			Console.WriteLine($"{folder.Name} ({folder.Items.Count} files)");
			foreach (var file in folder.Items)
			{
				Console.WriteLine($"  {file.Name}\t{file.FormattedFileSize}\t{file.FormattedLastModifiedDate}");
			}
			return 0;
		}
	}
}
