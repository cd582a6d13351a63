// Stand-in for the Downloader library (bezzad/Downloader): DownloadService, DownloadConfiguration and
// RequestConfiguration as the program calls them. Files are downloaded with HttpClient; progress and
// completion are raised as events.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Downloader
{
    public class RequestConfiguration
    {
        public string Accept { get; set; }
        public WebHeaderCollection Headers { get; set; }
        public bool KeepAlive { get; set; }
        public Version ProtocolVersion { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public IWebProxy Proxy { get; set; }
    }

    public class DownloadConfiguration
    {
        /// <summary>
        /// ParallelCount and ParallelDownload are kept but never read here: the whole file comes
        /// over one request, whereas the library splits it into parallel chunks when
        /// ParallelDownload is set.
        /// </summary>
        public int ParallelCount { get; set; }
        public bool ParallelDownload { get; set; }
        /// <summary>Further attempts after a failed one.</summary>
        public int MaxTryAgainOnFailover { get; set; }
        /// <summary>Deletes the partly written file when the download fails or is cancelled.</summary>
        public bool ClearPackageOnCompletionWithFailure { get; set; }
        public RequestConfiguration RequestConfiguration { get; set; } = new RequestConfiguration();
    }

    /// <summary>
    /// Downloads one file at a time into a path. The parts are fetched in one stream.
    /// </summary>
    public class DownloadService : IDisposable
    {
        private readonly DownloadConfiguration m_configuration;
        private readonly HttpClient m_client;
        private CancellationTokenSource m_cancel;
        private TaskCompletionSource<bool> m_pause;

        public event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;
        public event EventHandler<ProgressChangedEventArgs> DownloadProgressChanged;

        public bool IsBusy { get; private set; }

        public DownloadService(DownloadConfiguration configuration)
        {
            m_configuration = configuration;
            RequestConfiguration request = configuration.RequestConfiguration;
            var handler = new HttpClientHandler
            {
                UseDefaultCredentials = request.UseDefaultCredentials,
                Proxy = request.Proxy,
                UseProxy = request.Proxy != null
            };
            m_client = new HttpClient(handler);
        }

        /// <summary>
        /// Downloads address into fileName and raises DownloadFileCompleted before the task ends;
        /// a failure is reported there as Error, not thrown.
        /// </summary>
        public async Task DownloadFileTaskAsync(string address, string fileName)
        {
            IsBusy = true;
            m_cancel = new CancellationTokenSource();
            Exception error = null;
            bool cancelled = false;
            // Each try starts the whole file over from byte 0, since DownloadAsync opens it with
            // FileMode.Create, and the next try follows at once. MaxTryAgainOnFailover 2 allows 3
            // tries in all. The library instead retries chunk by chunk.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    await DownloadAsync(address, fileName, m_cancel.Token).ConfigureAwait(false);
                    error = null;
                    break;
                }
                catch (OperationCanceledException) when (m_cancel.IsCancellationRequested)
                {
                    cancelled = true;
                    break;
                }
                catch (Exception ex)
                {
                    error = ex;
                    if (attempt >= m_configuration.MaxTryAgainOnFailover)
                    {
                        break;
                    }
                }
            }
            if ((error != null || cancelled) && m_configuration.ClearPackageOnCompletionWithFailure && File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            IsBusy = false;
            DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, cancelled, null));
        }

        private async Task DownloadAsync(string address, string fileName, CancellationToken token)
        {
            RequestConfiguration config = m_configuration.RequestConfiguration;
            var request = new HttpRequestMessage(HttpMethod.Get, address);
            if (config.ProtocolVersion != null)
            {
                request.Version = config.ProtocolVersion;
            }
            request.Headers.ConnectionClose = !config.KeepAlive;
            if (config.Headers != null)
            {
                foreach (string name in config.Headers.AllKeys)
                {
                    request.Headers.TryAddWithoutValidation(name, config.Headers[name]);
                }
            }
            if (!string.IsNullOrEmpty(config.Accept))
            {
                request.Headers.TryAddWithoutValidation("Accept", config.Accept);
            }

            using (HttpResponseMessage response = await m_client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                long? total = response.Content.Headers.ContentLength;
                using (Stream input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var output = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[81920];
                    long received = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                        received += read;
                        // The percent is a truncated whole number and is 0 when the server sends
                        // no length. For example, 40960 of 100000 bytes gives 40. The library
                        // raises DownloadProgressChangedEventArgs instead, which also carries byte
                        // counts and speed.
                        int percent = total > 0 ? (int)(received * 100 / total.Value) : 0;
                        DownloadProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent, null));

                        TaskCompletionSource<bool> pause = m_pause;
                        if (pause != null)
                        {
                            await pause.Task.ConfigureAwait(false);
                        }
                        token.ThrowIfCancellationRequested();
                    }
                }
            }
        }

        public void Pause()
        {
            if (m_pause == null)
            {
                m_pause = new TaskCompletionSource<bool>();
            }
        }

        public void Resume()
        {
            TaskCompletionSource<bool> pause = m_pause;
            m_pause = null;
            pause?.TrySetResult(true);
        }

        public void CancelAsync()
        {
            m_cancel?.Cancel();
            Resume();
        }

        public void Dispose()
        {
            m_cancel?.Cancel();
            Resume();
            m_client.Dispose();
        }
    }
}
