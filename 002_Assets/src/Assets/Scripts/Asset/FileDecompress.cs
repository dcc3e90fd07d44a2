using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

/// <summary>
/// Unpacks a downloaded "_zip" file and calls back with success.
/// The file is LZMA as the 7-Zip SDK's LzmaAlone writes it: 5 property bytes, the unpacked size (8 bytes, little-endian, -1 if unknown), then the stream.
/// </summary>
public class FileDecompress
{
    private const int BufferSize = 64 * 1024;

    private string srcPath;
    private string dstPath;
    private Action<bool> onFinish;
    private volatile bool isCancel;

    public FileDecompress(string src, string dst, Action<bool> finish)
    {
        srcPath = src;
        dstPath = dst;
        onFinish = finish;
    }

    //unpacks at once on the caller's thread: here the frames run faster than real time, and a thread
    //would finish after another number of frames on every run (the stand-in's bundles are small)
    public void Decompress()
    {
        isCancel = false;
        Run();
    }

    public void Cancel()
    {
        isCancel = true;
    }

    void Run()
    {
        bool isOK = false;
        //unpack beside the target first: a broken file leaves no output
        string tempPath = dstPath + ".part";
        try
        {
            using (FileStream input = new FileStream(srcPath, FileMode.Open, FileAccess.Read))
            {
                byte[] properties = ReadBytes(input, 5);
                byte[] sizeBytes = ReadBytes(input, 8);
                long outSize = 0;
                for (int i = 7; i >= 0; i--)
                {
                    outSize = (outSize << 8) | sizeBytes[i];
                }
                long inSize = input.Length - input.Position;

                string folder = Path.GetDirectoryName(dstPath);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                using (LzmaStream lzma = new LzmaStream(properties, input, inSize, outSize))
                using (FileStream output = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[BufferSize];
                    long total = 0;
                    int read;
                    while ((read = lzma.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (isCancel)
                        {
                            throw new OperationCanceledException();
                        }
                        output.Write(buffer, 0, read);
                        total += read;
                    }
                    if (outSize >= 0 && total != outSize)
                    {
                        throw new InvalidDataException("LZMA data ends after " + total + " of " + outSize + " bytes");
                    }
                }
            }
            if (File.Exists(dstPath))
            {
                File.Delete(dstPath);
            }
            File.Move(tempPath, dstPath);
            isOK = true;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Decompress " + srcPath + " failed: " + e.Message);
            DeleteFile(tempPath);
            DeleteFile(dstPath);
        }

        if (onFinish != null)
        {
            onFinish(isOK);
        }
    }

    static byte[] ReadBytes(Stream stream, int count)
    {
        byte[] bytes = new byte[count];
        int offset = 0;
        while (offset < count)
        {
            int read = stream.Read(bytes, offset, count - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException("LZMA header too short");
            }
            offset += read;
        }
        return bytes;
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
}
