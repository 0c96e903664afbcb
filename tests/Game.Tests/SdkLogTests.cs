/*
 * Checks three things: the device log steps recorded in Java.LogSDK.sent, NetLoader's form post to
 * a local HTTP listener, and LocalizeManager's lookups keyed by the saved ad channel.
 * StartedGame.Ensure runs in the constructor, so the startup's own log entries are already in the
 * sent list when a test starts.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;
using Xunit;

public class SdkLogTests
{
    public SdkLogTests() { StartedGame.Ensure(); }

    [Fact]
    public void TheStartSendsTheEnterGameStepOnceUntilAGameHasStarted()
    {
        // The startup has already logged "226:1". Counting from here, the two calls together add
        // exactly one entry, "226:15".
        Assert.Contains("226:1", Java.LogSDK.sent);

        int sent = Java.LogSDK.sent.Count;
        DevieceLogManager.instance.SendStartGameStep();
        DevieceLogManager.instance.SendLoadingStart();
        Assert.Equal(sent + 1, Java.LogSDK.sent.Count);
        Assert.Equal("226:15", Java.LogSDK.sent[sent]);
    }

    [Fact]
    public async Task NetLoaderPostsTheInstallStepToTheLogUrl()
    {
        // Binding to port 0 lets the OS pick a free port; the port is read and released, then used
        // for the HttpListener prefix.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/game/");
        listener.Start();
        // The context is requested before the loader is created, so the listener is already
        // waiting when the post goes out.
        var request = listener.GetContextAsync();

        NetLoader loader = new GameObject("NetLoader").AddComponent<NetLoader>();
        loader.msgSendURL = "http://127.0.0.1:" + port + "/game/addAppLog";
        loader.startSendLog(3);

        // If nothing arrives within ten seconds, the delay wins and the Same assertion fails
        // instead of the test hanging.
        Assert.Same(request, await Task.WhenAny(request, Task.Delay(10000)));
        HttpListenerContext context = await request;
        // The body is a URL-encoded form; the test expects type to echo startSendLog's argument 3
        // and app_id to be "225".
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        context.Response.Close();
        Assert.Equal("POST", context.Request.HttpMethod);
        Assert.Equal("/game/addAppLog", context.Request.Url.AbsolutePath);
        Assert.Equal("3", form["type"]);
        Assert.Equal("225", form["app_id"]);

        Stopwatch clock = Stopwatch.StartNew();
        while (loader != null && clock.ElapsedMilliseconds < 10000) EngineHost.Step();
        Assert.True(loader == null);
    }

    [Fact]
    public void ChannelStringsComeFromTheChannelRowThenTheDefaultRow()
    {
        // The channel is saved under "G_DataType_" plus the enum's number. moreGame and about
        // resolve to text, while help is found in neither row, so the fallback "x" comes back.
        PlayerPrefs.SetString("G_DataType_" + (int)G_DataType.AD_CHANNEL, "0002160");
        Assert.Equal("更多游戏", LocalizeManager.GetString("moreGame", "x"));
        Assert.Equal("关于", LocalizeManager.GetString("about", "x"));
        Assert.Equal("x", LocalizeManager.GetString("help", "x"));
    }
}
