/*
 * Declares eight interfaces with no members and two plain data classes. DocumentInfo carries a
 * file path, a title and an integer width and height, with no checks on any value.
 * StringListContainer wraps a list of strings that starts out empty rather than null.
 */
using System.Collections.Generic;

namespace SnagitCommonDotNet.Outputs
{
    public interface IBuiltInOutputHandler
    {
    }

    public interface IImportController
    {
    }

    public interface IOutputController
    {
    }

    public interface IOutputIdProvider
    {
    }

    public interface IOutputInstallerInterop
    {
    }

    public interface IOutputManagerInterop
    {
    }

    public interface IOutputterInterop
    {
    }

    public interface ISharingStateInterop
    {
    }

    public class DocumentInfo
    {
        public string FilePath { get; set; }
        public string Title { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class StringListContainer
    {
        /// <summary>
        /// The initializer means a new container can be added to at once; Items is null only if a
        /// caller assigns null.
        /// </summary>
        public List<string> Items { get; set; } = new List<string>();
    }
}
