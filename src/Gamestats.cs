using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client of the game's stats server. A GET with game, start and count answers one line an entry,
/// name TAB score, best first; a POST of game, name, mail, phone, country and score answers the
/// new entry's zero-based rank.
/// </summary>
public class Gamestats
{
    /// <summary>
    /// Address of the stats server; the default is the stand-in server on this machine.
    /// </summary>
    public static string serverUrl = "http://localhost:8091/";
    /// <summary>
    /// The highscore list's three columns (rank, name, score), one line a row.
    /// </summary>
    public static string hs_spalte1 = string.Empty;
    public static string hs_spalte2 = string.Empty;
    public static string hs_spalte3 = string.Empty;
    private int gameId;

    public Gamestats(int gameId)
    {
        this.gameId = gameId;
    }

    public virtual IEnumerator loadHighscore(int start, int count, CompilerGenerated.VoidCallback onError)
    {
        WWW www = new WWW(serverUrl + "?game=" + gameId + "&start=" + start + "&count=" + count);
        yield return www;
        if (www.error != null)
        {
            onError();
            yield break;
        }
        List<string> ranks = new List<string>();
        List<string> names = new List<string>();
        List<string> scores = new List<string>();
        foreach (string line in www.text.Split('\n'))
        {
            string[] entry = line.Split('\t');
            if (entry.Length < 2)
                continue;
            ranks.Add((start + ranks.Count + 1) + ".");
            names.Add(entry[0]);
            scores.Add(entry[1]);
        }
        hs_spalte1 = string.Join("\n", ranks);
        hs_spalte2 = string.Join("\n", names);
        hs_spalte3 = string.Join("\n", scores);
    }

    public virtual IEnumerator saveHighscore(string name, string mail, string phone, string country, int score, CompilerGenerated.VoidCallback onDone, CompilerGenerated.VoidCallback onError)
    {
        WWWForm form = new WWWForm();
        form.AddField("game", gameId);
        form.AddField("name", name);
        form.AddField("mail", mail);
        form.AddField("phone", phone);
        form.AddField("country", country);
        form.AddField("score", score);
        WWW www = new WWW(serverUrl, form);
        yield return www;
        if (www.error != null)
        {
            onError();
            yield break;
        }
        Globals.userPos = int.Parse(www.text.Trim());
        onDone();
    }
}
