/*
 * A file with server and display names, optionally also at a local path.
 */
namespace PhoneBook.Core.BusinessLayer.Model
{
    public interface IFile
    {
        string ServerName { get; }
        string DisplayName { get; }
        long Size { get; }

        bool IsLocal { get; }
        string LocalPath { get; }
    }
}
