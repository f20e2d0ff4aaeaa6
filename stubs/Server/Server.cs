// Stand-in for the game's two web servers (the ads-ID server and the web-log server): an HTTP proxy on
// 127.0.0.1 that answers the game's posts itself, whatever host they name (point HTTP_PROXY at it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public class Server
{
    /// <summary>A JSON object: package name -> {"admob_banner", "admob_inter", "unity"}.</summary>
    public readonly string IdsPath;
    /// <summary>Each web-log post's "data" is appended here as one line.</summary>
    public readonly string LogPath;
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    TcpListener listener;
    readonly object logLock = new object();

    public Server(string idsPath, string logPath)
    {
        IdsPath = idsPath;
        LogPath = logPath;
    }

    /// <summary>Listens on 127.0.0.1:port (0 picks a free port, see Port).</summary>
    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public void Stop() { listener.Stop(); }

    async Task Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }
        catch (Exception) { } // stopped
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // Absolute form from a proxy client: "POST http://host/path HTTP/1.1".
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                int length = 0;
                for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(colon + 1).Trim());
                }
                char[] body = new char[length];
                reader.ReadBlock(body, 0, length);
                string data = Field(new string(body), "data");
                string path = request.Length > 1 ? request[1] : "";
                int q = path.IndexOf('?');
                if (q >= 0) path = path.Substring(0, q);

                string answer = null;
                if (path.EndsWith("/adIDs.php")) answer = AdIDs(data);
                else if (path.EndsWith("/log.php")) answer = WebLog(data);
                Console.WriteLine((request.Length > 1 ? request[1] : "?") + " " + data + " -> " + (answer ?? "404"));

                byte[] content = Encoding.UTF8.GetBytes(answer ?? "Not found");
                string head = (answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                    "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(content);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    /// <summary>The value of one field of an application/x-www-form-urlencoded body, or "".</summary>
    static string Field(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name) return WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return "";
    }

    /// <summary>{"id": package} -> {"result":0, and the package's IDs}, or {"result":1} for an unknown one.</summary>
    string AdIDs(string data)
    {
        string package = null;
        try { package = (string)JsonNode.Parse(data)?["id"]; } catch (Exception) { }
        JsonObject ids = JsonNode.Parse(File.ReadAllText(IdsPath)) as JsonObject;
        JsonObject answer = new JsonObject();
        if (package != null && ids != null && ids[package] is JsonObject entry)
        {
            answer["result"] = 0;
            foreach (KeyValuePair<string, JsonNode> p in entry) answer[p.Key] = p.Value?.DeepClone();
        }
        else
        {
            answer["result"] = 1;
        }
        return answer.ToJsonString();
    }

    string WebLog(string data)
    {
        lock (logLock) File.AppendAllText(LogPath, data + "\n");
        return "{\"result\":0}";
    }

    /// <summary>dotnet run --project stubs/Server -- [port=8080] [ids.json=adIDs.json beside the program] [log=weblog.txt]</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string ids = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "adIDs.json");
        string log = args.Length > 2 ? args[2] : "weblog.txt";
        Server server = new Server(Path.GetFullPath(ids), Path.GetFullPath(log));
        server.Start(port);
        Console.WriteLine("Listening on 127.0.0.1:" + server.Port + " (ids " + server.IdsPath + ", log " + server.LogPath + ")");
        Console.WriteLine("Point the game at it with HTTP_PROXY=http://127.0.0.1:" + server.Port + "; Ctrl+C stops.");
        Thread.Sleep(Timeout.Infinite);
    }
}
