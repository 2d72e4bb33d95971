/*
 * Exercises the play scene end to end: each test seeds saved preferences through Open, taps named
 * objects, advances time with Game.Wait, then reads shown text, object activity, collider tags and
 * the encrypted preferences the scene writes. Random box outcomes come from UnityEngine.Random, so
 * tests that assert amounts call InitState before the tap that rolls. The asserted numbers hold
 * only for that seed and that order of taps. Balances are saved as plain digit strings under
 * myMoneySav but shown with thousands separators.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void FreeBeatAddsOne()
    {
        Open("play");
        Game.Tap("beat");
        Assert.Equal("+1", Text("addMoney"));
        Assert.Equal("BEAT 1", Text("beatCount"));
        Game.Tap("beat");
        Game.Wait(0.3f);
        Assert.Equal("1,000", Text("myMoney"));
        // The saved balance is the unformatted string, while the displayed one above carries a
        // separator.
        Assert.Equal("1000", ObscuredPrefs.GetString("myMoneySav"));
        Assert.Equal(1, ObscuredPrefs.GetInt("beatCount"));
    }

    [Fact]
    public void RandomBoxPaysByTheRollAndMultipliesProfitByTheCombo()
    {
        // The LV1 box costs 500 and shows a 1,000 maximum; with seed 0 the first two rolls are 730
        // and 870.
        Open("play", ("myMoneySav", "5000"));
        UnityEngine.Random.InitState(0);
        Game.Tap("LV1");
        Assert.Equal("500", Text("boxPriceTxt"));
        Assert.Equal("1,000", Text("maxMoney"));
        Game.Tap("beat");
        Game.Wait(1.3f);
        Assert.Equal("730", Text("randomMoney"));
        // Profit is the roll minus the price: 730 - 500 = +230, so 5,000 becomes 5,230 once the
        // count-up finishes.
        Assert.Equal("+230", Text("addMoney"));
        Game.Wait(3);
        Assert.Equal("5,230", Text("myMoney"));
        Game.Tap("beat");
        Game.Wait(1.3f);
        Assert.Equal("870", Text("randomMoney"));
        // A second profit in a row doubles it: (870 - 500) x 2 = 740, and 5,230 + 740 = 5,970
        // below.
        Assert.Equal("+370 x2", Text("addMoney"));
        Assert.Equal("GOOD !!", Text("comboWord"));
        // The coin effect is on during the combo payout and off again once the balance settles.
        Assert.True(Active("coin0"));
        Game.Wait(3);
        Assert.Equal("5,970", Text("myMoney"));
        Assert.False(Active("coin0"));
    }

    [Fact]
    public void RandomBoxLossResetsTheComboAndKeepsAnAffordableBox()
    {
        Open("play", ("myMoneySav", "5000"));
        // Seed 3 makes the first roll a loss: 5,000 - 210 = 4,790.
        UnityEngine.Random.InitState(3);
        Game.Tap("LV1");
        Game.Tap("beat");
        Game.Wait(1.3f);
        Assert.Equal("-210", Text("addMoney"));
        Game.Wait(1);
        Assert.Equal("4,790", Text("myMoney"));
        // After the loss the 500 box is still affordable and stays selected, and the next profit
        // shows no multiplier because the loss reset the combo.
        Assert.Equal("500", Text("boxPriceTxt"));
        Game.Tap("beat");
        Game.Wait(1.3f);
        Assert.Equal("+200", Text("addMoney"));
    }

    [Fact]
    public void GradesFollowTheBalanceThresholds()
    {
        // Each pair is a saved balance and its expected grade: F starts at 1,000 and each further
        // power of ten steps up one letter to S at 1,000,000,000, while below 1,000 the grade is
        // empty.
        var grades = new[] { ("999", ""), ("1000", "F"), ("9999", "F"), ("10000", "E"), ("100000", "D"), ("1000000", "C"), ("10000000", "B"), ("100000000", "A"), ("1000000000", "S"), ("9999999999", "S") };
        foreach (var (money, grade) in grades)
        {
            // Open runs once per case, so every balance starts in a fresh scene.
            Open("play", ("myMoneySav", money));
            Assert.Equal(grade, Text("grade"));
        }
    }

    [Fact]
    public void GradeUpThrowsAPartyAndOffersAllIn()
    {
        // One beat lifts 9,999 to 10,000, crossing into grade E.
        Open("play", ("myMoneySav", "9999"));
        Game.Tap("beat");
        Game.Wait(0.3f);
        Assert.Equal("E", Text("grade"));
        Assert.Equal("GRADE UP!!", Text("addMoney"));
        Assert.True(GameObject.Find("party1").GetComponent<ParticleSystem>().isPlaying);
        // Reaching E turns the LV6 and LV7 boxes on, which shows in their collider tags, while LV8
        // stays off.
        Assert.Equal("boxOn", Collider("LV6").tag);
        Assert.Equal("boxOn", Collider("LV7").tag);
        Assert.Equal("boxOff", Collider("LV8").tag);
    }

    [Fact]
    public void GradeDownBelowFDropsTheBone()
    {
        Open("play", ("myMoneySav", "1000"));
        // Seed 1 gives a 250 loss on the 500 box: 1,000 falls to 750, under the F threshold, so
        // the grade clears and the bone drops.
        UnityEngine.Random.InitState(1);
        Game.Tap("LV1");
        Game.Tap("beat");
        Game.Wait(2.5f);
        Assert.Equal("750", Text("myMoney"));
        Assert.Equal("", Text("grade"));
        Assert.Equal("GRADE DOWN!!", Text("addMoney"));
        Assert.True(Active("bone"));
        // A negative vertical velocity shows the bone is falling.
        Assert.True(GameObject.Find("bone").GetComponent<Rigidbody>().velocity.y < 0);
    }

    [Fact]
    public void NoAdDroneShowsAtFiveHundredOrLessUntilClosedOrBought()
    {
        // The drone appears only at a balance of 500 or less, so 501 hides it.
        Open("play", ("myMoneySav", "501"));
        Assert.False(Active("noadDron"));
        Open("play", ("myMoneySav", "500"));
        Game.Tap("noadDron");
        Game.Wait(1);
        // Full opacity of noadFade shows the popup has faded in before close is tapped.
        Assert.Equal(1, GameObject.Find("noadFade").GetComponent<SpriteRenderer>().color.a);
        Game.Tap("close");
        Assert.False(Active("noadDron"));
        Assert.False(Active("noadPopup"));
        // A saved noAdUser flag keeps the drone hidden.
        Open("play", ("noAdUser", 1));
        Assert.False(Active("noadDron"));
    }

    [Fact]
    public void AllInLosesAllReturnsTheStakeOrMultipliesIt()
    {
        // Each case is a seed, the resolved stake text and the final balance: x0 loses the 10,000
        // stake, x1 returns it and x10 pays 100,000.
        foreach (var (seed, result, money) in new[] { (1, "10,000 x0", "0"), (5, "10,000 x1", "10,000"), (0, "10,000 x10", "100,000") })
        {
            Open("play", ("myMoneySav", "9999"));
            Game.Tap("beat");
            Game.Wait(0.3f);
            // Seeding just before the LV6 tap fixes the multiplier rolled by the following beat.
            UnityEngine.Random.InitState(seed);
            Game.Tap("LV6");
            Assert.Equal("10,000 x?", Text("addMoney"));
            Game.Tap("beat");
            // The all-in box turns off as soon as its beat starts.
            Assert.Equal("boxOff", Collider("LV6").tag);
            Game.Wait(1.3f);
            Assert.Equal(result, Text("addMoney"));
            Game.Wait(3);
            Assert.Equal(money, Text("myMoney"));
        }
    }

    [Fact]
    public void AdBoxEarnsAPointThroughARewardedAdAndLV17ResetsTo500()
    {
        Open("play", ("myMoneySav", "500"));
        UnityEngine.Random.InitState(1);
        // LV12 is an ad box: its beat shows a rewarded video and grants one ad point, which turns
        // LV13 on but not LV14.
        Game.Tap("LV12");
        Game.Tap("beat");
        Game.Wait(1.5f);
        Assert.Contains("Advertisement shown: rewardedVideo", output.ToString());
        Assert.Equal("1", Text("ad"));
        Assert.Equal(1, ObscuredPrefs.GetInt("adTotalCount"));
        Assert.Equal("boxOn", Collider("LV13").tag);
        Assert.Equal("boxOff", Collider("LV14").tag);
        // LV17 resets the run, so the beat count and ad points drop to 0 and the saved balance
        // goes back to 500.
        Game.Tap("LV17");
        Game.Tap("beat");
        Assert.Equal("BEAT 0", Text("beatCount"));
        Assert.Equal(0, ObscuredPrefs.GetInt("adTotalCount"));
        Assert.Equal("500", ObscuredPrefs.GetString("myMoneySav"));
    }

    [Fact]
    public void AdBoxesSpendTheirAdPointCost()
    {
        Open("play", ("myMoneySav", "500"));
        Game.Tap("LV12");
        // Three LV12 rounds, each given 4 seconds to finish, collect three ad points.
        for (int i = 0; i < 3; i++)
        {
            Game.Tap("beat");
            Game.Wait(4);
        }
        Assert.Equal("3", Text("ad"));
        Game.Tap("LV14");
        // LV14's price text shows its ad-point cost of 3, and playing it brings the points down to
        // 0.
        Assert.Equal("} 3", Text("boxPriceTxt"));
        Game.Tap("beat");
        Game.Wait(1.3f);
        Assert.StartsWith("+", Text("addMoney"));
        Game.Wait(3);
        Game.Tap("LV12");
        Assert.Equal("0", Text("ad"));
    }

    [Fact]
    public void AdFreePlayersGetTheCountdownInsteadOfAnAd()
    {
        // With noAdUser set, the ad box counts down from 15 seconds instead of showing an ad, then
        // closes and still grants the point.
        Open("play", ("myMoneySav", "500"), ("noAdUser", 1));
        UnityEngine.Random.InitState(1);
        Game.Tap("LV12");
        Game.Tap("beat");
        Game.Wait(1.5f);
        Assert.Equal("15", Text("adCount"));
        Game.Wait(16);
        Assert.False(Active("adbox"));
        Assert.Equal("1", Text("ad"));
        Assert.DoesNotContain("Advertisement shown", output.ToString());
    }

    [Fact]
    public void ReachingGShowsTheGoalAwardsAGoldCoinReportsAndResets()
    {
        // One beat pushes 9,999,999,999 to 10,000,000,000, which is grade G.
        Open("play", ("myMoneySav", "9999999999"));
        Game.Tap("beat");
        Game.Wait(0.3f);
        Assert.Equal("G", Text("grade"));
        Game.Wait(1.5f);
        // After the goal screen the total and best beat are recorded and a gold coin is saved,
        // then the balance and beat count reset to 500 and 0.
        Assert.Equal("TOTAL G : 1", Text("gCount"));
        Assert.Equal("BEST BEAT : 1", Text("minBeat"));
        Assert.Equal("1", Text("goldCoin"));
        Assert.Equal(1, ObscuredPrefs.GetInt("goldCoin"));
        Assert.Equal("500", ObscuredPrefs.GetString("myMoneySav"));
        Assert.Equal(0, ObscuredPrefs.GetInt("beatCount"));
        // The asserts look for the reported leaderboard scores in the captured output after the
        // leaderboard UI is opened.
        Social.ShowLeaderboardUI();
        Assert.Contains("LEADERBOARD_G_ID 1", output.ToString());
        Assert.Contains("LEADERBOARD_BEST_BEAT_ID 1", output.ToString());
    }

    [Fact]
    public void AComboRecordOfFiveReportsItsAchievement()
    {
        Open("play", ("myMoneySav", "5000"));
        // Seed 237 yields five profitable LV1 rolls in a row, which raises the saved maxCombo to
        // 5.
        UnityEngine.Random.InitState(237);
        Game.Tap("LV1");
        for (int i = 0; i < 5; i++)
        {
            Game.Tap("beat");
            Game.Wait(4);
        }
        Assert.Equal(5, ObscuredPrefs.GetInt("maxCombo"));
        Social.ShowAchievementsUI();
        Assert.Contains("ACHIEVEMENT_COMBO_5_ID 100%", output.ToString());
    }

    [Fact]
    public void HomeAndShopLeavePlayAndBackQuitsOnAndroid()
    {
        Open("play");
        Game.Tap("home");
        Assert.Equal("main", Host.sceneName);
        Open("play");
        Game.Tap("shop");
        Assert.Equal("shop", Host.sceneName);
        Open("play");
        // Back does nothing on iPhone and requests a quit only on Android.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Game.Back();
        Assert.False(Host.quitRequested);
        Application.platform = RuntimePlatform.Android;
        Game.Back();
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void BobbingMotionMovesBetweenItsBounds()
    {
        Open("play", ("myMoneySav", "500"));
        var drone = GameObject.Find("noadDron").transform;
        // The drone's height must swing between its start and 0.05 above it.
        AssertMovesBetweenStartAndFiveHundredthsAbove(() => drone.position.y);
    }
}
