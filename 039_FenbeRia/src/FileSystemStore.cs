/*
 * Persists requests as XML files in one directory and reads them back one at a time. Persist
 * writes each request to a randomly named ".req" file. RetrieveFirst deserializes the first such
 * file and remembers which file it came from. Delete or MarkAsDiscarded then uses that memory to
 * remove the file or rename it to ".dsc".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TelteBex;
using BraviNor;

namespace FenbeRia
{
    public class FileSystemStore<TRequest> : IStore<TRequest> where TRequest : RequestBase
    {
        public const string RequestFileSuffix = "req";
        public const string DiscardedRequestFileSuffix = "dsc";
        public const string RequestFilePatternFilter = "*." + RequestFileSuffix;

        private readonly ILogWriter m_Logger;
        private readonly string m_StoreDir;

        /// <summary>
        /// Maps each request returned by RetrieveFirst to its file path. Delete and MarkAsDiscarded
        /// ignore any request that is not a key here.
        /// </summary>
        private readonly Dictionary<TRequest, string> m_RequestMapping = new Dictionary<TRequest, string>();

        public FileSystemStore(string storeDir, ILogWriter logger)
        {
            m_StoreDir = storeDir;
            m_Logger = logger;
            Directory.CreateDirectory(m_StoreDir);
        }

        /// <summary>
        /// Returns null when the directory holds no ".req" files or reading fails. Until the file
        /// is deleted or discarded, a later call reads the same file again.
        /// </summary>
        public TRequest RetrieveFirst()
        {
            var xmlSerializer = new XmlSerializer(typeof(TRequest));
            string[] storedRequests = GetStoredRequests();
            try
            {
                if (storedRequests.Length > 0)
                {
                    string fileName = storedRequests[0];
                    string filePath = Path.Combine(m_StoreDir, Path.GetFileName(fileName));
                    TRequest request = null;
                    using (FileStream fileToProcess = File.Open(filePath, FileMode.Open))
                    {
                        request = (TRequest)xmlSerializer.Deserialize(fileToProcess);
                        m_RequestMapping.Add(request, filePath);
                        fileToProcess.Close();
                    }

                    return request;
                }
            }
            catch (Exception ex)
            {
                m_Logger.WriteException("RetrieveFirst", ex);
                // XmlSerializer reports bad XML as InvalidOperationException. Renaming such a file
                // to ".dsc" drops it from the "*.req" filter, so it is not read again. Any failure
                // of that rename is swallowed.
                if (ex is InvalidOperationException && storedRequests.Length > 0)
                {
                    try
                    {
                        File.Move(storedRequests[0], Path.ChangeExtension(storedRequests[0], DiscardedRequestFileSuffix));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return null;
        }

        private string[] GetStoredRequests()
        {
            return Directory.GetFiles(m_StoreDir, RequestFilePatternFilter);
        }

        public void Delete(TRequest request)
        {
            if (request == null || !m_RequestMapping.ContainsKey(request))
            {
                return;
            }

            // Deletes the file first; the mapping is removed only after File.Delete returns, so an
            // exception there keeps the entry.
            File.Delete(m_RequestMapping[request]);
            m_RequestMapping.Remove(request);
        }

        public void MarkAsDiscarded(TRequest request)
        {
            if (request == null || !m_RequestMapping.ContainsKey(request))
            {
                return;
            }
            try
            {
                string oldFileName = m_RequestMapping[request];
                string newFileName = Path.ChangeExtension(oldFileName, DiscardedRequestFileSuffix);
                // If the move throws, the exception is swallowed and the mapping entry stays.
                File.Move(oldFileName, newFileName);
                m_RequestMapping.Remove(request);
            }
            catch (Exception)
            {
            }
        }

        public void Persist(TRequest request)
        {
            m_Logger.WriteCustom("Persisting request {0}.", request.ToString());
            try
            {
                // GetRandomFileName gives a name such as "k3x9q2ab.z7f"; changing its extension
                // yields "k3x9q2ab.req".
                string fileName = Path.ChangeExtension(Path.GetRandomFileName(), RequestFileSuffix);
                using (FileStream persistedFile = File.Create(Path.Combine(m_StoreDir, fileName)))
                {
                    var xmlSerializer = new XmlSerializer(typeof(TRequest));
                    xmlSerializer.Serialize(persistedFile, request);
                    persistedFile.Close();
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged; Persist returns normally, so the caller cannot tell
                // the request was not stored.
                m_Logger.WriteException("Persist", ex);
            }
        }

        public void Dispose()
        {
            // noop
        }
    }
}
