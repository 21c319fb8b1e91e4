// Stand-in for the game's stats server: a small HTTP server on this machine that keeps highscores
// in memory, per game, ranked by score, higher first, equal scores in order of arrival.
//   GET /?game=G&start=S&count=C  answers one line an entry, name TAB score, best first
//   POST game, name, mail, phone, country, score (a form)  stores the entry, answers its zero-based rank
// Started as: StatsServer [PORT]; the default port is the one Gamestats' default address names.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class StatsServer
{
    private readonly Dictionary<string, List<NameValueCollection>> games = new Dictionary<string, List<NameValueCollection>>();
    private readonly HttpListener listener = new HttpListener();

    public StatsServer(int port)
    {
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
        new StatsServer(port);
        Console.WriteLine("stats server on http://localhost:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop() => listener.Close();

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            HttpListenerResponse response = context.Response;
            try
            {
                Answer(response, Handle(context.Request));
            }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException)
            {
                response.StatusCode = 400;
                Answer(response, e.Message);
            }
        }
    }

    private string Handle(HttpListenerRequest request)
    {
        lock (games)
        {
            if (request.HttpMethod == "POST")
            {
                NameValueCollection entry = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                List<NameValueCollection> list = Entries(entry["game"]);
                int score = int.Parse(entry["score"]);
                int rank = list.Count(e => int.Parse(e["score"]) >= score);
                list.Insert(rank, entry);
                return rank.ToString();
            }
            NameValueCollection query = request.QueryString;
            return string.Concat(Entries(query["game"]).Skip(int.Parse(query["start"] ?? "0")).Take(int.Parse(query["count"] ?? "10"))
                .Select(e => e["name"] + "\t" + e["score"] + "\n"));
        }
    }

    private List<NameValueCollection> Entries(string game) =>
        games.TryGetValue(game ?? string.Empty, out List<NameValueCollection> list) ? list : games[game ?? string.Empty] = new List<NameValueCollection>();

    private static void Answer(HttpListenerResponse response, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        response.ContentType = "text/plain; charset=utf-8";
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
