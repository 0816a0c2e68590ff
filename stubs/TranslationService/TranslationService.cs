// Stand-in for the web translation service that BaiduAPI.TRANSLATIONURL names: answers MainPage's GET
// (client_id, q, from, to) with the JSON that Result.cs reads, translating each line of q through the small
// glossary beside it. Usage: TranslationService PORT CLIENT_ID
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public static class TranslationService
{
    private static readonly string[] Languages = { "en", "zh", "jp" };
    private static readonly string[][] Glossary = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "glossary.tsv"))
        .Skip(1).Select(row => row.Split('\t')).ToArray();

    private static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("Translation stand-in on http://127.0.0.1:{0}/ for client_id {1}", args[0], args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Serves on 127.0.0.1:port, accepting only the given client_id.
    /// </summary>
    public static HttpListener Start(int port, string clientId)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var query = context.Request.QueryString;
                byte[] body = Encoding.UTF8.GetBytes(Answer(query["client_id"] == clientId, query["q"] ?? "", query["from"], query["to"]));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        return listener;
    }

    private static string Answer(bool accepted, string q, string from, string to)
    {
        if (!accepted)
            return JsonSerializer.Serialize(new { error_code = "401", error_msg = "client_id not accepted" });
        if (from == "auto")
            from = q.Any(c => c >= '\u3040' && c <= '\u30ff') ? "jp" : q.Any(c => c >= '\u4e00' && c <= '\u9fff') ? "zh" : "en";
        if (to == "auto")
            to = from == "zh" ? "en" : "zh";
        int source = Array.IndexOf(Languages, from), target = Array.IndexOf(Languages, to);
        var segments = q.Replace("\r", "").Split('\n').Select(line => new { src = line, dst = Translate(line, source, target) });
        return JsonSerializer.Serialize(new { from, to, trans_result = segments });
    }

    // A segment found whole is replaced whole; else English goes word by word, Chinese and Japanese by
    // longest match. What the glossary lacks stays as it is.
    private static string Translate(string text, int source, int target)
    {
        var whole = Find(text.Trim(), source);
        if (whole != null)
            return whole[target];
        if (source == 0)
            return string.Join(target == 0 ? " " : "", text.Split(' ').Select(word => Find(word, source)?[target] ?? word));
        var translated = new StringBuilder();
        for (int i = 0; i < text.Length;)
        {
            var row = Glossary.Where(r => string.CompareOrdinal(text, i, r[source], 0, r[source].Length) == 0)
                .OrderByDescending(r => r[source].Length).FirstOrDefault();
            if (row == null)
            {
                translated.Append(text[i++]);
                continue;
            }
            if (target == 0 && translated.Length > 0)
                translated.Append(' ');
            translated.Append(row[target]);
            i += row[source].Length;
        }
        return translated.ToString();
    }

    private static string[] Find(string text, int source)
    {
        return Glossary.FirstOrDefault(row => string.Equals(row[source], text, StringComparison.OrdinalIgnoreCase));
    }
}
