// Stand-in for the game's web servers (version page, notices, resource update files, stats pings): a small HTTP server.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace AlvaTix.Server
{
    /// <summary>
    /// Answers GET requests by path; one request per connection (Connection: close).
    /// </summary>
    public class WebServer : TcpService
    {
        /// <summary>Lobby port written into the version page.</summary>
        public int LobbyPort;

        public WebServer(GameState state, ServerOptions options) : base(state, options)
        {
        }

        protected override void Accept(TcpClient tcp)
        {
            Background(() => Serve(tcp));
        }

        void Serve(TcpClient tcp)
        {
            try
            {
                using (tcp)
                {
                    NetworkStream stream = tcp.GetStream();
                    string requestLine = ReadLine(stream);
                    // skip the headers
                    while (ReadLine(stream) is string header && header != "")
                    {
                    }
                    string[] parts = requestLine.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "/";
                    int q = target.IndexOf('?');
                    string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
                    int status;
                    byte[] body = Answer(path, out status);
                    string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                        + "Content-Type: text/plain; charset=utf-8\r\n"
                        + "Content-Length: " + body.Length + "\r\n"
                        + "Connection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("web: " + e.Message);
            }
        }

        byte[] Answer(string path, out int status)
        {
            status = 200;
            if (path == "/tower_version.php")
            {
                return Text("127.0.0.1|" + LobbyPort + "|" + options.ForceUpdate + "|" + options.ResourceVersion + "|" + options.CanConnect + "|1");
            }
            if (Regex.IsMatch(path, @"^/tower_notice\d*\.php$"))
            {
                lock (state)
                {
                    return Text(state.Notice);
                }
            }
            if (path == "/pay_event")
            {
                lock (state)
                {
                    return Text(state.PayEventText);
                }
            }
            if (path == "/tower_point" || path == "/tower_login2" || path == "/tower_action2" || path == "/tower_error")
            {
                return Text("ok");
            }
            // update_xml.txt and the update files: UpdateDir + the path asked
            if (path.StartsWith("/tower/") && !string.IsNullOrEmpty(options.UpdateDir))
            {
                string root = Path.GetFullPath(options.UpdateDir).TrimEnd('/') + "/";
                string file = Path.GetFullPath(root + path.Substring(1));
                if (file.StartsWith(root) && File.Exists(file))
                {
                    return File.ReadAllBytes(file);
                }
            }
            status = 404;
            return Text("not found");
        }

        static byte[] Text(string s)
        {
            return Encoding.UTF8.GetBytes(s ?? "");
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return sb.Length > 0 ? sb.ToString() : null;
                }
                if (b == '\n')
                {
                    return sb.ToString().TrimEnd('\r');
                }
                sb.Append((char)b);
            }
        }
    }
}
