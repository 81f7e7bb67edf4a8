// Stand-in for the Smart API service, a broker's trading program that cannot be had here.
// Listens on UDP 127.0.0.1:5556; to each "OnOpenInterest" it answers one datagram for each line
// of the positions file named on its command line, then "#", or "Not Ready" when there is none.
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace SmartApi
{
    class SmartApi
    {
        static void Main(string[] args)
        {
            UdpClient sock = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.1"), 5556));
            while (true)
            {
                IPEndPoint client = null;
                if (Encoding.UTF8.GetString(sock.Receive(ref client)) != "OnOpenInterest")
                    continue;

                if (args.Length > 0 && File.Exists(args[0]))
                {
                    foreach (string line in File.ReadAllLines(args[0]))
                        Send(sock, line + "\n", client);
                    Send(sock, "#", client);
                }
                else
                    Send(sock, "Not Ready", client);
            }
        }

        static void Send(UdpClient sock, string text, IPEndPoint client)
        {
            byte[] buf = Encoding.UTF8.GetBytes(text);
            sock.Send(buf, buf.Length, client);
        }
    }
}
