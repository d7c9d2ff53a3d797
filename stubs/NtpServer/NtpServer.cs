// Stand-in for the NTP time server the game asks (Networking/NtpClient): a small working NTP
// responder on 127.0.0.1, UDP port 123 by default. It answers each client request with this
// machine's UTC time as the transmit timestamp. Run it with `dotnet run --project stubs/NtpServer`
// and point the game's setting SERIALIZER_NTP_SERVER at 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpServer : IDisposable
{
    static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    readonly UdpClient m_Socket;
    readonly Thread m_Thread;

    public NtpServer(int port = 123)
    {
        m_Socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        m_Thread = new Thread(Serve) { IsBackground = true };
        m_Thread.Start();
    }

    void Serve()
    {
        var client = new IPEndPoint(IPAddress.Any, 0);
        try
        {
            while (true)
            {
                byte[] request = m_Socket.Receive(ref client);
                if (request.Length < 48 || (request[0] & 7) != 3) continue;
                var reply = new byte[48];
                reply[0] = 0x1C; // version 3, mode 4 (server)
                reply[1] = 1;    // stratum
                Array.Copy(request, 40, reply, 24, 8); // originate = the client's transmit time
                Write(reply, 32, DateTime.UtcNow);
                Write(reply, 40, DateTime.UtcNow);
                m_Socket.Send(reply, reply.Length, client);
            }
        }
        catch (ObjectDisposedException) { }
        catch (SocketException) { }
    }

    // Seconds since 1900, then the fraction of a second over 2^32, both big-endian.
    static void Write(byte[] buffer, int offset, DateTime time)
    {
        double seconds = (time - Epoch).TotalSeconds;
        ulong whole = (ulong)Math.Floor(seconds);
        ulong fraction = (ulong)((seconds - whole) * 0x100000000L);
        ulong value = (whole << 32) | fraction;
        for (int i = 7; i >= 0; i--, value >>= 8) buffer[offset + i] = (byte)value;
    }

    public void Dispose() { m_Socket.Close(); }

    static void Main()
    {
        using (new NtpServer())
        {
            Console.WriteLine("NTP stand-in answering on 127.0.0.1:123; Ctrl+C to stop.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
