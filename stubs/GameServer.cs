// Stand-in for the game's server, which cannot be had here: listens on 127.0.0.1 at a free port, reads
// packets (first 4 bytes: little-endian total length, the 24-byte header included) and sends each back
// unchanged. It can also send bytes it is given and drop the client. Each packet read is kept in Packets.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    TcpClient client;

    public readonly BlockingCollection<byte[]> Packets = new BlockingCollection<byte[]>();

    public GameServer()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public string Address
    {
        get { return "127.0.0.1:" + Port; }
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        var head = ReadExactly(stream, 4);
                        var packet = new byte[BitConverter.ToInt32(head, 0)];
                        head.CopyTo(packet, 0);
                        ReadExactly(stream, packet.Length - 4).CopyTo(packet, 4);
                        Packets.Add(packet);
                        Send(packet);
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // the client went away or was dropped: wait for the next one
                }
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            // the server was stopped
        }
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var bytes = new byte[count];
        for (int read = 0; read < count;)
        {
            int n = stream.Read(bytes, read, count - read);
            if (n == 0)
            {
                throw new IOException("the client closed the connection");
            }
            read += n;
        }
        return bytes;
    }

    /// <summary>Sends these bytes to the client as they are, in one write.</summary>
    public void Send(byte[] bytes)
    {
        lock (this)
        {
            client.GetStream().Write(bytes, 0, bytes.Length);
        }
    }

    public void DropClient()
    {
        client.Close();
    }

    public void Dispose()
    {
        listener.Stop();
        if (client != null)
        {
            client.Close();
        }
    }
}
