/*
 * Checks the console output of the Program assembly's entry point against scripted UDP replies.
 * Serve binds port 5556, answers one expected request on a background task, then runs the program;
 * the last test runs it with nothing bound.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ConsoleApplication4
{
    // One class, so that the tests, which all use port 5556, never run at once.
    public class ProgramTests
    {
        static string RunProgram()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Runs the entry point with an empty argument array and requires it to return 0.
            Assert.Equal(0, Assembly.Load("Program").EntryPoint.Invoke(null, new object[] { new string[0] }));
            return output.ToString();
        }

        // Plays the Smart API service: checks the request, then sends the replies.
        static string Serve(params string[] replies)
        {
            // Bound before the program starts so its request has a receiver; disposing it frees
            // the port for the next test.
            using (UdpClient service = new UdpClient(new IPEndPoint(IPAddress.Loopback, 5556)))
            {
                Task answer = Task.Run(() =>
                {
                    IPEndPoint client = null;
                    Assert.Equal("OnOpenInterest", Encoding.UTF8.GetString(service.Receive(ref client)));
                    foreach (string reply in replies)
                        service.Send(Encoding.UTF8.GetBytes(reply), client);
                });
                string output = RunProgram();
                // Wait rethrows a failed request check from the task, so a wrong request fails the
                // test.
                answer.Wait();
                return output;
            }
        }

        [Fact]
        public void PrintsPositionsUntilEndMarker()
        {
            // The "#" marker ends the reply and is not printed.
            Assert.Equal("2330 B 1\n2317 S 2\n", Serve("2330 B 1\n", "2317 S 2\n", "#"));
        }

        [Fact]
        public void StopsOnNotReady()
        {
            Assert.Equal("Not Ready", Serve("Not Ready"));
        }

        [Fact]
        public void PrintsTimeoutWhenNothingListens()
        {
            Assert.Equal("Timeout" + Environment.NewLine, RunProgram());
        }
    }
}
