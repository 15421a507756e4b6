/*
 * Drives the result form against the GameApi server on a local port, with the game pointed at it
 * through GAME_API_URL. OpenForm opens the form and checks that Invia turns on only once consent,
 * name and email are given. The single test then goes through four cases: a one-word name is
 * refused with no request sent, a bad email is tinted, valid data brings the thanks screen and
 * locks the form, and a later game gets first the already-sent notice and then, with the server
 * stopped, the connection error.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 6, the result form, against the server stand-in on a free loopback port.</summary>
public class GameOverTests : Play
{
    /// <summary>
    /// The normal colour of a field the form rejects; a field that passes goes back to Color.white.
    /// </summary>
    static readonly Color Tinted = new Color(1f, .7f, .7f, 1f);

    static void Until(Func<bool> done)
    {
        // Runs up to 1000 frames with a 10 ms real sleep after each, so that replies from the
        // server thread can arrive; on timeout it just returns and the next assert fails.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Engine.Frame();
            Thread.Sleep(10);
        }
    }

    void OpenForm()
    {
        Run("click Menu", "click Menu principale", "click Fasi", "click Invia risultato");
        Frames(0.1f);
        Assert.False(Find<Button>("Invia").interactable);
        Run("click Consenso", "type Nome Anna Rossi", "type Email anna@example.it");
        Assert.True(Find<Button>("Invia").interactable);
    }

    [Fact]
    public void Job6_FormChecksSendsThanksAndShowsServerErrors()
    {
        // Port 0 lets the system pick a free port; the listener is stopped at once so
        // GameApi.Start can bind that port.
        var free = new TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var server = GameApi.Start(port);
        Environment.SetEnvironmentVariable("GAME_API_URL", "http://127.0.0.1:" + port + GameApi.Path);
        NewGame();
        OpenForm();

        // The one-word name must fail the local check, so no request is printed.
        Assert.DoesNotContain("Send data to API", Run("type Nome Anna", "click Invia"));
        Assert.Equal(Tinted, Find<InputField>("Nome").colors.normalColor);
        Run("type Nome Anna Rossi", "type Email anna @example.it", "click Invia");
        Until(() => Find<InputField>("Email").colors.normalColor.Equals(Tinted));
        Assert.Equal(Color.white, Find<InputField>("Nome").colors.normalColor);
        Assert.Equal(Tinted, Find<InputField>("Email").colors.normalColor);

        Run("type Email anna@example.it", "click Invia");
        Until(() => Shown("Grazie") == 1);
        Assert.Equal(0, Shown("Modulo"));
        // A successful send stores SendData as 0, which turns off Invia risultato in the phases
        // menu.
        Assert.Contains("SendData\tint\t0", File.ReadAllText(Saved.File("PlayerPrefs.txt")));
        Run("click Menu principale", "click Fasi");
        Assert.False(Find<Button>("Invia risultato").interactable);

        Run("click Chiudi", "click Nuova partita", "click Conferma");
        Frames(5);
        OpenForm();
        Run("click Invia");
        Until(() => Shown("Avviso") == 1);
        Assert.Equal("Avevi già spedito il tuo risultato", Find<Text>("Messaggio").text);

        server.Stop();
        Run("click OK", "click Invia");
        Until(() => Shown("Avviso") == 1);
        Assert.Equal("Errore di communicazione con il server. Verifica la conessione ad internet.", Find<Text>("Messaggio").text);
    }
}
