// Stand-in for the PCLStorage package: FileSystem.Current.LocalStorage is the folder "LocalStorage"
// of the data folder (see DataFolder.cs), on System.IO.
using System.IO;

namespace PCLStorage
{
    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
    }

    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage => new FileSystemFolder(System.IO.Path.Combine(Plugin.DataFolder.Path, "LocalStorage"));
    }
}
