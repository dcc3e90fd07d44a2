using System;
using System.IO;
using System.Net.Http;
using System.Threading;

/// <summary>
/// Downloads one file over HTTP on a thread; DownLoadManager polls IsDownLoading, Progress and Error.
/// The thread moves in step with the game's frames: each frame's poll lets it take one step and waits for it
/// (the request, then 1/FramesPerFile of the file: a file takes about two seconds of game time whatever its size),
/// so a download takes the same frames on every run and a player can watch it and cancel it.
/// </summary>
public class FileDownLoad
{
    private const int FramesPerFile = 60;
    private const int UnknownSizeStep = 1024;
    private const int StepTimeout = 10000;

    private static readonly HttpClient client = new HttpClient();

    private Thread thread;
    private CancellationTokenSource cancelSource;
    private volatile bool isDownLoading;
    private volatile bool isDone;
    private volatile string error;
    private long size;
    private long loadedSize;
    private SemaphoreSlim stepGo;
    private SemaphoreSlim stepDone;
    private int stepFrame = -1;

    public bool IsDownLoading
    {
        get
        {
            Step();
            return isDownLoading;
        }
    }

    //the frame's step: once a frame, let the thread go on and wait till it has done its part
    void Step()
    {
        if (!isDownLoading || stepFrame == UnityEngine.Time.frameCount)
        {
            return;
        }
        stepFrame = UnityEngine.Time.frameCount;
        stepGo.Release();
        stepDone.Wait(StepTimeout);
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
        stepGo = new SemaphoreSlim(0);
        stepDone = new SemaphoreSlim(0);
        stepFrame = -1;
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
            stepGo.Wait(token);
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
                    byte[] buffer = new byte[length > 0 ? (int)Math.Max(1, (length + FramesPerFile - 1) / FramesPerFile) : UnknownSizeStep];
                    int read;
                    while ((read = ReadStep(input, buffer)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        Interlocked.Add(ref loadedSize, read);
                        stepDone.Release();
                        stepGo.Wait(token);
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
            stepDone.Release();
        }
    }

    //one frame's part: fills the buffer unless the file ends first
    static int ReadStep(Stream input, byte[] buffer)
    {
        int count = 0;
        int read;
        while (count < buffer.Length && (read = input.Read(buffer, count, buffer.Length - count)) > 0)
        {
            count += read;
        }
        return count;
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
            //the thread waits for its step: it ends (and removes its part) at once
            if (thread != null)
            {
                thread.Join(StepTimeout);
            }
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
