// Named-pipe server the tray listens on for sync status: one message per connection, UTF-16, raised through DataReceived.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace IDComponent.NamedPipes
{
    public delegate void DataReceivedEventHandler(string message);

    public class NamedPipe
    {
        private Thread listenThread;
        private volatile bool running;

        /// <summary>
        /// Pipe name in Windows form (\\.\pipe\Name) or the bare name.
        /// </summary>
        public string PipeName { get; set; }

        public event DataReceivedEventHandler DataReceived;

        public bool Running { get { return running; } }

        public void Start()
        {
            if (running) return;
            running = true;
            listenThread = new Thread(Listen) { IsBackground = true, Name = "NamedPipe " + PipeName };
            listenThread.Start();
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>The name a pipe \\.\pipe\&lt;name&gt; has here, for the server and for CSNamedPipeClient.</summary>
        public static string ShortName(string pipeName)
        {
            string name = pipeName ?? string.Empty;
            int idx = name.LastIndexOf(@"\pipe\", StringComparison.OrdinalIgnoreCase);
            name = idx >= 0 ? name.Substring(idx + 6) : name;
            // Windows pipe names are per machine; here they are per data root (its socket file), so two installs do not share one.
            string root = IDComponent.Utility.Util.GetLocalPath();
            return root.Length > 0 ? (root + name).Replace('\\', '/') : name;
        }

        private void Listen()
        {
            NamedPipeServerStream server = null;
            while (running)
            {
                try
                {
                    if (server == null)
                        server = new NamedPipeServerStream(ShortName(PipeName), PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
                    server.WaitForConnection();
                    // The next instance listens before this message is read, so the next sender finds it at once,
                    // and messages are read one at a time, in the order they were sent.
                    NamedPipeServerStream next = new NamedPipeServerStream(ShortName(PipeName), PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
                    Read(server);
                    server = next;
                }
                catch (Exception)
                {
                    if (server != null) server.Dispose();
                    server = null;
                    Thread.Sleep(500);
                }
            }
        }

        private void Read(NamedPipeServerStream server)
        {
            try
            {
                using (server)
                {
                    MemoryStream ms = new MemoryStream();
                    server.CopyTo(ms);
                    string message = Encoding.Unicode.GetString(ms.ToArray());
                    if (running && message.Length > 0 && DataReceived != null)
                        DataReceived(message);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
