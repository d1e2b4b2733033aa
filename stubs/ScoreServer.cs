// Stand-in for the game's online score server (a game's server is not rebuilt): it listens over HTTP
// on a loopback port and keeps the posted rows in memory, answering the three requests that the game
// makes: /sc/score.jsp (post a score), /sc/GetDC (a page of 30 rows) and /sc/getDiem (a device's score).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Xml.Linq;

public class ScoreServer : IDisposable
{
    class Row
    {
        public int id, score;
        public string name, email, mark;
    }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Row> rows = new Dictionary<string, Row>();

    /// <summary>The base address, such as http://127.0.0.1:port</summary>
    public readonly string url;

    public ScoreServer(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(url + "/");
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(result); }
        catch (Exception) { return; }
        listener.BeginGetContext(Serve, null);
        var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
        string answer;
        lock (rows) answer = Answer(context.Request.Url.AbsolutePath, query);
        context.Response.StatusCode = answer == null ? 404 : 200;
        byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    string Answer(string path, System.Collections.Specialized.NameValueCollection query)
    {
        switch (path)
        {
            case "/sc/score.jsp":
                int score = int.Parse(query["score"]);
                if (!rows.TryGetValue(query["mark"], out Row row))
                    rows[query["mark"]] = row = new Row { id = rows.Count + 1, mark = query["mark"], score = score };
                row.name = query["name"];
                row.email = query["email"];
                row.score = Math.Max(row.score, score);
                return "ok";
            case "/sc/GetDC":
                int page = int.Parse(query["page"]);
                var ranked = rows.Values.OrderByDescending(r => r.score).ThenBy(r => r.id).ToList();
                var results = new XElement("results", new XAttribute("count", ranked.Count));
                for (int i = (page - 1) * 30; i >= 0 && i < Math.Min(ranked.Count, page * 30); i++)
                    results.Add(new XElement("items", new XElement("id", ranked[i].id), new XElement("name", ranked[i].name),
                        new XElement("score", ranked[i].score), new XElement("email", ranked[i].email),
                        new XElement("mark", ranked[i].mark), new XElement("pos", i + 1)));
                return results.ToString();
            case "/sc/getDiem":
                return rows.TryGetValue(query["mark"] ?? "", out Row mine) ? "" + mine.score : "0";
        }
        return null;
    }

    public void Dispose() { listener.Close(); }
}
