/*
 * Gets the current time from an NTP server over UDP and returns it as local time. The
 * parameterless overload queries a public pool and turns any exception into DateTime.MinValue. The
 * string overload resolves the host and uses its first address on port 123. The endpoint overload
 * sends one 48-byte request and decodes the transmit timestamp from the reply.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Networking
{
    public class NtpClient
    {
        public static DateTime GetNetworkTime()
        {
            try
            {
                return GetNetworkTime("pool.ntp.org");
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        public static DateTime GetNetworkTime(string ntpServer)
        {
            IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList;

            if (addresses == null || addresses.Length == 0)
            {
                throw new ArgumentException(
                    "Could not resolve ip address from '" + ntpServer + "'.",
                    "ntpServer");
            }
            IPEndPoint ep = new IPEndPoint(addresses[0], 123);
            return GetNetworkTime(ep);
        }

        public static DateTime GetNetworkTime(IPEndPoint ep)
        {
            //Connect
            Socket socket = new Socket(ep.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            // Send and receive each give up after one second and throw rather than block.
            socket.ReceiveTimeout = 1000;
            socket.SendTimeout = 1000;
            socket.Connect(ep);

            //Stablish connection
            byte[] ntpData = new byte[48]; //RFC 2030
            ntpData[0] = 0x1B;
            for (int i = 1; i < 48; i++)
                ntpData[i] = 0;
            socket.Send(ntpData);
            socket.Receive(ntpData);
            byte offsetTransmitTime = 40;
            ulong intpart = 0;
            ulong fractpart = 0;

            // Bytes 40 to 47 of the reply hold the server's transmit timestamp, most significant
            // byte first: four bytes of whole seconds since 1900, then four bytes of fraction.
            for (int i = 0; i <= 3; i++)
                intpart = 256 * intpart + ntpData[offsetTransmitTime + i];

            for (int i = 4; i <= 7; i++)
                fractpart = 256 * fractpart + ntpData[offsetTransmitTime + i];

            // The fraction counts units of 1/2^32 second, so 0x80000000 adds 500 ms.
            ulong milliseconds = (intpart * 1000 + (fractpart * 1000) / 0x100000000L);
            socket.Close();


            TimeSpan timeSpan = TimeSpan.FromTicks((long)milliseconds * TimeSpan.TicksPerMillisecond);
            DateTime dateTime = new DateTime(1900, 1, 1);
            dateTime += timeSpan;

            // Adds the local UTC offset at that instant, so the result is local time, not UTC.
            TimeSpan offsetAmount = TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
            DateTime networkDateTime = (dateTime + offsetAmount);

            return networkDateTime;
        }
    }
}
