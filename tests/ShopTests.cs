/*
 * Drives the shop scene: tests seed the owned character list, gold coins and flags, then tap
 * characters, arrows and the beat button and check lock overlays, price text, saved preferences
 * and the page position. A character counts as locked while its "<name> lock" object is active.
 * Pages sit 500 units apart on set0's y position, from 0 down to -1500.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static bool Locked(string name) => Active(name + " lock");

    /// <summary>
    /// It reads 1 when the beat button can buy or play the shown character.
    /// </summary>
    static float BuyAlpha => GameObject.Find("beat").GetComponent<TextMesh>().color.a;

    static float Page => GameObject.Find("set0").transform.position.y;

    [Fact]
    public void OwnedCharactersAreUnlockedAndCoinsShown()
    {
        // a1 and a5 are owned, so their locks are hidden while a2 stays locked; a1's line marks it
        // as selected.
        Open("shop", ("chrList", "a1,a5"), ("goldCoin", 3));
        Assert.Equal("3", Text("goldCoin"));
        Assert.False(Locked("a1"));
        Assert.False(Locked("a5"));
        Assert.True(Locked("a2"));
        Assert.True(Active("a1 line"));
    }

    [Fact]
    public void TheNoAdPurchaseAlsoUnlocksA23()
    {
        // The no-ad purchase unlocks a23 without chrList naming it, and tapping a23 offers play.
        Open("shop", ("noAdUser", 1));
        Assert.False(Locked("a23"));
        Game.Tap("arrowR");
        Game.Tap("arrowR");
        Game.Tap("a23");
        Assert.Equal("P L A Y", Text("beat"));
    }

    [Fact]
    public void TappingACharacterShowsItsPriceAndBuyOrPlay()
    {
        Game.Tap("SHOP");
        Game.Tap("a2");
        Assert.Equal("1", Text("price"));
        Assert.Equal("B U Y", Text("beat"));
        Assert.Equal(0, BuyAlpha);
        Assert.True(Active("a2 line"));
        Assert.False(Active("a1 line"));
        Game.Tap("a1");
        Assert.Equal("0", Text("price"));
        Assert.Equal("P L A Y", Text("beat"));
        Assert.Equal(1, BuyAlpha);
    }

    [Fact]
    public void PricesFollowTheTable()
    {
        Open("shop");
        // a4 costs 1, a11 on the second page costs 2 and a23 on the third costs 7.
        Game.Tap("a4");
        Assert.Equal("1", Text("price"));
        Game.Tap("arrowR");
        Game.Tap("a11");
        Assert.Equal("2", Text("price"));
        Game.Tap("arrowR");
        Game.Tap("a23");
        Assert.Equal("7", Text("price"));
    }

    [Fact]
    public void BuyingSpendsGoldCoinsAndUnlocks()
    {
        // Two coins exactly cover a11, so buying leaves 0, appends a11 to chrList and stays in the
        // shop.
        Open("shop", ("goldCoin", 2));
        Game.Tap("arrowR");
        Game.Tap("a11");
        Assert.Equal(1, BuyAlpha);
        Game.Tap("beat");
        Assert.Equal("a1,a11", ObscuredPrefs.GetString("chrList"));
        Assert.Equal(0, ObscuredPrefs.GetInt("goldCoin"));
        Assert.Equal("0", Text("goldCoin"));
        Assert.False(Locked("a11"));
        Assert.Equal("P L A Y", Text("beat"));
        Assert.Equal("shop", Host.sceneName);
    }

    [Fact]
    public void BuyingWithoutEnoughCoinsDoesNothing()
    {
        // One coin is short of a11's price of 2, so the list, the coins and the lock are
        // unchanged.
        Open("shop", ("goldCoin", 1));
        Game.Tap("arrowR");
        Game.Tap("a11");
        Game.Tap("beat");
        Assert.Equal("a1", ObscuredPrefs.GetString("chrList"));
        Assert.Equal(1, ObscuredPrefs.GetInt("goldCoin"));
        Assert.True(Locked("a11"));
    }

    [Fact]
    public void PlayWithAnOwnedCharacterSavesItThenStarts()
    {
        // Playing saves the chosen character first; without firstTime the next scene is tut, and
        // with firstTime set to 1 it is play, each after a 1 second wait.
        Open("shop", ("chrList", "a1,a3"));
        Game.Tap("a3");
        Game.Tap("beat");
        Assert.Equal("a3", ObscuredPrefs.GetString("chrName"));
        Game.Wait(1);
        Assert.Equal("tut", Host.sceneName);
        Open("shop", ("firstTime", 1));
        Game.Tap("beat");
        Game.Wait(1);
        Assert.Equal("play", Host.sceneName);
    }

    [Fact]
    public void ArrowsAndSwipesPageWithinBounds()
    {
        Open("shop");
        // arrowL on the first page is held at 0.
        Game.Tap("arrowL");
        Assert.Equal(0, Page);
        Game.Tap("arrowR");
        Assert.Equal(-500, Page);
        // After the page turn Game.State lists a10 as a Player object and no longer lists a1.
        Assert.Contains("a10[Player]", Game.State());
        Assert.DoesNotContain("a1[Player]", Game.State());
        Game.Swipe(true);
        Assert.Equal(-1000, Page);
        Game.Swipe(false);
        Assert.Equal(-500, Page);
        // Three more swipes from -500 stop at the last page, -1500, where arrowR fades to alpha 0.
        for (int i = 0; i < 3; i++) Game.Swipe(true);
        Assert.Equal(-1500, Page);
        Assert.Equal(0, GameObject.Find("arrowR").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void ASwipeMustBeLongerThanFiftyPixels()
    {
        Open("shop");
        // A 50-pixel drag to the left does not turn the page; 51 pixels does.
        Drag(new Vector3(600, 100, 0), new Vector3(550, 100, 0));
        Assert.Equal(0, Page);
        Drag(new Vector3(600, 100, 0), new Vector3(549, 100, 0));
        Assert.Equal(-500, Page);
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        // Press, move and release each get their own Host.Step, so the scene sees the drag start,
        // the pointer at its end and the release in separate frames.
        Input.SetPointer(from, true, true, false);
        Host.Step();
        Input.SetPointer(to, false, true, false);
        Host.Step();
        Input.SetPointer(to, false, false, true);
        Host.Step();
    }

    [Fact]
    public void ShopButtonGoesBackToTheMenu()
    {
        Open("shop");
        // In the shop, the SHOP button returns to the main scene.
        Game.Tap("SHOP");
        Assert.Equal("main", Host.sceneName);
    }

    [Fact]
    public void PingPongMoverMovesBetweenItsBounds()
    {
        Open("shop");
        var arrow = GameObject.Find("arrowL").transform;
        // arrowL's x must swing between its start and 0.05 beyond it.
        AssertMovesBetweenStartAndFiveHundredthsAbove(() => arrow.position.x);
    }
}
