/*
 * Register hands each builder to Host, and every Host.Load of that name clears the object, Invoke
 * and coroutine lists and runs the builder again, so a scene always starts fresh. Builders run
 * while Host.built is false, so no Awake fires until the scene is complete. Load then wakes the
 * active trees, which is why fields can be assigned after AddComponent. Each builder begins with
 * Base, then places objects through Make, Button and Text in coordinates local to their parent.
 */
using UnityEngine;

/// <summary>
/// Builds the game's four scenes in code, as the scene files would: every object the scripts
/// reach by field, name, tag and child index, with the real scripts attached and wired. Art is
/// blank; a button is a box collider, a label a TextMesh. The screen shows x from -2.8 to 2.8 and
/// y from -5 to 5.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the ones Host.Load and SceneManager.LoadScene receive, such as "main" at
        // launch and "play" from the tutorial; LoadScene with an unregistered name only logs an
        // error. Registering again replaces the builder.
        Host.Register("main", BuildMain);
        Host.Register("shop", BuildShop);
        Host.Register("tut", BuildTut);
        Host.Register("play", BuildPlay);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        // The parent is set while the object still sits at the origin, and the position only
        // afterwards, so x, y and z are local: todayAdd at y 0.6 under todayBox at y 1 lies at
        // world y 1.6. In the other order the parent setter would turn the coordinates into world
        // ones.
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Button(string name, Transform parent, float x, float y, float z = 0, string tag = "Untagged", float width = 0.8f)
    {
        var o = Make(name, parent, x, y, z);
        o.tag = tag;
        // Game.Tap and the colliders line of Game.State only see objects with an enabled
        // BoxCollider, so this collider is what makes an object a button; the beat buttons are 2
        // wide.
        o.AddComponent<BoxCollider>().size = new Vector3(width, 0.8f, 1);
        return o;
    }

    static TextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        var mesh = Make(name, parent, x, y).AddComponent<TextMesh>();
        // Game.State prints a label only when its text is not empty and its alpha is above zero,
        // so a label built empty stays unlisted until a script fills it.
        mesh.text = text;
        return mesh;
    }

    static AudioSource Sound(string name) => Make(name).AddComponent<AudioSource>();

    static GameObject Inactive(GameObject o)
    {
        // An inactive object is skipped when Load wakes the scene and by Game's on-screen listing;
        // its scripts get Awake once SetActive(true) makes it active in the hierarchy.
        o.SetActive(false);
        return o;
    }

    /// <summary>The camera and the object named "GS" that holds the scene's controller.</summary>
    static GameObject Base()
    {
        var camera = Make("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // GS stays active because scripts reach it with GameObject.Find, which matches only active
        // objects.
        return Make("GS");
    }

    /// <summary>
    /// The player body resting on the ground, which tells GS when it lands and leaves. mario holds
    /// one child per character (a1 to a35), each with its two poses; Acc one accessory each.
    /// </summary>
    static GameObject Player(GameObject gs, out Transform mario, out Transform acc)
    {
        var player = Make("player", null, -2, -2.4f, 1);
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        var ground = Make("ground", null, -2, -3.4f, 1);
        ground.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1, 1);
        ground.AddComponent<marioColCheck>().GameState = gs;
        mario = Make("mario", player.transform).transform;
        acc = Make("Acc", player.transform).transform;
        // Characters are numbered from 1, so child n of mario and of Acc is a(n+1): GetChild(0) is
        // a1 and GetChild(34) is a35. All start inactive; in each, child 0 stand is active and
        // child 1 jump is not.
        for (int i = 1; i <= 35; i++)
        {
            var character = Inactive(Make("a" + i, mario));
            Make("stand", character.transform);
            Inactive(Make("jump", character.transform));
            Inactive(Make("a" + i, acc));
        }
        return player;
    }

    /// <summary>The no-ad popup with its fading sprite, buy and close buttons.</summary>
    static GameObject NoadPopup(float y, out GameObject fade)
    {
        var popup = Make("noadPopup", null, 0, y, -1);
        fade = Make("noadFade", popup.transform);
        // The sprite starts fully transparent, the state popupFade.StopFade also leaves, so
        // StartFade raises alpha from zero.
        fade.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        fade.AddComponent<popupFade>();
        Button("noadbuy", popup.transform, -0.8f, 0);
        Button("close", popup.transform, 0.8f, 0);
        return popup;
    }

    static void BuildMain()
    {
        var gs = Base();
        var menu = gs.AddComponent<MainMenu>();
        menu.player = Player(gs, out menu.mario, out menu.Acc);
        menu.myMoney = Text("myMoney", null, 0, 4.3f);
        menu.goldCoinTxt = Text("goldCoin", null, 2.2f, 4.6f);
        menu.debug = Text("debug", null, 0, -4.8f);
        menu.soundTxt = Button("sound", null, -2.2f, 4.5f).AddComponent<TextMesh>();
        Button("star", null, -2.2f, 3.4f);
        Button("noAD", null, -0.7f, 3.4f);
        Button("RestoreIAP", null, 0.7f, 3.4f);
        Button("SHOP", null, 2.2f, 3.4f);
        menu.iosMenu = Make("iosMenu");
        menu.andMenu = Make("andMenu");
        Button("rank", menu.andMenu.transform, -1, 2.3f);
        Button("record", menu.andMenu.transform, 1, 2.3f);
        menu.todayBox = Inactive(Make("todayBox", null, 0, 1));
        // todayBox and its +5,000 label start inactive and unlisted; the box button inside is
        // active, so it shows as soon as todayBox is activated.
        Inactive(Text("todayAdd", menu.todayBox.transform, 0, 0.6f, "+5,000").gameObject);
        Button("box", menu.todayBox.transform, 0, 0);
        menu.noadPopup = NoadPopup(0, out menu.noadFade);
        Button("beat", null, 0, -3.4f, 0, "beat", 2);
        menu.jumpSound = Sound("jumpSound");
        menu.partySound = Sound("partySound");
        menu.purchaser = Make("Purchaser");
        menu.purchaser.AddComponent<Purchaser>();
    }

    static void BuildShop()
    {
        var gs = Base();
        var shop = gs.AddComponent<shopGS>();
        gs.AddComponent<touchEvent>();
        shop.player = Player(gs, out shop.mario, out shop.Acc);
        shop.goldCoinTxt = Text("goldCoin", null, 2.2f, 4.6f);
        shop.priceTxt = Text("price", null, 0, -2.6f);
        var beat = Button("beat", null, 0, -3.4f, 0, "beat", 2);
        shop.buyBtn = beat.AddComponent<TextMesh>();
        shop.buyBtnSh = Text("beatSh", beat.transform, 0.05f, -0.05f);
        Button("SHOP", null, 2.2f, 3.4f);
        shop.arrowL = Button("arrowL", null, -2.2f, 1.4f);
        shop.arrowR = Button("arrowR", null, 2.2f, 1.4f);
        foreach (var arrow in new[] { shop.arrowL, shop.arrowR })
        {
            arrow.AddComponent<SpriteRenderer>();
            arrow.AddComponent<PingPongMover>();
        }
        // Nine characters a page; each page lies 500 higher, and paging moves set0 down by 500.
        shop.set0 = Make("set0");
        shop.maxChrNum = 3;
        for (int i = 0; i < 35; i++)
        {
            string name = "a" + (i + 1);
            int slot = i % 9;
            // Example: i = 10 (a11) gives slot 1, column 1, row 0 on page 1, so x = 0 and y = 2.5
            // + 500 = 502.5. The 35 tiles fill pages of 9, 9, 9 and 8, and only page 0 lies within
            // the visible y range until set0 moves.
            var tile = Button(name, shop.set0.transform, -1.2f + 1.2f * (slot % 3), 2.5f - 1.1f * (slot / 3) + 500 * (i / 9), 0, "Player");
            Make("picture", tile.transform);
            Make("frame", tile.transform);
            Inactive(Text(name + " line", tile.transform, 0, -0.45f, "selected").gameObject);
            // Each tile's children are, in order, picture, frame, the inactive "selected" line and
            // the "LOCK" label, at child indices 0 to 3.
            Text(name + " lock", tile.transform, 0, 0, "LOCK");
        }
        shop.partySound = Sound("partySound");
        shop.jumpSound = Sound("jumpSound");
        shop.click = Sound("click");
    }

    static void BuildTut()
    {
        Base().AddComponent<tutGS>();
        Text("tutorial", null, 0, 1, "TAP BEAT TO BEAT THE BOX");
        // tutGS acts only on a raycast hit tagged "beat", so this tag, not the name, is what lets
        // the tap mark the tutorial seen and start play.
        Button("beat", null, 0, -3.4f, 0, "beat", 2);
    }

    /// <summary>A row of six box buttons, each with the sprite that shows it lit.</summary>
    static GameObject ButtonRow(string name, int first, float y)
    {
        var row = Make(name);
        for (int i = 0; i < 6; i++)
        {
            // Only LV0 starts tagged boxOn with its sprite enabled; the rest start boxOff with the
            // sprite off. In allinBTN (first 6), LV6 sits at x -2.25 and LV11 at -2.25 + 0.9 × 5 =
            // 2.25.
            var button = Button("LV" + (first + i), row.transform, -2.25f + 0.9f * i, y, 0, first + i == 0 ? "boxOn" : "boxOff");
            Make("sprite", button.transform).AddComponent<SpriteRenderer>().enabled = first + i == 0;
        }
        return row;
    }

    static ParticleSystem Party(string name) => Make(name).AddComponent<ParticleSystem>();

    static void BuildPlay()
    {
        var gs = Base();
        var game = gs.AddComponent<MoneyBoxController>();
        gs.AddComponent<AudioSource>();
        game.player = Player(gs, out game.mario, out game.Acc);

        game.myMoney = Text("myMoney", null, 0, 4.6f);
        game.goldCoinTxt = Text("goldCoin", null, 2.3f, 4.8f);
        game.gradeTxt = Text("grade", null, -2.3f, 4.6f);
        game.bcTxt = Text("beatCount", null, 0, 4.1f);
        game.shraeTxt = Text("share", null, 2.3f, 4.2f);
        game.addMoney = Text("addMoney", null, 0, 3.6f);
        game.comboTxt = Text("combo", null, -1.6f, 3.1f);
        game.adTxt = Text("ad", null, -1.6f, 3.1f);
        game.comboWord = Text("comboWord", null, 0, 3.1f);
        game.randomMoneyTxt = Text("randomMoney", null, 1.6f, 3.1f);

        game.gradeLine = Make("gradeLine", null, 2.6f, 3.6f);
        string grades = "FEDCBASG";
        // The letters F, E, D, C, B, A, S, G become children in that order, each 0.25 lower: F at
        // y 3.6, G at 3.6 - 0.25 × 7 = 1.85.
        for (int i = 0; i < grades.Length; i++) Text(grades.Substring(i, 1), game.gradeLine.transform, 0, -0.25f * i, grades.Substring(i, 1));
        game.moneyBg = Make("moneyBg").transform;
        for (int i = 0; i < 8; i++) Make("bg" + i, game.moneyBg);
        game.HeaderBackground = Make("HeaderBackground");

        game.boxPrice = Make("boxPrice", null, 0, 2.6f);
        game.boxPriceTxt = Text("boxPriceTxt", game.boxPrice.transform, 0, 0);
        game.minMoney = Text("minMoney", game.boxPrice.transform, -1.6f, -0.4f);
        game.maxMoney = Text("maxMoney", game.boxPrice.transform, 1.6f, -0.4f);
        // Ten payout lines; child 1 of each holds its 13 cells.
        game.moneyLine = Make("moneyLine", null, 0, 1.7f);
        for (int i = 0; i < 10; i++)
        {
            var line = Make("line" + i, game.moneyLine.transform);
            Make("label", line.transform);
            var cells = Make("cells", line.transform);
            // Cells run from x -2.4 to -2.4 + 0.4 × 12 = 2.4, each with a MeshRenderer.
            for (int c = 0; c < 13; c++) Make("cell" + c, cells.transform, -2.4f + 0.4f * c, 0).AddComponent<MeshRenderer>();
        }
        game.box = Make("box", null, 0, 1.2f);
        for (int i = 0; i < 18; i++) Make("LV" + i, game.box.transform);
        game.boxLine = Make("boxLine", null, -2.25f, 0.6f);

        game.boxBTN = ButtonRow("boxBTN", 0, 0.6f);
        game.allinBTN = ButtonRow("allinBTN", 6, -0.3f);
        game.adBTN = ButtonRow("adBTN", 12, -1.2f);

        var beat = Button("beat", null, 0, -3.4f, 0, "beat", 2);
        game.beatTxt = Text("beatTxt", beat.transform, 0, 0.07f, "B E A T");
        game.beatTxtSh = Text("beatTxtSh", beat.transform, 0.05f, 0, "B E A T");
        Button("home", null, -2.3f, -4.5f);
        Button("shop", null, 2.3f, -4.5f);

        game.coinBox = Make("coinBox", null, 0, -3);
        for (int i = 0; i < 25; i++) Inactive(Make("coin" + i, game.coinBox.transform)).AddComponent<Rigidbody>();

        game.goal = Make("goal", null, 0, 0, -2);
        Text("goalTitle", game.goal.transform, 0, 2.2f, "G O A L");
        game.gCountTxt = Text("gCount", game.goal.transform, 0, 1.6f);
        game.beatCountTxt = Text("beatCountTxt", game.goal.transform, 0, 1.1f);
        game.adTotalCountTxt = Text("adTotalCount", game.goal.transform, 0, 0.6f);
        game.maxComboTxt = Text("maxCombo", game.goal.transform, 0, 0.1f);
        game.minBeat = Text("minBeat", game.goal.transform, 0, -0.4f);
        game.adbox = Inactive(Make("adbox", null, 0, 0, -2));
        game.adCount = Text("adCount", game.adbox.transform, 0, 0);

        game.boneBox = Make("boneBox", null, 1.2f, 4.2f);
        game.boneBox.AddComponent<boneDrop>();
        // The bone is boneBox's only child, inactive with a Rigidbody, which is what
        // boneDrop.DropBone reaches through GetChild(0) before resetting and activating it.
        Inactive(Make("bone", game.boneBox.transform)).AddComponent<Rigidbody>();
        game.noadDron = Button("noadDron", null, -2.3f, 3.8f);
        game.noadDron.AddComponent<BobbingMotion>();
        game.noadPopup = NoadPopup(2.1f, out game.noadFade);

        game.UnityAD = Make("UnityAD");
        // Among these scenes only the play scene's GS holds a MoneyBoxController, which
        // UnityAdsHelper reaches through Find("GS") after a finished ad.
        game.UnityAD.AddComponent<UnityAdsHelper>();
        game.purchaser = Make("Purchaser");
        game.purchaser.AddComponent<Purchaser>();
        game.party1 = Party("party1");
        game.party2 = Party("party2");
        game.party3 = Party("party3");
        game.partySound = Sound("partySound");
        game.jumpSound = Sound("jumpSound");
        game.click = Sound("click");
    }
}
