// Replacement for the store server that SendDeviceIDScript posts the device report to. It listens
// on this machine only (127.0.0.1). The game reaches it through the machine's proxy setting
// (https_proxy=http://127.0.0.1:PORT): it answers the proxy's CONNECT itself and speaks TLS in the
// tunnel with the certificate it is given (a PKCS#12 file for the store's host name, which the
// game's machine must trust); it also takes a plain request with an absolute URI, as an HTTP proxy
// gets. It accepts a POST on any path, prints the form fields it carries and answers 200 "OK".
//
// Usage: StoreServer [port] [--once] [--cert file.pfx]   (port also from STORE_SERVER_PORT;
// default 8765)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal static class Program
{
    private static int Main(string[] args)
    {
        bool once = args.Contains("--once");
        int certAt = Array.IndexOf(args, "--cert");
        X509Certificate2 certificate = certAt >= 0 && certAt + 1 < args.Length
            ? X509CertificateLoader.LoadPkcs12FromFile(args[certAt + 1], null)
            : null;
        string portText = args.Where((a, i) => a != "--once" && a != "--cert" && (i == 0 || args[i - 1] != "--cert")).FirstOrDefault()
            ?? Environment.GetEnvironmentVariable("STORE_SERVER_PORT")
            ?? "8765";
        int port;
        if (!int.TryParse(portText, out port) || port <= 0 || port > 65535)
        {
            Console.Error.WriteLine("Usage: StoreServer [port] [--once] [--cert file.pfx]");
            return 2;
        }

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Store server listening on http://127.0.0.1:" + port + "/");

        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                bool report = false;
                try
                {
                    report = Serve(client.GetStream(), certificate);
                }
                catch (Exception e) when (e is IOException || e is FormatException || e is InvalidDataException || e is System.Security.Authentication.AuthenticationException)
                {
                    Console.Error.WriteLine("Bad request: " + e.Message);
                }
                if (report && once)
                {
                    break;
                }
            }
        }
        listener.Stop();
        return 0;
    }

    /// <summary>
    /// Reads one request and answers it; true when it was a device report (a POST). A CONNECT is
    /// answered, and the request inside the tunnel is read over TLS with the certificate.
    /// </summary>
    private static bool Serve(Stream stream, X509Certificate2 certificate)
    {
        string requestLine = ReadLine(stream);
        if (string.IsNullOrEmpty(requestLine))
        {
            return false;
        }
        string[] parts = requestLine.Split(' ');
        if (parts.Length < 3)
        {
            throw new InvalidDataException("request line '" + requestLine + "'");
        }

        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (string line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
        {
            int colon = line.IndexOf(':');
            if (colon > 0)
            {
                headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
        }

        if (parts[0] == "CONNECT")
        {
            if (certificate == null)
            {
                Answer(stream, 502, "Bad Gateway", "No certificate to serve " + parts[1] + " with\n");
                return false;
            }
            Console.WriteLine("Tunnel to " + parts[1]);
            byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
            stream.Write(established, 0, established.Length);
            using (SslStream tls = new SslStream(stream))
            {
                tls.AuthenticateAsServer(certificate);
                return Serve(tls, null);
            }
        }

        if (parts[0] != "POST")
        {
            Answer(stream, 405, "Method Not Allowed", "Only POST is accepted\n");
            return false;
        }

        byte[] body = ReadBody(stream, headers);
        string contentType;
        headers.TryGetValue("Content-Type", out contentType);

        Console.WriteLine("Device report: POST " + parts[1]);
        foreach (KeyValuePair<string, string> field in ParseForm(body, contentType ?? ""))
        {
            Console.WriteLine("  " + field.Key + " = " + field.Value);
        }
        Console.Out.Flush();

        Answer(stream, 200, "OK", "OK");
        return true;
    }

    private static void Answer(Stream stream, int status, string reason, string text)
    {
        byte[] content = Encoding.UTF8.GetBytes(text);
        string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
            + "Content-Type: text/plain; charset=utf-8\r\n"
            + "Content-Length: " + content.Length + "\r\n"
            + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(content, 0, content.Length);
        stream.Flush();
    }

    /// <summary>
    /// A line up to CRLF (or LF), as Latin-1 text; null at the end of the stream.
    /// </summary>
    private static string ReadLine(Stream stream)
    {
        StringBuilder line = new StringBuilder();
        while (true)
        {
            int b = stream.ReadByte();
            if (b < 0)
            {
                return line.Length == 0 ? null : line.ToString();
            }
            if (b == '\n')
            {
                return line.ToString().TrimEnd('\r');
            }
            line.Append((char)b);
        }
    }

    private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
    {
        string value;
        if (headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            MemoryStream body = new MemoryStream();
            while (true)
            {
                string sizeLine = ReadLine(stream) ?? throw new EndOfStreamException("chunk size");
                int size = Convert.ToInt32(sizeLine.Split(';')[0].Trim(), 16);
                if (size == 0)
                {
                    while (!string.IsNullOrEmpty(ReadLine(stream)))
                    {
                    }
                    return body.ToArray();
                }
                byte[] chunk = ReadExactly(stream, size);
                body.Write(chunk, 0, chunk.Length);
                ReadLine(stream);
            }
        }
        if (headers.TryGetValue("Content-Length", out value))
        {
            return ReadExactly(stream, int.Parse(value));
        }
        return new byte[0];
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }

    /// <summary>
    /// The fields of an x-www-form-urlencoded or multipart/form-data body; any other body is one
    /// field named "body".
    /// </summary>
    private static List<KeyValuePair<string, string>> ParseForm(byte[] body, string contentType)
    {
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
        {
            foreach (string pair in Encoding.ASCII.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value)));
            }
            return fields;
        }

        string boundary = Parameter(contentType, "boundary");
        if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundary != null)
        {
            // Latin-1 keeps one char per byte, so the parts' bytes can be cut out by index.
            string text = Encoding.Latin1.GetString(body);
            string delimiter = "--" + boundary;
            foreach (string part in text.Split(delimiter).Skip(1))
            {
                if (part.StartsWith("--"))
                {
                    break;
                }
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0)
                {
                    continue;
                }
                string head = part.Substring(0, headEnd);
                string value = part.Substring(headEnd + 4);
                if (value.EndsWith("\r\n"))
                {
                    value = value.Substring(0, value.Length - 2);
                }
                string disposition = head.Split("\r\n")
                    .FirstOrDefault(h => h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase)) ?? "";
                string name = Parameter(disposition, "name") ?? "";
                fields.Add(new KeyValuePair<string, string>(name, Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value))));
            }
            return fields;
        }

        fields.Add(new KeyValuePair<string, string>("body", Encoding.UTF8.GetString(body)));
        return fields;
    }

    /// <summary>
    /// A header parameter's value (name=value or name="value"), or null.
    /// </summary>
    private static string Parameter(string header, string name)
    {
        foreach (string piece in header.Split(';').Skip(1))
        {
            string p = piece.Trim();
            if (p.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
            {
                return p.Substring(name.Length + 1).Trim('"');
            }
        }
        return null;
    }
}
