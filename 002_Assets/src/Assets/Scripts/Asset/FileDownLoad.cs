using System;
using System.IO;
using System.Net.Http;
using System.Threading;

/// <summary>
/// Downloads one file over HTTP on a thread; DownLoadManager polls IsDownLoading, Progress and Error.
/// </summary>
public class FileDownLoad
{
    private const int BufferSize = 16 * 1024;

    private static readonly HttpClient client = new HttpClient();

    private Thread thread;
    private CancellationTokenSource cancelSource;
    private volatile bool isDownLoading;
    private volatile bool isDone;
    private volatile string error;
    private long size;
    private long loadedSize;

    public bool IsDownLoading
    {
        get
        {
            return isDownLoading;
        }
    }

    public string Error
    {
        get
        {
            return error;
        }
    }

    public float Progress
    {
        get
        {
            if (isDone && error == null)
            {
                return 1f;
            }
            long all = Interlocked.Read(ref size);
            if (all <= 0)
            {
                return 0f;
            }
            return Math.Min(1f, (float)Interlocked.Read(ref loadedSize) / all);
        }
    }

    public void DownLoadFile(string url, string tmpPath)
    {
        error = null;
        isDone = false;
        size = 0;
        loadedSize = 0;
        cancelSource = new CancellationTokenSource();
        isDownLoading = true;

        CancellationToken token = cancelSource.Token;
        thread = new Thread(() => Run(url, tmpPath, token));
        thread.IsBackground = true;
        thread.Start();
    }

    void Run(string url, string path, CancellationToken token)
    {
        try
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
            using (HttpResponseMessage response = client.Send(request, HttpCompletionOption.ResponseHeadersRead, token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new IOException("HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase);
                }
                long length = response.Content.Headers.ContentLength ?? -1;
                Interlocked.Exchange(ref size, length);

                using (Stream input = response.Content.ReadAsStream(token))
                using (FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[BufferSize];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        token.ThrowIfCancellationRequested();
                        output.Write(buffer, 0, read);
                        Interlocked.Add(ref loadedSize, read);
                    }
                }
                if (length >= 0 && Interlocked.Read(ref loadedSize) != length)
                {
                    throw new IOException("Download incomplete: " + loadedSize + " of " + length + " bytes");
                }
            }
        }
        catch (Exception e)
        {
            error = token.IsCancellationRequested ? "Canceled" : e.Message;
            DeleteFile(path);
        }
        finally
        {
            isDone = true;
            isDownLoading = false;
        }
    }

    static void DeleteFile(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (IOException)
        {
        }
    }

    public void CancelDownLoad()
    {
        if (cancelSource != null && isDownLoading)
        {
            cancelSource.Cancel();
        }
    }

    public void Destory()
    {
        CancelDownLoad();
        if (thread != null && thread.IsAlive)
        {
            thread.Join(1000);
        }
        thread = null;
        if (cancelSource != null && !isDownLoading)
        {
            cancelSource.Dispose();
            cancelSource = null;
        }
    }
}
