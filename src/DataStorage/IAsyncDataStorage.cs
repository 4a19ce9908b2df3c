using System.Collections.Generic;

namespace DataStorage
{
		/// <summary>
		/// Settings of the platform dependent asynchronous data writer. It is important to know that different platforms
		/// use container names differently. Keep this in mind when writing files.
		/// </summary>
    public interface IAsyncDataStorage
    {
#region High priority things. 

        /// <summary>
        /// A caller can poll this before starting a new request.
        /// </summary>
        bool isBusy();

				/// <summary>
				/// The id is nullable; what null selects is decided by the implementation.
				/// </summary>
				bool ClearUser(int? userId);
        void ClearData();

        void SetDescriptionForFiles(string file1, string file2);
#endregion

        /// <summary>
        /// onFinished reports the outcome as a SaveResult. A null containerName selects the
        /// implementation's default container.
        /// </summary>
        void WriteFile(string file, byte[] data, StorageCallback onFinished, string containerName = null);
				/// <summary>
				/// Writes two files under one request, with a single callback for both.
				/// </summary>
				void WriteFile2(string file, byte[] data, string file2, byte[] data2, StorageCallback onFinished, string containerName = null); 
        void DeleteFile(string file, StorageCallback onFinished, string containerName = null);
        
        /// <summary>
        /// Retrieve and Read variants are asynchronous; their results come back through GetData,
        /// GetAllData and GetAllFiles afterwards.
        /// </summary>
        void RetrieveAllFiles(StorageCallback onFinished, string containerName = null);
        void ReadFile(string file, StorageCallback onFinished, string containerName = null);
        void ReadAllFiles(StorageCallback onFinished, string containerName = null);

        bool Exists(string file, string containerName = null);

        /// <summary>
        /// Synchronous accessor for data already read; it does not take a callback.
        /// </summary>
        byte[] GetData(string file, string containerName = null);
        Dictionary<string, byte[]> GetAllData(string containerName = null);

        List<string> GetAllFiles(string containerName = null); 
    }
}
