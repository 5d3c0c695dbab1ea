/*
 * Checks where levels come from and how they are kept. On a first start they come from the
 * built-in resource, on later starts from the encrypted Levels.xml cache, and a cloud feed served
 * by a local HttpListener replaces both. It also checks the text form of a level grid, its
 * checksum, and the lives timer with its refill and reminders. Each test reads results through
 * World.Levels and GameDataManagement after Restart, so the order of restarts within a test
 * decides which source is used.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LevelDataTests : GameTest
{
    string Cache
    {
        // The cache file lives in the test's own saved-data folder.
        get { return Path.Combine(dataPath, "Levels.xml"); }
    }

    static string[] Names()
    {
        return World.Levels.Select(l => l.name).ToArray();
    }

    [Fact]
    public void LevelsComeFromTheResourceThenFromTheEncryptedCache()
    {
        Assert.Equal(new[] { "a1f0", "d5fe", "bf52", "c57b", "905", "e3a7", "7c21", "b055" }, Names());
        Assert.All(World.Levels, l => Assert.Contains(" OK ", l.message));
        Assert.Contains("Loading Resources Asset", Printed());
        string saved = File.ReadAllText(Cache);
        // The cache on disk holds no level id in plain form; decrypting it yields the level XML.
        Assert.DoesNotContain("a1f0", saved);
        Assert.Contains("<gsx:levelid>a1f0</gsx:levelid>", GameDataManagement.Decrypt(saved));

        // The second start reads the cache instead of the resource.
        Restart();
        string printed = Printed();
        Assert.Contains("Local Levels Loaded!", printed);
        Assert.DoesNotContain("Loading Resources Asset", printed);
        Assert.Equal(8, World.Levels.Count);

        // A reader before World's Awake gets them too.
        typeof(World).GetField("levels", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        World.Instance = null;
        Assert.Equal(8, World.Levels.Count);
    }

    static string Entry(string id, int[,] data, string checksum)
    {
        string[] fields = { "levelid", id, "leveldata", LevelInfo.LevelToString(data), "checksum", checksum, "owner", "Tester",
            "type", "Moves", "moves", "7", "time", "30", "table", "World 9", "levelposition", "1" };
        // Fields are name and value pairs, each wrapped as <gsx:name>value</gsx:name> inside one
        // entry element.
        StringBuilder entry = new StringBuilder("<entry>");
        for (int i = 0; i < fields.Length; i += 2)
        {
            entry.Append("<gsx:" + fields[i] + ">" + fields[i + 1] + "</gsx:" + fields[i] + ">");
        }
        return entry.Append("</entry>").ToString();
    }

    [Fact]
    public async Task CloudFeedReplacesTheLevelsAndTheCacheKeepsThemOffline()
    {
        int[,] first = World.Levels[0].data, second = World.Levels[6].data;
        string feed = "<feed xmlns=\"urn:l\" xmlns:gsx=\"urn:f\"><updated>2030-01-01T00:00:00Z</updated>"
            + Entry("c1", first, Md5.Md5Sum(LevelInfo.LevelToString(first)))
            + Entry("c2", second, Md5.Md5Sum(LevelInfo.LevelToString(second)))
            + "</feed>";

        // Binding to port 0 lets the system pick a free port, which is then released for the
        // HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The feed, then a sign-in page.
        string[] bodies = { feed, "<html><body>Please sign in<br></body></html>" };
        // The server answers two requests in order, one for each Restart below.
        Task serving = Task.Run(() =>
        {
            foreach (string text in bodies)
            {
                HttpListenerContext context = server.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(text);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        string printed;
        try
        {
            Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + port);
            Restart();
            printed = Printed();
            // The second start gets the sign-in page instead of a feed and keeps the cached
            // levels.
            Restart();
            // WaitAsync throws a TimeoutException if both requests have not arrived within 15
            // seconds.
            await serving.WaitAsync(TimeSpan.FromSeconds(15));
        }
        finally
        {
            server.Close();
            // The closed port is restored even on failure, so later tests stay offline.
            Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:9");
        }
        Assert.Contains("Cloud data creation success!", printed);
        Assert.Contains("the cached ones stay", Printed());
        Assert.Equal(new[] { "c1", "c2" }, Names());
        Assert.Equal(second, World.Levels[1].data);
        // The message joins the id, the owner, the checksum result and the table with the
        // position.
        Assert.Equal("c2 Tester OK World 9-1", World.Levels[1].message);
        // The cache stores the feed text exactly as served.
        Assert.Equal(feed, GameDataManagement.Decrypt(File.ReadAllText(Cache)));

        Restart();
        // Against the closed port nothing is fetched and the levels from the feed remain.
        Assert.DoesNotContain("Data fetched", Printed());
        Assert.Equal(new[] { "c1", "c2" }, Names());
    }

    [Fact]
    public void LevelInfoParsesAnyLayoutAndChecksTheChecksum()
    {
        int[,] board = World.Levels[3].data;
        string text = LevelInfo.LevelToString(board);
        // Each row is written in braces with ", " between values and ",\n" after it.
        Assert.StartsWith("{110, 110, 110, 110, 110, 110, 110, 110},\n", text);
        Assert.Equal(board, LevelInfo.StringToLevel(text));
        // Extra spaces, CRLFs, doubled braces and trailing text still parse to the same grid.
        string loose = "{" + string.Join(" ,\r\n", board.Cast<int>()) + "}}  999";
        Assert.Equal(board, LevelInfo.StringToLevel(loose));
        // A grid one value short throws IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => LevelInfo.StringToLevel(string.Join(",", board.Cast<int>().Skip(1))));

        string sum = Md5.Md5Sum(text);
        // The checksum is compared with the canonical text, not the text given. The sum of the
        // canonical text reads OK for the loose input, while the sum of the loose text reads
        // Error.
        Assert.Equal("c57b Me OK W-4", new LevelInfo("c57b", loose, sum, "Me", "Normal", "0", "0", "W", "4").message);
        Assert.Equal("c57b Me Error W-4", new LevelInfo("c57b", loose, Md5.Md5Sum(loose), "Me", "Normal", "0", "0", "W", "4").message);
    }

    [Fact]
    public void LivesRegenerateWithTimerAndARefill()
    {
        long now = DateTime.Now.Ticks;
        GameDataManagement.SaveLives(2);
        GameDataManagement.SaveTime(now - 1000 * TimeSpan.TicksPerSecond);
        Run("click Play", "wait 0.1");

        // These numbers fit one life per 900 seconds. Two lives saved 1000 s ago become 3, the
        // clock moves to about 100 s ago, and the next life comes in 800 s, or 13:20.
        Assert.Equal("3", Text("Lives"));
        Assert.InRange((now - GameDataManagement.LoadTime()) / TimeSpan.TicksPerSecond, 98, 100);
        Assert.Matches("^13:(20|19)$", Text("Next Life"));

        GameDataManagement.SaveLives(0);
        StarsPopupOffer.offered = true;
        // Only what a button sends gets through: no refill without paying.
        Run("click 1", "send \"Out Of Lives\" BuyGameLogic");
        Assert.Equal(0, LivesCounter.lives);
        Assert.Contains("Error: no button sends BuyGameLogic", Printed());
        Run("send \"Out Of Lives\" GiveMoreLives");
        Assert.True(Shown("Stars Popup"));
        Assert.Equal(0, LivesCounter.lives);
        Assert.NotNull(GameObject.Find("Lives/Lives Time"));
        GameIAP.stars = 25;
        Run("click \"Stars Close\"", "send \"Out Of Lives\" GiveMoreLives");
        // A refill costs 19 stars, taking 25 to 6, fills the lives to 5 and restarts the clock at
        // the present time.
        Assert.Equal(6, GameIAP.stars);
        Assert.Equal("5", Text("Lives"));
        Assert.InRange((GameDataManagement.LoadTime() - now) / TimeSpan.TicksPerSecond, 0, 2);
        // The refilled popup parked itself: one Back leaves for the menu.
        Run("click \"Levels Back\"");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void LivesClampAtFiveAndLosingTheFifthStartsTheClockAndReminders()
    {
        long now = DateTime.Now.Ticks;
        GameDataManagement.SaveLives(4);
        GameDataManagement.SaveTime(now - 3000 * TimeSpan.TicksPerSecond);
        PlayLevel(1);

        // The 3000 seconds would give more than one life, but the lives stop at 5. Play then
        // spends one, and the clock starts now with 15:00 to go.
        Assert.Equal(4, LivesCounter.lives);
        Assert.InRange((GameDataManagement.LoadTime() - now) / TimeSpan.TicksPerSecond, 0, 2);
        Assert.Matches("^(15:00|14:59)$", LivesCounter.Instance.TimeRemainingToNextLife());
        // Slot 3 holds a reminder 899 to 900 seconds out, and slot 2 * d holds one d days out for
        // each d in the list.
        ELANNotification full = ELANNotification.scheduled[3];
        Assert.Equal(EnumTimeType.Seconds, full.delayTypeTime);
        Assert.InRange(full.delay, 899, 900);
        int[] days = { 1, 2, 3, 5, 7, 15, 21, 30 };
        Assert.All(days, d => Assert.Equal(EnumTimeType.Days, ELANNotification.scheduled[2 * d].delayTypeTime));
        Assert.Equal(days, days.Select(d => ELANNotification.scheduled[2 * d].delay));
    }
}
