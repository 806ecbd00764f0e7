// Named-pipe client: each SendMessage connects to PipeName, writes the message as UTF-16 and closes.
using System;
using System.IO.Pipes;
using System.Text;

namespace CSNamedPipeClient
{
    public class NativeNamedPipeClient
    {
        /// <summary>
        /// Pipe name in Windows form (\\.\pipe\Name) or the bare name.
        /// </summary>
        public string PipeName { get; set; }

        /// <summary>
        /// Milliseconds to wait for the server end.
        /// </summary>
        public int ConnectTimeout { get; set; } = 2000;

        public NativeNamedPipeClient()
        {
        }

        /// <summary>
        /// Sends one message; false when no server is listening.
        /// </summary>
        public bool SendMessage(string message)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", IDComponent.NamedPipes.NamedPipe.ShortName(PipeName), PipeDirection.Out))
                {
                    client.Connect(ConnectTimeout);
                    byte[] data = Encoding.Unicode.GetBytes(message);
                    client.Write(data, 0, data.Length);
                    client.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
