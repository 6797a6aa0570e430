/*
 * Stand-in for the two web services that tell the network time, on loopback. It answers from this
 * machine's clock in their two JSON forms: GET /time gives {"time": ms since 1970} and
 * GET /filetime gives {"currentFileTime": 100 ns ticks since 1601}.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace NetworkTime
{
    public static class TimeServer
    {
        static string address;

        /// <summary>Starts the server once, on a free loopback port, and gives its address.</summary>
        public static string Start()
        {
            if (address != null) return address;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Answer(client));
                }
            });
            return address;
        }

        static void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                string request = reader.ReadLine() ?? string.Empty;
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                DateTime now = DateTime.UtcNow;
                string body = request.StartsWith("GET /time ") ? "{\"time\":" + (long)(now - DateTime.UnixEpoch).TotalMilliseconds + "}"
                    : request.StartsWith("GET /filetime ") ? "{\"currentFileTime\":" + now.ToFileTimeUtc() + "}"
                    : null;
                string status = body == null ? "404 Not Found" : "200 OK";
                body = body ?? string.Empty;
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(reply, 0, reply.Length);
            }
        }
    }
}
