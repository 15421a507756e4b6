// Stand-in for the game's server, which can't be had here: a small program that listens on
// 127.0.0.1 at the port it is given, takes the result form's POST (token, session_id, name, email)
// on the path that SendData uses and answers the JSON that SendData reads. It keeps the results it
// registered while it runs. Start it with: dotnet run --project stubs/GameApi -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class GameApi
{
    public const string Path = "/apps/game/api/game_app.php";

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("listening on http://127.0.0.1:" + args[0] + Path);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving on the port; stopping the listener ends it.</summary>
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var registered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                Serve(await listener.GetContextAsync(), registered);
            }
        });
        return listener;
    }

    static void Serve(HttpListenerContext context, HashSet<string> registered)
    {
        var response = context.Response;
        if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != Path)
        {
            response.StatusCode = 404;
            response.Close();
            return;
        }
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        response.ContentType = "application/json";
        response.Close(JsonSerializer.SerializeToUtf8Bytes(Answer(form["name"], form["email"], form["session_id"], registered)), false);
    }

    static object Answer(string name, string email, string sessionId, HashSet<string> registered)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return Error(1, "Nome mancante");
        }
        if (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
        {
            return Error(2, "E-mail mancante o non valida");
        }
        if (!registered.Add(email))
        {
            return Error(9, "Risultato già inviato con questa e-mail");
        }
        return new { ok = true, data = new { session_id = sessionId ?? Guid.NewGuid().ToString("N") } };
    }

    static object Error(int code, string message) => new { ok = false, error = new { code, message } };
}
