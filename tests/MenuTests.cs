using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunSeedsProgressAndALaterRunLoadsIt()
    {
        // A fresh install seeds 999 coins and owns and wears only a1; the later run shows the
        // saved 123456 as 123,456 because GameTest fixes the invariant culture.
        Assert.Equal("999", Text("myMoney"));
        Assert.Equal("a1", ObscuredPrefs.GetString("chrList"));
        Assert.True(Active("a1"));
        Open("main", ("myMoneySav", "123456"), ("goldCoin", 4), ("chrName", "a7"));
        Assert.Equal("123,456", Text("myMoney"));
        Assert.Equal("4", Text("goldCoin"));
        Assert.True(Active("a7"));
    }

    [Fact]
    public void DailyBonusBoxAddsFiveThousandOnceADay()
    {
        // The daily box is absent on the very first launch and shows on the next run; the tap adds
        // 5000 to the seeded 999, shown as 5,999 but saved unformatted.
        Assert.False(Active("box"));
        Open("main");
        Game.Tap("box");
        Assert.Equal("5,999", Text("myMoney"));
        Assert.Equal("+5,000", Text("todayAdd"));
        Assert.False(Active("box"));
        Assert.Equal("5999", ObscuredPrefs.GetString("myMoneySav"));
        Game.Wait(2);
        // Two seconds on, the +5,000 label has faded to zero alpha; reopening on the same day
        // keeps the box hidden.
        Assert.True(GameObject.Find("todayAdd").GetComponent<TextMesh>().color.a <= 0);
        Open("main");
        Assert.False(Active("box"));
        // A claim kept by day of month alone, as on this day of an earlier month, leaves today's bonus.
        Open("main", ("today", System.DateTime.Now.ToString("dd")));
        Assert.True(Active("box"));
    }

    [Fact]
    public void SoundToggleIsSavedForTheNextRun()
    {
        // ^ means sound on and ] off; with sound off, a jump still happens but jumpSound does not
        // start.
        Assert.Equal("^", Text("sound"));
        Game.Tap("sound");
        Assert.Equal("]", Text("sound"));
        Open("main");
        Assert.Equal("]", Text("sound"));
        Game.Tap("beat");
        Assert.False(GameObject.Find("jumpSound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BeatJumpsThenOpensTheTutorialForANewPlayerAndPlayAfter()
    {
        Game.Tap("beat");
        Assert.True(GameObject.Find("player").GetComponent<Rigidbody>().velocity.y > 0);
        Assert.True(GameObject.Find("jumpSound").GetComponent<AudioSource>().isPlaying);
        // The jump stays in main for at least half a second, and by one second the tutorial is
        // open; with firstTime already 1, the same tap leads to play instead.
        Game.Wait(0.5f);
        Assert.Equal("main", Host.sceneName);
        Game.Wait(0.5f);
        Assert.Equal("tut", Host.sceneName);
        Open("main", ("firstTime", 1));
        Game.Tap("beat");
        Game.Wait(1);
        Assert.Equal("play", Host.sceneName);
    }

    [Fact]
    public void ShopOpensTheShopAndStarTheStorePage()
    {
        Game.Tap("star");
        Assert.Contains("OpenURL: market://details?id=", output.ToString());
        Game.Tap("SHOP");
        Assert.Equal("shop", Host.sceneName);
    }

    [Fact]
    public void NoAdPopupOpensAsksTheStoreUnpaidAndCloses()
    {
        Assert.False(Active("noadbuy"));
        Game.Tap("noAD");
        Game.Wait(1);
        var fade = GameObject.Find("noadFade").GetComponent<SpriteRenderer>();
        // The backdrop has faded fully in after a second; the declined purchase saves no noAdUser
        // flag, and closing fades the backdrop back to zero.
        Assert.Equal(1, fade.color.a);
        Game.Tap("noadbuy");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'play_noad', PurchaseFailureReason: PaymentDeclined", output.ToString());
        Assert.False(ObscuredPrefs.HasKey("noAdUser"));
        Game.Tap("close");
        Assert.False(Active("noadPopup"));
        Assert.Equal(0, fade.color.a);
    }

    [Fact]
    public void RestoreRunsOnApplePlatformsOnly()
    {
        Game.Tap("RestoreIAP");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", output.ToString());
        Application.platform = RuntimePlatform.IPhonePlayer;
        Game.Tap("RestoreIAP");
        Assert.Contains("RestorePurchases continuing: True", output.ToString());
    }

    [Fact]
    public void RankAndRecordShowLeaderboardsAndAchievementsOnceSignedIn()
    {
        Assert.True(Social.localUser.authenticated);
        Game.Tap("rank");
        Game.Tap("record");
        Assert.Contains("Leaderboards:", output.ToString());
        Assert.Contains("Achievements:", output.ToString());
    }

    [Fact]
    public void PoseSwapsWhenThePlayerLeavesAndLands()
    {
        var character = GameObject.Find("a1").transform;
        Game.Tap("beat");
        Game.Wait(0.1f);
        // A tenth of a second after the jump the second child shows instead of the first; the loop
        // allows up to 60 steps for landing to bring the first back, still in main.
        Assert.False(character.GetChild(0).gameObject.activeSelf);
        Assert.True(character.GetChild(1).gameObject.activeSelf);
        for (int i = 0; i < 60 && !character.GetChild(0).gameObject.activeSelf; i++) Host.Step();
        Assert.Equal("main", Host.sceneName);
        Assert.True(character.GetChild(0).gameObject.activeSelf);
        Assert.False(character.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TutorialTapMarksItSeenAndOpensPlay()
    {
        Game.Tap("beat");
        Game.Wait(1);
        Assert.Equal("tut", Host.sceneName);
        Game.Tap("beat");
        // The tutorial tap saves firstTime as 1 and opens play in the same step.
        Assert.Equal(1, ObscuredPrefs.GetInt("firstTime"));
        Assert.Equal("play", Host.sceneName);
    }

    [Fact]
    public void AReceiptThatFailsTheCheckUnlocksNothing()
    {
        var purchaser = GameObject.Find("Purchaser").GetComponent<Purchaser>();
        var product = new Product(new ProductDefinition("noad", "play_noad"), true, "{\"Store\":\"GooglePlay\",\"Payload\":\"forged\"}");
        // The forged receipt fails the check, yet ProcessPurchase still answers Complete and
        // grants nothing.
        Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(product)));
        Assert.Contains("Invalid receipt, not unlocking content", output.ToString());
        Assert.False(ObscuredPrefs.HasKey("noAdUser"));
    }
}
