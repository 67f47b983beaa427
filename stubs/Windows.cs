// Stands in for the Windows Runtime's storage and picker APIs, which run only on Windows: files on
// the local disk, with the console as the pickers' dialog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Foundation.Metadata
{
    public static class ApiInformation
    {
        public static bool IsTypePresent(string typeName)
        {
            return Type.GetType(typeName) != null;
        }

        public static bool IsMethodPresent(string typeName, string methodName)
        {
            return Type.GetType(typeName)?.GetMethod(methodName) != null;
        }
    }
}

namespace Windows.Storage
{
    public class StorageFile
    {
        internal StorageFile(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public Task<StorageFolder> GetParentAsync()
        {
            return Task.FromResult(new StorageFolder());
        }
    }

    public class StorageFolder
    {
        public StorageProvider Provider { get; } = new StorageProvider();
    }

    public class StorageProvider
    {
    }

    public static class FileIO
    {
        public static Task<string> ReadTextAsync(StorageFile file)
        {
            return Task.FromResult(File.ReadAllText(file.Path));
        }

        public static Task WriteTextAsync(StorageFile file, string contents)
        {
            File.WriteAllText(file.Path, contents);
            return Task.CompletedTask;
        }
    }

    public static class CachedFileManager
    {
        public static void DeferUpdates(StorageFile file)
        {
            // A file on the local disk has no provider to hold back.
        }

        public static Task<Provider.FileUpdateStatus> CompleteUpdatesAsync(StorageFile file)
        {
            return Task.FromResult(File.Exists(file.Path)
                ? Provider.FileUpdateStatus.Complete
                : Provider.FileUpdateStatus.Failed);
        }
    }
}

namespace Windows.Storage.Provider
{
    public enum FileUpdateStatus
    {
        Complete,
        Failed,
    }
}

namespace Windows.Storage.Pickers
{
    internal static class Dialog
    {
        // Asks until choose accepts a line, giving its path; an empty line or the end of input
        // cancels.
        public static Task<StorageFile> Ask(string title, IEnumerable<string> extensions,
            Func<string, string> choose)
        {
            while (true)
            {
                Console.Write(title + " (" + string.Join(" ", extensions) + "): ");
                string line = Console.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    return Task.FromResult<StorageFile>(null);
                }
                string path = choose(line);
                if (path != null)
                {
                    return Task.FromResult(new StorageFile(path));
                }
            }
        }
    }

    public class FileOpenPicker
    {
        public IList<string> FileTypeFilter { get; } = new List<string>();

        public Task<StorageFile> PickSingleFileAsync()
        {
            // A real picker offers only existing files of the filter's types.
            return Dialog.Ask("Open", FileTypeFilter, path =>
                File.Exists(path) && FileTypeFilter.Contains(Path.GetExtension(path)) ? path : null);
        }
    }

    public class FileSavePicker
    {
        public IDictionary<string, IList<string>> FileTypeChoices { get; } =
            new Dictionary<string, IList<string>>();

        public Task<StorageFile> PickSaveFileAsync()
        {
            var extensions = FileTypeChoices.Values.SelectMany(list => list).ToList();
            return Dialog.Ask("Save as", extensions, path =>
            {
                if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
                {
                    return null;
                }
                // As the real picker's default type does, the first choice names an untyped file.
                return extensions.Contains(Path.GetExtension(path))
                    ? path
                    : path + FileTypeChoices.Values.First()[0];
            });
        }
    }
}
