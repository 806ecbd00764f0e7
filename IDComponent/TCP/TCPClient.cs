// Client side of the local TCP connection to the service: one connection per process, kept up while the process runs.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace IDComponent.TCP
{
    /// <summary>Wire format: a 4-byte length, then the message serialized with BinaryFormatter.</summary>
    internal static class TCPStream
    {
        public static void Write(Stream stream, TCPMessage message)
        {
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, message);
            byte[] body = ms.ToArray();
            byte[] frame = new byte[body.Length + 4];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>Reads one message; null when the other side closed the connection.</summary>
        public static TCPMessage Read(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
                return null;
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(head, 0));
            if (body == null)
                return null;
            try
            {
                return (TCPMessage)new BinaryFormatter().Deserialize(new MemoryStream(body));
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                // A message of a type this side does not know is skipped; the connection stays up.
                TCPServer.WriteLog("TCP message skipped: " + ex.Message + Environment.NewLine);
                return new TCPMessage();
            }
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                    return null;
                done += n;
            }
            return buffer;
        }

        /// <summary>Port of the service on 127.0.0.1, from the resource "TCPPort".</summary>
        public static int Port
        {
            get { return int.Parse(AppResource.ResourceDictionary.Resources.GetResource("TCPPort")); }
        }
    }

    /// <summary>The connection of a client program (tray, GUI, context menu, helpers) to the service.</summary>
    public class TCPClient
    {
        TcpClient client;
        NetworkStream stream;
        Thread thread;
        volatile bool stopping;
        readonly object sendLock = new object();
        EventHandler<EventArgs> connected;

        /// <summary>Raised when the connection is made; a handler added while connected is called at once.</summary>
        public event EventHandler<EventArgs> clientConnected
        {
            add
            {
                connected += value;
                if (IsConnected)
                    ThreadPool.QueueUserWorkItem(_ => value(this, EventArgs.Empty));
            }
            remove { connected -= value; }
        }
        public event EventHandler<EventArgs> clientDisconnected;
        /// <summary>Raised when the service ends the connection (service stopped).</summary>
        public event EventHandler<EventArgs> ServerStopped;
        /// <summary>Raised when the service asks the applications to close (Commands.Shutdown).</summary>
        public event EventHandler<EventArgs> CloseApp;
        public event MessageReceivedEventHandler MessageReceived;

        public bool IsConnected { get; private set; }

        /// <summary>Starts connecting to the service; retries every 2 seconds until it answers, and again after it stops.</summary>
        public void StartClientConnection()
        {
            lock (sendLock)
            {
                if (thread != null)
                    return;
                stopping = false;
                thread = new Thread(Run) { IsBackground = true, Name = "TCPClient" };
                thread.Start();
            }
        }

        void Run()
        {
            while (!stopping)
            {
                try
                {
                    TcpClient c = new TcpClient();
                    c.Connect(IPAddress.Loopback, TCPStream.Port);
                    lock (sendLock)
                    {
                        client = c;
                        stream = c.GetStream();
                        IsConnected = true;
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(2000);
                    continue;
                }
                connected?.Invoke(this, EventArgs.Empty);
                ReadLoop();
                Close();
                clientDisconnected?.Invoke(this, EventArgs.Empty);
                if (!stopping)
                    ServerStopped?.Invoke(this, EventArgs.Empty);
            }
        }

        void ReadLoop()
        {
            try
            {
                TCPMessage message;
                while (!stopping && (message = TCPStream.Read(stream)) != null)
                {
                    if (message is TCPCommand && ((TCPCommand)message).Command == Commands.Shutdown)
                        CloseApp?.Invoke(this, EventArgs.Empty);
                    try
                    {
                        MessageReceived?.Invoke(this, message);
                    }
                    catch (Exception ex)
                    {
                        TCPServer.WriteLog("TCPClient handler error: " + ex.Message + Environment.NewLine);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!stopping)
                    TCPServer.WriteLog("TCPClient connection lost: " + ex.Message + Environment.NewLine);
            }
        }

        void Close()
        {
            lock (sendLock)
            {
                IsConnected = false;
                try { client?.Close(); } catch (Exception) { }
                client = null;
                stream = null;
            }
        }

        /// <summary>Sends a message to the service; false when not connected.</summary>
        public bool SendMessage(TCPMessage message)
        {
            lock (sendLock)
            {
                if (stream == null)
                    return false;
                try
                {
                    TCPStream.Write(stream, message);
                    return true;
                }
                catch (Exception ex)
                {
                    TCPServer.WriteLog("TCPClient send failed: " + ex.Message + Environment.NewLine);
                    return false;
                }
            }
        }

        /// <summary>Closes the connection and stops reconnecting; TCPClientWrapper.Instance then makes a new client.</summary>
        public void StopListening()
        {
            stopping = true;
            Close();
            TCPClientWrapper.Release(this);
        }
    }

    /// <summary>The one TCPClient of this process; it starts connecting when first used.</summary>
    public static class TCPClientWrapper
    {
        static TCPClient instance;
        static readonly object sync = new object();

        public static TCPClient Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new TCPClient();
                        instance.StartClientConnection();
                    }
                    return instance;
                }
            }
        }

        internal static void Release(TCPClient client)
        {
            lock (sync)
            {
                if (instance == client)
                    instance = null;
            }
        }
    }

    /// <summary>Trace of the TCP traffic, in TCPTrace.txt under the data root.</summary>
    public static class TCPServer
    {
        static readonly object sync = new object();

        public static void WriteLog(string text)
        {
            try
            {
                string root = Utility.Util.GetLocalPath();
                if (string.IsNullOrEmpty(root))
                    return;
                lock (sync)
                    File.AppendAllText(Path.Combine(root.Replace('\\', Path.DirectorySeparatorChar), "TCPTrace.txt"), DateTime.Now.ToString("s") + " " + text);
            }
            catch (Exception) { }
        }

        public static void WriteTrace(string text)
        {
            WriteLog(text + Environment.NewLine);
        }
    }
}
