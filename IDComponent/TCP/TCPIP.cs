// Server side of the local TCP connection, run by the service: accepts the clients on 127.0.0.1 and relays between them.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IDComponent.TCP;

namespace IDComponent
{
    /// <summary>
    /// The service's TCP server. Each client names itself (CLIENTNAME, REGISTER, REGISTER_CLIENT); a message from a
    /// client goes to every other client (profile-specific ones only to clients of that profile) and to MessageReceived;
    /// SERVICETEST and SERVICEALIVE are answered to the sender; an ApplicationCommand goes to the client it names.
    /// </summary>
    public class TCPIP
    {
        /// <summary>
        /// Per-client state. Name stays empty until a CLIENTNAME, REGISTER or REGISTER_CLIENT
        /// command arrives. Profile takes the last non-empty ProfileName the client sent, and
        /// Targets filters on it. SendLock is shared by the client's own reader thread and by any
        /// thread calling SendMessage or relaying to it.
        /// </summary>
        class Connection
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public string Name = string.Empty;
            public string Profile = string.Empty;
            public readonly object SendLock = new object();
        }

        /// <summary>
        /// Created lazily by Instance. sync also guards listener, so Start and Stop do not race
        /// each other.
        /// </summary>
        static TCPIP instance;
        static readonly object sync = new object();
        TcpListener listener;
        readonly List<Connection> clients = new List<Connection>();

        public static TCPIP Instance
        {
            get
            {
                // The lock makes sure two threads asking at once still get one shared server.
                lock (sync)
                {
                    if (instance == null)
                        instance = new TCPIP();
                    return instance;
                }
            }
        }

        /// <summary>A message arrived from a client.</summary>
        public event MessageReceivedEventHandler MessageReceived;
        /// <summary>The service sent a message to its clients.</summary>
        public event EventHandler<MessageEventArgs> ServerMessageSent;

        /// <summary>Names of the connected clients, in connection order.</summary>
        public List<string> ClientNames
        {
            // Returns a copy taken under the lock, so callers can enumerate it freely. Clients
            // that have not registered show up as empty strings.
            get { lock (clients) return clients.ConvertAll(c => c.Name); }
        }

        public void Start()
        {
            lock (sync)
            {
                // A second Start while the server is listening returns here, so no second accept
                // thread is started.
                if (listener != null)
                    return;
                // Bound to loopback only, so only processes on this machine can connect.
                listener = new TcpListener(IPAddress.Loopback, TCPStream.Port);
                listener.Start();
            }
            // The accept thread is started outside the lock, so Stop can take sync while it runs.
            new Thread(AcceptLoop) { IsBackground = true, Name = "TCPIP accept" }.Start();
        }

        public void Stop()
        {
            lock (sync)
            {
                if (listener == null)
                    return;
                // Stopping the listener makes the blocked AcceptTcpClient throw, which ends
                // AcceptLoop.
                listener.Stop();
                listener = null;
            }
            lock (clients)
            {
                foreach (Connection c in clients)
                    c.Client.Close();
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            // Keeps its own reference, because Stop sets the field to null while this loop may
            // still be blocked on it.
            TcpListener l = listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Any accept failure ends the loop, not only the one caused by Stop.
                    return;
                }
                Connection c = new Connection { Client = client, Stream = client.GetStream() };
                // The client is listed before its reader starts, so it already receives broadcasts
                // while its Name is still empty.
                lock (clients)
                    clients.Add(c);
                new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "TCPIP client" }.Start();
            }
        }

        void ReadLoop(Connection c)
        {
            try
            {
                TCPMessage message;
                // The loop ends either when Read returns null or when it throws. Either way the
                // connection is then removed and closed, but only an exception is logged.
                while ((message = TCPStream.Read(c.Stream)) != null)
                    Process(c, message);
            }
            catch (Exception ex)
            {
                TCPServer.WriteLog("TCPIP client " + c.Name + " closed: " + ex.Message + Environment.NewLine);
            }
            lock (clients)
                clients.Remove(c);
            c.Client.Close();
        }

        void Process(Connection from, TCPMessage message)
        {
            // Any Sender value the client put in the message is replaced with its registered name.
            message.Sender = from.Name;
            if (!string.IsNullOrEmpty(message.ProfileName))
                from.Profile = message.ProfileName;
            TCPCommand command = message as TCPCommand;
            if (command != null)
            {
                switch (command.Command)
                {
                    case Commands.CLIENTNAME:
                    case Commands.REGISTER:
                    case Commands.REGISTER_CLIENT:
                        // Registration is consumed here and never relayed or raised. A later
                        // registration renames the client. Two clients may share a name.
                        from.Name = command.Contents;
                        TCPServer.WriteTrace("TCPIP registered " + from.Name);
                        return;
                    case Commands.SERVICETEST:
                    case Commands.SERVICEALIVE:
                        // The echo is a new TCPCommand that goes back to the sender only. It is
                        // not raised in MessageReceived.
                        Send(from, new TCPCommand(command.Command, command.Contents));
                        return;
                }
            }
            // Any TCPCommand with another Command value falls through to the broadcast below.
            if (message is ApplicationCommand)
            {
                // An ApplicationCommand is routed only to the client it names, under the message's
                // own profile. It is not broadcast and not raised.
                ProcessApplicationCommands(message.ProfileName, (ApplicationCommand)message);
                return;
            }
            foreach (Connection c in Targets(message))
                if (c != from)
                    Send(c, message);
            try
            {
                // Handler exceptions are caught so that a faulty handler does not end this
                // client's ReadLoop.
                MessageReceived?.Invoke(this, message);
            }
            catch (Exception ex)
            {
                TCPServer.WriteLog("TCPIP MessageReceived handler: " + ex.Message + Environment.NewLine);
            }
        }

        List<Connection> Targets(TCPMessage message)
        {
            // The snapshot is taken under the lock, so the sends that follow do not hold it. For
            // example, a profile-specific message for "A" reaches clients with Profile "A", "a" or
            // empty, but skips "B". A message that is not profile-specific reaches every client.
            lock (clients)
                return clients.FindAll(c => !message.IsProfileSpecific || string.IsNullOrEmpty(message.ProfileName)
                    || string.IsNullOrEmpty(c.Profile) || string.Equals(c.Profile, message.ProfileName, StringComparison.OrdinalIgnoreCase));
        }

        static bool Send(Connection c, TCPMessage message)
        {
            try
            {
                // The per-connection lock keeps two writers from interleaving bytes of different
                // messages on one stream.
                lock (c.SendLock)
                    TCPStream.Write(c.Stream, message);
                return true;
            }
            catch (Exception ex)
            {
                TCPServer.WriteLog("TCPIP send to " + c.Name + " failed: " + ex.Message + Environment.NewLine);
                // A failed write does not remove the connection. Its ReadLoop does that once its
                // own read fails.
                return false;
            }
        }

        /// <summary>Sends a message from the service to its clients.</summary>
        public void SendMessage(TCPMessage message)
        {
            // Unlike a relay, no client is skipped here.
            foreach (Connection c in Targets(message))
                Send(c, message);
            try
            {
                // The event is raised even when there are no clients or every send failed.
                ServerMessageSent?.Invoke(this, new MessageEventArgs(message));
            }
            catch (Exception ex)
            {
                TCPServer.WriteLog("TCPIP ServerMessageSent handler: " + ex.Message + Environment.NewLine);
            }
        }

        /// <summary>Hands a command to the client registered under its ApplicationName; false when none is connected.</summary>
        public bool ProcessApplicationCommands(string profileName, ApplicationCommand command)
        {
            // This overwrites the command's ProfileName. It only changes the targets when
            // IsProfileSpecific is set.
            command.ProfileName = profileName;
            bool sent = false;
            foreach (Connection c in Targets(command))
                if (string.Equals(c.Name, command.ApplicationName, StringComparison.OrdinalIgnoreCase))
                    sent |= Send(c, command);
            return sent;
        }
    }
}
