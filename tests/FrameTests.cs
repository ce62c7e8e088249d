using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EduClientEx;
using WebApiStub;
using Xunit;

// Part 002, the main frame: its rules without windows: the live list and live console requests as
// ConsultFrame and LiveCastNew make them (against the web API stand-in), the server-time clock.
public class FrameTests : IDisposable
{
    private readonly WebApiServer server;

    public FrameTests()
    {
        int port;
        server = WebApiTests.Start(out port);
        ConfigData.WebAddr = "127.0.0.1:" + port;
    }

    public void Dispose()
    {
        server.Dispose();
    }

    private static GetLiveList.Resp LiveList(string userId)
    {
        string url = "", response = "";
        GetLiveList.Resp resp = new GetLiveList.Resp();
        MsgBodyPackAndParse.PackGetLiveListReq(new GetLiveList.Req { UserID = userId }, ref url);
        Assert.Equal(0, HttpProtocol.GetResponse(url, ref response, HttpProtocol.Timeout));
        MsgBodyPackAndParse.ParserGetLiveListResp(response, ref resp);
        return resp;
    }

    // The user's lives with their times; a user with none gets no list (201: "当前没有直播").
    [Fact]
    public void LiveListGivesTheUsersLives()
    {
        GetLiveList.Resp resp = LiveList("1001");
        Assert.Equal(200, resp.status);
        GetLiveList.LiveInfo live = Assert.Single(resp.data);
        Assert.Equal("L1", live.LiveID);
        Assert.Equal("公开课直播", live.LiveName);
        Assert.Equal(1797508800, live.BeginTime);
        Assert.Equal(1797512400, live.EndTime);
        Assert.Equal(0, live.IsOpen);

        resp = LiveList("2001");
        Assert.Equal(201, resp.status);
        Assert.Null(resp.data);
    }

    // The console of a live lists its pictures with their video sources.
    [Fact]
    public void LiveConsoleGivesThePicturesAndTheirSources()
    {
        string url = "", response = "";
        GetLiveConsoleInfo.Resp resp = new GetLiveConsoleInfo.Resp();
        MsgBodyPackAndParse.PackGetLiveConsoleInfoReq(new GetLiveConsoleInfo.Req { LiveID = "L1" }, ref url);
        Assert.Equal(0, HttpProtocol.GetResponse(url, ref response, HttpProtocol.Timeout));
        MsgBodyPackAndParse.ParserGetLiveConsoleInfoResp(response, ref resp);
        Assert.Equal(200, resp.status);
        Assert.Equal(new[] { "P1", "P2" }, resp.data.PictureList.Select(p => p.pic_id));
        Assert.Equal(new[] { "1", "2" }, resp.data.PictureList[0].video_src);
        Assert.Equal(new[] { "4" }, resp.data.PictureList[1].video_src);
        Assert.Null(resp.data.DocInfo);
    }

    // The clock starts at the server's time, not the local one, and moves on with the local clock.
    [Fact]
    public void TimerBaseOnServerKeepsServerTime()
    {
        DateTime started = DateTime.Now;
        int serverTime = PubMethod.ConvertDateTimeInt(started.AddDays(-3));
        List<DateTime> ticks = new List<DateTime>();
        TimerBaseOnServer timer = new TimerBaseOnServer(serverTime);
        timer.timeEvent += t => { lock (ticks) ticks.Add(t); };
        Thread.Sleep(2500);

        DateTime[] got;
        lock (ticks) got = ticks.ToArray();
        Assert.True(got.Length >= 2);
        TimeSpan elapsed = DateTime.Now - started;
        DateTime server = PubMethod.ConvertToDateTime(serverTime);
        Assert.InRange(got.Last(), server.AddSeconds(1), server + elapsed + TimeSpan.FromSeconds(1));
        Assert.InRange((got[1] - got[0]).TotalMilliseconds, 500, 1500);
    }
}
