/*
 * Reads option data for the file services. LoadFromResource turns an embedded text resource into
 * an array of its non-empty lines. LoadFromXmlFile deserializes an XML file on disk into a given
 * type. Both methods wrap any failure in InfrastructureFileServiceException along with the
 * resource name or path. TaskExtension lets a pending line read be abandoned when cancellation is
 * requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Exceptions;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    internal abstract class FileValuesServiceBase
    {
        protected async Task<string[]> LoadFromResource(string fileName, CancellationToken cancellationToken) 
        {
            try
            {
                // The name uses the runtime type's namespace, so fileName "IpcModels" becomes
                // "<derived namespace>.Resources.IpcModels.txt". The resource must be embedded in
                // that type's assembly.
                string fullName = this.GetType().Namespace + ".Resources." + fileName + ".txt";
                List<string> result = new List<string>(128);
                using (Stream resStream = GetType().Assembly.GetManifestResourceStream(fullName))
                {
                    if (resStream == null)
                    {
                        // GetManifestResourceStream returns null for an unknown name. This
                        // exception is caught below and rewrapped with the file name.
                        throw new ArgumentException($"Unable to open resource stream {fullName}");
                    }

                    using (StreamReader strReader = new StreamReader(resStream))
                    {
                        while (!strReader.EndOfStream)
                        {
                            // Cancellation only stops waiting for the current line. It surfaces as
                            // TaskCanceledException, which the catch turns into
                            // InfrastructureFileServiceException.
                            string line = await strReader.ReadLineAsync().WithCancellation(cancellationToken).ConfigureAwait(true);
                            // Empty lines are skipped, so an empty resource yields an empty array.
                            if (!string.IsNullOrEmpty(line))
                            {
                                result.Add(line);
                            }
                        }

                        return result.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new InfrastructureFileServiceException(ex.Message, ex, fileName);
            }
        }

        protected static async Task<T> LoadFromXmlFile<T>(string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(stream))
                using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { Async = true }))
                {
                    // Moves past the XML declaration and any whitespace to the root element before
                    // the synchronous Deserialize call.
                    await reader.MoveToContentAsync().ConfigureAwait(false);
                    var serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                throw new InfrastructureFileServiceException(ex.Message, ex, path);
            }
        }
    }

    public static class TaskExtension
    {
        /// <summary>
        /// An already completed task is returned as it is. Otherwise the continuation rethrows the
        /// task's own result or exception, or is cancelled if the token fires first, while the
        /// underlying operation keeps running.
        /// </summary>
        public static Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken) =>
            (task ?? throw new ArgumentNullException(nameof(task))).IsCompleted ?
                task :
                task.ContinueWith(completedTask => completedTask.GetAwaiter().GetResult(), cancellationToken,
            TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
    }
}
