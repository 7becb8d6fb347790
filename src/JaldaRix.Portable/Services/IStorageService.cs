/*
 * Declares saving and loading streams by file name, each in two forms: awaited tasks, or callbacks
 * for success and failure.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace JaldaRix.Portable.Services
{
    public interface IStorageService
    {
        Task<bool> Save(Stream stream, string filename);
        void Save(Stream stream, string filename, Action onSuccess, Action onFailure);
        Task<Stream> Get(string filename);
        void Get(string filename, Action<Stream> onSuccess, Action onFailure);
    }
}
