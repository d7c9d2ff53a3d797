// Stand-in for the geo-location web services the game asks (GetGeoLocation.Nekudo.cs and
// GetGeoLocation.Petabyet.cs): a small working HTTP service on 127.0.0.1 that answers the country
// of the caller's address from a table, in each service's JSON shape. The game reaches it as its
// HTTP proxy (the process's proxy setting, e.g. HTTP_PROXY=http://127.0.0.1:8077), so the
// services' addresses in the code stay as they are and no request leaves the machine.
// `dotnet run --project stubs/GeoLocationServer -- 8077 127.0.0.1=DE` serves until stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class GeoLocationServer : IDisposable
{
    readonly TcpListener m_Listener;
    readonly IDictionary<string, string> m_Countries;

    /// <param name="countries">The country code of each caller address.</param>
    public GeoLocationServer(int port, IDictionary<string, string> countries)
    {
        m_Countries = countries;
        m_Listener = new TcpListener(IPAddress.Loopback, port);
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

    void Serve()
    {
        try
        {
            while (true)
            {
                using (TcpClient client = m_Listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                try
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string address = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    string country;
                    m_Countries.TryGetValue(address, out country);
                    string path = request.Length > 1 ? new Uri(new Uri("http://localhost"), request[1]).AbsolutePath : "";
                    string body = path.StartsWith("/geoip") ? "{\"ip\":\"" + address + "\",\"country_code\":\"" + country + "\"}"
                        : "{\"ip\":\"" + address + "\",\"country\":{\"code\":\"" + country + "\"}}";
                    string status = country == null ? "404 Not Found" : "200 OK";
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                        + bytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException) { }
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    public void Dispose() { m_Listener.Stop(); }

    static void Main(string[] args)
    {
        var countries = new Dictionary<string, string>();
        for (int i = 1; i < args.Length; i++) countries[args[i].Split('=')[0]] = args[i].Split('=')[1];
        using (var server = new GeoLocationServer(args.Length > 0 ? int.Parse(args[0]) : 8077, countries))
        {
            Console.WriteLine("Geo-location stand-in on 127.0.0.1:" + server.Port + "; Ctrl+C to stop.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
