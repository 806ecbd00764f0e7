// Stand-in for the Active Directory domain controller: a small LDAP v3 server on 127.0.0.1 (ActiveDirectory.exe [port] [domain])
// that accepts any bind and answers every search with the one entry asked for: the root DSE (defaultNamingContext and
// namingContexts "DC=part,DC=part" of the domain, default the machine's DNS domain, else "local") or an entry of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ActiveDirectory
{
    static class Program
    {
        static string namingContext;

        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 389;
            string domain = args.Length > 1 ? args[1] : IPGlobalProperties.GetIPGlobalProperties().DomainName;
            namingContext = string.Join(",", (string.IsNullOrEmpty(domain) ? "local" : domain).Split('.').Select(p => "DC=" + p));
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("LDAP on 127.0.0.1:" + port + ", " + namingContext);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (Stream stream = client.GetStream())
            {
                try
                {
                    byte[] message;
                    while ((message = ReadElement(stream)) != null)
                    {
                        int pos = 0;
                        byte[] id = Element(message, ref pos, out byte idTag);
                        byte[] op = Element(message, ref pos, out byte opTag);
                        // Other operations, such as modify, add or delete, get no reply at all,
                        // while a directory server answers each request.
                        switch (opTag)
                        {
                            // Any bind succeeds with result 0 whatever its name and password,
                            // where a real domain controller checks the credentials.
                            case 0x60: // bind
                                Send(stream, id, 0x61, Result(0));
                                break;
                            case 0x63: // search: the entry named by its base object, then done
                                int p = 0;
                                string dn = Encoding.UTF8.GetString(Element(op, ref p, out byte t));
                                // Scope, filter and requested attributes are ignored: the base
                                // object alone is returned, whether it exists or not, where a real
                                // directory returns only matching entries or noSuchObject.
                                Send(stream, id, 0x64, Concat(Tlv(0x04, Encoding.UTF8.GetBytes(dn)), Tlv(0x30, Attributes(dn))));
                                Send(stream, id, 0x65, Result(0));
                                break;
                            case 0x42: // unbind
                                return;
                            case 0x77: // extended (e.g. StartTLS): not offered
                                Send(stream, id, 0x78, Result(53));
                                break;
                        }
                    }
                }
                catch (IOException) { }
            }
        }

        static byte[] Attributes(string dn)
        {
            List<byte[]> attrs = new List<byte[]> { Attribute("objectClass", "top") };
            if (dn == string.Empty)
            {
                attrs.Add(Attribute("defaultNamingContext", namingContext));
                attrs.Add(Attribute("rootDomainNamingContext", namingContext));
                attrs.Add(Attribute("namingContexts", namingContext));
                attrs.Add(Attribute("dnsHostName", Dns.GetHostName()));
            }
            else
                attrs.Add(Attribute("distinguishedName", dn));
            return Concat(attrs.ToArray());
        }

        static byte[] Attribute(string type, string value)
        {
            return Tlv(0x30, Concat(Tlv(0x04, Encoding.UTF8.GetBytes(type)), Tlv(0x31, Tlv(0x04, Encoding.UTF8.GetBytes(value)))));
        }

        /// <summary>LDAPResult: resultCode, matchedDN, diagnosticMessage.</summary>
        static byte[] Result(int code)
        {
            return Concat(Tlv(0x0a, new[] { (byte)code }), Tlv(0x04, new byte[0]), Tlv(0x04, new byte[0]));
        }

        static void Send(Stream stream, byte[] id, byte opTag, byte[] op)
        {
            byte[] message = Tlv(0x30, Concat(Tlv(0x02, id), Tlv(opTag, op)));
            stream.Write(message, 0, message.Length);
        }

        static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(b => b).ToArray();
        }

        static byte[] Tlv(byte tag, byte[] value)
        {
            byte[] length = value.Length < 0x80 ? new[] { (byte)value.Length }
                : value.Length < 0x100 ? new byte[] { 0x81, (byte)value.Length } : new byte[] { 0x82, (byte)(value.Length >> 8), (byte)value.Length };
            return Concat(new[] { tag }, length, value);
        }

        /// <summary>The value of the element at pos (its tag out), moving pos past it.</summary>
        static byte[] Element(byte[] data, ref int pos, out byte tag)
        {
            tag = data[pos++];
            int length = data[pos++];
            if (length >= 0x80)
            {
                int n = length & 0x7f;
                length = 0;
                for (int i = 0; i < n; i++)
                    length = (length << 8) | data[pos++];
            }
            byte[] value = new byte[length];
            Array.Copy(data, pos, value, 0, length);
            pos += length;
            return value;
        }

        /// <summary>The value of the next element read from the stream (an LDAPMessage's SEQUENCE); null at its end.</summary>
        static byte[] ReadElement(Stream stream)
        {
            int tag = stream.ReadByte(), length = stream.ReadByte();
            if (tag < 0 || length < 0)
                return null;
            if (length >= 0x80)
            {
                int n = length & 0x7f;
                length = 0;
                for (int i = 0; i < n; i++)
                    length = (length << 8) | stream.ReadByte();
            }
            byte[] value = new byte[length];
            for (int done = 0; done < length; )
            {
                int read = stream.Read(value, done, length - done);
                if (read <= 0)
                    return null;
                done += read;
            }
            return value;
        }
    }
}
