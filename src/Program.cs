/*
 * Sends the text "OnOpenInterest" by UDP to port 5556 on the local machine, then prints each reply
 * until one starts with '#' or is exactly "Not Ready". A timeout or socket error during receiving
 * prints a message and ends the run. A failure outside that inner handler prints a message and
 * sends the request again after 10 ms.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;


namespace ConsoleApplication4
{
    class Program
    {
        static int Main(string[] args)
        {
            IPEndPoint ipep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 5556);
            UdpClient sock = new UdpClient();
            // Each Receive gives up after 5 seconds.
            sock.Client.ReceiveTimeout = 5000;
            bool JobEnd = false;

            // Repeats only while exceptions reach the outer catch, such as a failed Send.
            while (!JobEnd)
            {
                try
                {
                    byte[] sbuf = Encoding.UTF8.GetBytes("OnOpenInterest");
                    sock.Send(sbuf, sbuf.Length, ipep);


                    string recbuf;
                    do
                    {
                        try
                        {
                            // Receive overwrites ipep with the sender's endpoint.
                            recbuf = Encoding.UTF8.GetString(sock.Receive(ref ipep));
                            // An empty reply throws here and goes to the outer catch, which sends
                            // the request again.
                            if (recbuf[0] != '#')
                                Console.Write(recbuf);
                        }
                        catch (SocketException e)
                        {
                            if (e.SocketErrorCode == SocketError.TimedOut)
                                Console.WriteLine("Timeout");
                            else
                                Console.WriteLine("請開啟Smart API");
                            
                            // Leaving by break skips the loop condition, so it never reads the
                            // unset recbuf.
                            break;
                        }
                    } while (!(recbuf[0] == '#' || recbuf == "Not Ready"));

                    // Reached after the end marker or after a receive error, so either one ends
                    // the program.
                    JobEnd = true;

                }
                catch (Exception)
                {
                    Console.WriteLine("請開啟Smart API");
                }

                System.Threading.Thread.Sleep(10);
            }

            return 0;

        }
    }
    
}
