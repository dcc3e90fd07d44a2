// Stand-in for the game's asset server (behind DownLoadManager.DownLoadUri): serves a folder over HTTP on 127.0.0.1.
// A request for "<name>_zip" that the folder lacks gets "<name>" packed with LZMA as the LZMA SDK's LzmaAlone
// writes it (5 property bytes, the unpacked size in 8 bytes little-endian, the stream): the form FileDecompress reads.
// Run: dotnet run --project stubs/AssetServer [-- PORT [FOLDER]]   (defaults: 8642 and the files/ folder beside this file)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SharpCompress.Compressors.LZMA;

public class AssetServer
{
    public const int DefaultPort = 8642;

    private readonly TcpListener listener;
    private readonly string root;

    public static string DefaultFolder
    {
        get { return Path.Combine(AppContext.BaseDirectory, "files"); }
    }

    // Port 0 takes a free one.
    public AssetServer(string folder, int port)
    {
        root = Path.GetFullPath(folder);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread thread = new Thread(Accept);
        thread.IsBackground = true;
        thread.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public string Uri
    {
        get { return "http://127.0.0.1:" + Port + "/"; }
    }

    public void Stop()
    {
        listener.Stop();
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
            }
        }
        catch (SocketException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                string[] request = ReadHead(stream).Split(' ');
                string path = request.Length > 1 ? System.Uri.UnescapeDataString(request[1].Split('?')[0]) : "";
                byte[] body = Find(path);
                string status = body != null ? "200 OK" : "404 Not Found";
                Console.Error.WriteLine("asset server: " + request[0] + " " + path + " " + status);
                if (body == null)
                {
                    body = Encoding.UTF8.GetBytes("not found\n");
                }
                string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (IOException)
            {
            }
        }
    }

    // The request line and headers (up to the blank line); the request line comes back.
    private static string ReadHead(Stream stream)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while (sb.Length < 8192 && (b = stream.ReadByte()) >= 0)
        {
            sb.Append((char)b);
            if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")
            {
                break;
            }
        }
        string text = sb.ToString();
        int end = text.IndexOf("\r\n", StringComparison.Ordinal);
        return end < 0 ? text : text.Substring(0, end);
    }

    private byte[] Find(string path)
    {
        string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
        if (File.Exists(file))
        {
            return File.ReadAllBytes(file);
        }
        if (file.EndsWith("_zip", StringComparison.Ordinal) && File.Exists(file.Substring(0, file.Length - 4)))
        {
            return Pack(File.ReadAllBytes(file.Substring(0, file.Length - 4)));
        }
        return null;
    }

    public static byte[] Pack(byte[] data)
    {
        MemoryStream packed = new MemoryStream();
        byte[] properties;
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
        {
            properties = lzma.Properties;
            lzma.Write(data, 0, data.Length);
        }
        MemoryStream file = new MemoryStream();
        file.Write(properties, 0, properties.Length);
        file.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
        byte[] stream = packed.ToArray();
        file.Write(stream, 0, stream.Length);
        return file.ToArray();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
        AssetServer server = new AssetServer(args.Length > 1 ? args[1] : DefaultFolder, port);
        Console.WriteLine("asset server on " + server.Uri + " serving " + server.root + " (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }
}
