/*
 * Checks the high score panel against each test's own ScoreServer. Scores are posted straight to
 * the server with WWW, the panel is driven by commands, and rows are read as the "Name" texts
 * under "Content". The tests cover thirty rows to a page, the reload button after a failed
 * request, this device's score and page, and the score posted when a level is finished.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    static void Post(int score, string name, string mark)
    {
        // Global.url_up takes five values in order: score, name, mark, an empty string and
        // Global.id. WWW leaves error null only when the server answers with a success status.
        Assert.Null(new WWW(string.Format(Global.url_up, score, name, mark, "", Global.id)).error);
    }

    static string[] Rows()
    {
        return Obj("Content").GetComponentsInChildren<UnityEngine.UI.Text>().Where(t => t.name == "Name").Select(t => t.text).ToArray();
    }

    [Fact]
    public void LeaderboardListsPagesAndLeavesWithOkOrEscape()
    {
        // Scores run from 999 down to 969, so P1 heads the list, the first page holds 30 rows and
        // the second holds only P31.
        for (int i = 1; i <= 31; i++) Post(1000 - i, "P" + i, "m" + i);
        Run("HighscoreClick", "wait 2");
        Assert.Equal("30 Players", Text("message"));
        Assert.Equal(30, Rows().Length);
        Assert.Equal("P1", Rows()[0]);
        Assert.Equal("1", Obj("1").transform.FindChild("Stage").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Obj("btnNext"));
        Assert.Null(Obj("btnPrev"));

        Run("click btnNext", "wait 1");
        Assert.Equal(new[] { "P31" }, Rows());
        Assert.NotNull(Obj("btnPrev"));
        Run("click btnPrev", "wait 1");
        Assert.Equal(30, Rows().Length);

        Run("click btnOk", "wait 0.1");
        Assert.Null(Obj("HightScore"));
        Run("HighscoreClick", "wait 2", "key Escape", "wait 0.1");
        Assert.Null(Obj("HightScore"));
    }

    [Fact]
    public void UnreachableServerOffersTheReloadButton()
    {
        // The port is kept so that a second server can answer on the same URL once the first is
        // shut down.
        int port = new System.Uri(server.url).Port;
        server.Dispose();
        Run("HighscoreClick", "wait 2");
        Assert.Equal("Internet connection problems! Please check again!", Text("message"));
        Assert.NotNull(Obj("ButtonLoad"));

        using var again = new ScoreServer(port);
        Post(6, "Bob", "b");
        Run("click ButtonLoad", "wait 1");
        Assert.Equal(new[] { "Bob" }, Rows());
        Assert.Null(Obj("ButtonLoad"));
    }

    [Fact]
    public void MyScoreIsReadForThisDevice()
    {
        Post(77, "Me", SystemInfo.deviceUniqueIdentifier);
        Run("HighscoreClick", "wait 2");
        Assert.Equal(77, Find<HighScore>().myscore);
    }

    [Fact]
    public void SearchFindsThePageWithThisDevice()
    {
        for (int i = 1; i <= 31; i++) Post(1000 - i, "P" + i, i == 31 ? SystemInfo.deviceUniqueIdentifier : "m" + i);
        Run("HighscoreClick", "wait 2", "SearchStage", "wait 1");
        Assert.Equal(2, Find<HighScore>().page);
        Assert.Equal(new[] { "P31" }, Rows());
    }

    [Fact]
    public void FinishPostsTheHighScoreWithTheAccountOrPlayer()
    {
        EnterLevel(1);
        // A score of 40 plus one coin, worth 50 here, is the 90 that is posted.
        Find<DemoScene>().Score = 40;
        Run("UpdateCoin", "FinishClick", "wait 0.1", "FinishMainMenClick", "wait 3.5", "HighscoreClick", "wait 2");
        Assert.Equal(new[] { "Player" }, Rows());
        Assert.Equal("90", Obj("1").transform.FindChild("Score").GetComponent<UnityEngine.UI.Text>().text);

        // AndroidJavaObject answers getEmail with this static field, so it is cleared again before
        // the assertion.
        AndroidJavaObject.accountEmail = "ann lee@x.org";
        Run("platform Android", "HighScoreBackClick", "wait 1.3", "HighscoreClick", "wait 2", "UpHightScore", "GoToPage 0", "wait 1");
        AndroidJavaObject.accountEmail = "";
        Assert.Equal(new[] { "ann lee@x.org" }, Rows());
    }
}
