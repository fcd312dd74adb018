// The engine's part that scene files play in Unity: the three scenes, built in code from the game's own scripts,
// their public fields wired as a scene file would. Missing art is a blank placeholder: a sprite named after its object.
using UnityEngine;

public static class GameScenes
{
    /// <summary>
    /// Player.Boot calls this before its first LoadLevel. LoadLevel looks a scene up with the
    /// dictionary indexer, so a name that was never registered throws KeyNotFoundException. The
    /// three names here must match the strings passed to LoadLevel exactly.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Diamond Thief Start", StartScreen);
        Engine.AddScene("Select Level", Picker);
        Engine.AddScene("Diamond Thief", Game);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent. The engine
    /// adds parent positions, so a child at (0, -0.5) under an object at (0, 0) ends at (0, -0.5).
    /// z is always 0, and depth is left to scripts such as GameManager.ControlZ.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static T Sprite<T>(GameObject o, string sprite) where T : tk2dBaseSprite, new()
    {
        // The Renderer goes on with every sprite, so Player.Show can report the object as hidden
        // when a script turns that renderer off.
        o.AddComponent<Renderer>();
        T s = o.AddComponent<T>();
        s.SetSprite(sprite);
        return s;
    }

    static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject o = Make(name, parent, x, y);
        // The object and its sprite share one name, so Show prints such an object as "name: name"
        // until a script sets another sprite.
        Sprite<tk2dSprite>(o, name);
        return o;
    }

    static tk2dTextMesh Text(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        // A text object gets no Renderer, so Show never marks a text as hidden.
        return Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
    }

    static tk2dUIItem Button(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        // Player's tap command takes the first active tk2dUIItem whose object has this name. A
        // button's name is therefore also its command, for example "tap New Game", and two active
        // buttons with one name can't both be reached.
        GameObject o = Sprite(name, parent, x, y);
        return o.AddComponent<tk2dUIItem>();
    }

    static Collider Box(GameObject o, float width, float height, bool trigger = false)
    {
        // The box is centred on the object, with a depth of 1. It is a solid collider unless
        // trigger is set.
        Collider c = o.AddComponent<Collider>();
        c.size = new Vector3(width, height, 1);
        c.isTrigger = trigger;
        return c;
    }

    static void StartScreen()
    {
        Sprite("Start Background");
        // All start-screen objects are roots, so LoadLevel activates each one and wakes its
        // scripts once the scene is built.
        StartScreenManager manager = Make("StartScreenManager").AddComponent<StartScreenManager>();
        manager.BGM = Make("BGM").AddComponent<AudioSource>();
        manager.startGame = Button("New Game", null, 0, -1);
        manager.continueGame = Button("Continue", null, 0, -2);
    }

    /// <summary>A popup starts inactive at scale 0; its script opens it.</summary>
    static GameObject Popup(string name)
    {
        GameObject o = Sprite(name);
        // SetActive(false) comes before any script is added. AddComponent therefore wakes nothing
        // here, and LoadLevel only activates roots that are active, so the popup's scripts first
        // get Awake when something shows the popup. Buttons under it are not in Engine.Objects
        // until then, so they can't be tapped.
        o.transform.localScale = Vector3.zero;
        o.SetActive(false);
        return o;
    }

    /// <summary>A gift popup's Get and Close buttons.</summary>
    static (tk2dUIItem, tk2dUIItem) Gift(GameObject popup, string prefix)
    {
        // The names become the tap commands, for example prefix "New" gives "New Get" and "New
        // Close".
        return (Button(prefix + " Get", popup), Button(prefix + " Close", popup));
    }

    /// <summary>An unlock prompt's Yes (its sprite set by the prompt), No, words and key count.</summary>
    static (tk2dUIItem, tk2dSlicedSprite, tk2dUIItem, tk2dTextMesh, tk2dTextMesh) Prompt(GameObject popup, string prefix)
    {
        // Yes is built from Make, not Button, because it needs a tk2dSlicedSprite where Button
        // would give a tk2dSprite.
        tk2dUIItem yes = Make(prefix + " Yes", popup).AddComponent<tk2dUIItem>();
        // The tuple's order, Yes, its sliced sprite, No, Words, Keys, is the order in which the
        // callers assign yes_B, YesImage, no_B, words and keyNumText.
        return (yes, Sprite<tk2dSlicedSprite>(yes.gameObject, "使用"), Button(prefix + " No", popup),
            Text(prefix + " Words", popup), Text(prefix + " Keys", popup));
    }

    static void Picker()
    {
        GameObject manager = Make("Level Picker");
        LevelSelect select = manager.AddComponent<LevelSelect>();
        SelectControl control = manager.AddComponent<SelectControl>();
        // LevelSelect and SelectControl live on one object, and both fields point at the same
        // sprite component.
        select.levelBack = control.levelBack = Sprite<tk2dSprite>(Make("Background"), "11");

        tk2dUIItem[] cases = new tk2dUIItem[6];
        control.caseState = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Two rows of three, one unit apart. i = 0..2 gives x = -1, 0, 1 at y = 1; i = 3..5
            // gives the same x values at y = 0, because i / 3 is integer division.
            GameObject button = Make("Case " + (i + 1), null, i % 3 - 1, 1 - i / 3);
            button.tag = "Case";
            Sprite<tk2dSlicedSprite>(button, "图标11");
            cases[i] = button.AddComponent<tk2dUIItem>();
            // The state sprite hangs under a "ButtonGraphic" child of the case, so it sits at the
            // case's position and goes with it when the case is hidden.
            GameObject state = Sprite("State" + (i + 1), Make("ButtonGraphic", button));
            // d = 1, 2, 3 gives x = -0.2, 0, 0.2, a row of three diamonds 0.3 below the state's
            // centre.
            for (int d = 1; d <= 3; d++) Sprite("Diamond" + d, state, 0.2f * d - 0.4f, -0.3f);
            Sprite("Cao", state);
            // caseState[i] belongs to cases[i], the case made in the same pass of the loop.
            control.caseState[i] = state;
        }
        select.case1 = cases[0];
        select.case2 = cases[1];
        select.case3 = cases[2];
        select.case4 = cases[3];
        select.case5 = cases[4];
        select.case6 = cases[5];

        // Left and Right are built like Yes, from Make plus a sliced sprite, two units either side
        // of the middle case.
        control.left = Make("Left", null, -2, 0).AddComponent<tk2dUIItem>();
        Sprite<tk2dSlicedSprite>(control.left.gameObject, "关卡滑条50%");
        control.right = Make("Right", null, 2, 0).AddComponent<tk2dUIItem>();
        Sprite<tk2dSlicedSprite>(control.right.gameObject, "关卡滑条50%");
        control.RightDown = Button("Back", null, 2, -3);
        control.payButton = Button("Pay", null, 1, 3);
        control.presentButton = Button("Present", null, -1, 3);
        control.levelDiamond = Sprite("Marker", null, 0, -2);
        control.bigLock = Sprite("Big Lock");
        // Lock and Need are children of Big Lock, so they are placed relative to it and drop out
        // of the active scene together with it.
        control.lockButton = Button("Lock", control.bigLock);
        control.needDiamondText = Text("Need", control.bigLock, 0, -0.5f);
        control.dNumText = Text("Diamonds", null, -1, 3.5f);
        control.keyNumText = Text("Keys", null, 1, 3.5f);
        control.unlockNums = new[] { 16, 32, 50, 70 };
        // The script sits on "World", but the text it writes is a separate root at the same place.
        // Its Awake runs when LoadLevel activates the roots, before any Start, so
        // SelectControl.Start finds the static set.
        Make("World", null, 0, 2).AddComponent<LevelNumControl>().levelNum = Text("World Number", null, 0, 2);

        control.newPresent = Popup("New Present");
        NewPresent newPresent = control.newPresent.AddComponent<NewPresent>();
        (newPresent.get_B, newPresent.close_B) = Gift(control.newPresent, "New");

        control.firstPresent = Popup("First Present");
        FirstPresent firstPresent = control.firstPresent.AddComponent<FirstPresent>();
        (firstPresent.get_B, firstPresent.close_B) = Gift(control.firstPresent, "First");

        control.passPresent = Popup("Pass Present");
        PassPresent passPresent = control.passPresent.AddComponent<PassPresent>();
        (passPresent.get_B, passPresent.close_B) = Gift(control.passPresent, "Pass");

        control.buyKeyScreen = Popup("Buy Keys");
        BuyKeyScreen shop = control.buyKeyScreen.AddComponent<BuyKeyScreen>();
        shop.buy1_B = Button("Buy 1", control.buyKeyScreen);
        shop.buy2_B = Button("Buy 2", control.buyKeyScreen);
        shop.buy3_B = Button("Buy 3", control.buyKeyScreen);
        shop.close_B = Button("Shop Close", control.buyKeyScreen);

        select.unLockScreen = Popup("Unlock Level");
        UnLockScreen unlock = select.unLockScreen.AddComponent<UnLockScreen>();
        (unlock.yes_B, unlock.YesImage, unlock.no_B, unlock.words, unlock.keyNumText) = Prompt(select.unLockScreen, "Unlock");
        // Both unlock prompts open the one shared key shop rather than a copy of their own.
        unlock.buyKeyScreen = control.buyKeyScreen;

        select.unLockBigScreen = Popup("Unlock World");
        UnLockBigScreen unlockWorld = select.unLockBigScreen.AddComponent<UnLockBigScreen>();
        (unlockWorld.yes_B, unlockWorld.YesImage, unlockWorld.no_B, unlockWorld.words, unlockWorld.keyNumText) =
            Prompt(select.unLockBigScreen, "World");
        unlockWorld.buyKeyScreen = control.buyKeyScreen;

        // EasySDK finds this object with GameObject.Find("PurchaseReceiver"), so the name has to
        // stay exactly as it is, and the object has to stay active.
        Make("PurchaseReceiver").AddComponent<PurchaseReceiver>();
    }

    /// <summary>A board thing: the prefab that GameObjManager copies onto the board.</summary>
    static GameObject Prefab(string name, string tag, float width, float height, bool trigger)
    {
        // The template is built at the origin and takes its place on the board only as a copy.
        // Blocks, rocks and lines get solid boxes, and holes, boosts and diamonds get half-cell
        // triggers.
        GameObject o = Sprite(name);
        o.tag = tag;
        Box(o, width, height, trigger);
        return o;
    }

    static GameObject Edge(string name, GameObject thief, float x, float y, float width, float height)
    {
        GameObject o = Make(name, thief, x, y);
        Box(o, width, height);
        return o;
    }

    /// <summary>
    /// The board is 5 cells wide (x -2 to 2) and 7 high (y -3 to 3), one unit a cell, with thin walls round it.
    /// The thief's edge colliders reach 0.05 past its cell, so a slide stops on a cell as it meets a block.
    /// </summary>
    static void Game()
    {
        GameObjManager manager = Make("GameObjManager").AddComponent<GameObjManager>();
        manager.background = Sprite<tk2dSprite>(Make("Background"), "开始游戏背景-蓝");
        manager.block = Prefab("Block", "Block", 1, 1, false);
        manager.rock = Prefab("Rock", "Rock", 1, 1, false);
        Rock rock = manager.rock.AddComponent<Rock>();
        rock.dustLeft = Sprite("Dust Left", manager.rock);
        rock.dustRight = Sprite("Dust Right", manager.rock);
        rock.dustTime = 0.3f;
        manager.rock.AddComponent<AudioSource>();
        manager.hole = Prefab("Hole", "Hole", 0.5f, 0.5f, true);
        manager.hole.AddComponent<Hole>();
        manager.boost = Prefab("Boost", "Boost", 0.5f, 0.5f, true);
        manager.boost.AddComponent<Boost>();
        Sprite("Direction", manager.boost);
        manager.diamond = Prefab("Diamond", "Diamond", 0.5f, 0.5f, true);
        manager.diamond.AddComponent<Diamond>();
        // stone is the diamond template's own sprite, not a separate object.
        manager.stone = manager.diamond.GetComponent<tk2dSprite>();
        Sprite("Shine", manager.diamond).AddComponent<Shine>();
        // LineLR is a thin upright bar, 0.1 wide and 0.8 high, and LineUD is the same bar lying
        // flat.
        manager.lineLR = Prefab("LineLR", "Line", 0.1f, 0.8f, false);
        manager.lineUD = Prefab("LineUD", "Line", 0.8f, 0.1f, false);
        // MakePrefab takes each template tree out of the scene's object and script lists. This
        // keeps the templates out of Physics and stops their scripts from ever getting Start or
        // Update. It must come after every child and script is added, since anything added to a
        // template later would stay in the scene.
        foreach (GameObject prefab in new[] { manager.block, manager.rock, manager.hole, manager.boost, manager.diamond, manager.lineLR, manager.lineUD })
            Engine.MakePrefab(prefab);

        GameObject thief = Make("Thief");
        tk2dSprite thiefSprite = Sprite<tk2dSprite>(thief, "正向-1");
        thief.AddComponent<tk2dSpriteAnimator>();
        thief.AddComponent<AudioSource>();
        // Physics only counts a pair when one side has a Rigidbody, so this is what lets the thief
        // touch blocks, triggers and walls.
        thief.AddComponent<Rigidbody>();
        // The body is a 0.2 square at the centre. Holes, boosts and diamonds test against this
        // box, and their scripts ignore the edge colliders.
        Box(thief, 0.2f, 0.2f);
        Thief thiefScript = thief.AddComponent<Thief>();
        thiefScript.speed = 8;
        // Each edge box is 0.15 thick around ±0.475, so it spans 0.4 to 0.55 from the thief's
        // centre, against a cell half-width of 0.5.
        thiefScript.leftCollider = Edge("Thief Left", thief, -0.475f, 0, 0.15f, 0.5f);
        thiefScript.leftCollider.AddComponent<LeftCollider>().thief = thiefSprite;
        thiefScript.righrCollider = Edge("Thief Right", thief, 0.475f, 0, 0.15f, 0.5f);
        thiefScript.righrCollider.AddComponent<RightCollider>().thief = thiefSprite;
        thiefScript.upCollider = Edge("Thief Up", thief, 0, 0.475f, 0.5f, 0.15f);
        thiefScript.upCollider.AddComponent<UpCollider>().thief = thiefSprite;
        thiefScript.downCollider = Edge("Thief Down", thief, 0, -0.475f, 0.5f, 0.15f);
        thiefScript.downCollider.AddComponent<DownCollider>().thief = thiefSprite;
        Sprite("Shadow", thief, 0, -0.3f);
        manager.thief = thief;

        // The walls stand just outside the 5 by 7 board. The left wall at x = -2.5 spans -2.55 to
        // -2.45, next to the outer half of the x = -2 cell, and 7 units tall covers y = -3.5 to
        // 3.5.
        Box(Make("Wall Left", null, -2.5f, 0), 0.1f, 7);
        Box(Make("Wall Right", null, 2.5f, 0), 0.1f, 7);
        Box(Make("Wall Top", null, 0, 3.5f), 5, 0.1f);
        Box(Make("Wall Bottom", null, 0, -3.5f), 5, 0.1f);

        // GameManager.Start reads the best and middle move counts for LevelSelect.levelCaseNum, so
        // that index has to be set before this scene loads.
        Make("GameManager").AddComponent<GameManager>();

        // The win panel starts at y = 7.2, well above the top wall at 3.5, and its children are
        // placed relative to it.
        GameObject panel = Sprite("Win Panel", null, 0, 7.2f);
        WinLevel win = panel.AddComponent<WinLevel>();
        win.next = Button("Next", panel, 0, -1.5f);
        win.levelNum = Text("Win Level", panel, 0, 1);
        win.usedTime = Text("Win Time", panel, 0, 0.5f);
        win.thief = thief;
        win.diamonds = new GameObject[3];
        // i - 1 puts the three win diamonds at x = -1, 0 and 1 on the panel's centre line.
        for (int i = 0; i < 3; i++) win.diamonds[i] = Sprite("Win Diamond " + (i + 1), panel, i - 1, 0);

        UIButton ui = Make("UI").AddComponent<UIButton>();
        // The four buttons form a row at y = 4, above the board's top wall.
        ui.share = Button("Share", null, -2, 4);
        ui.restart = Button("Restart", null, -1, 4);
        ui.selectLevel = Button("Levels", null, 1, 4);
        ui.mute = Button("Mute", null, 2, 4);
        // Voice is a child of the Mute button, so it sits on it and shares its active state.
        ui.voice = Sprite("Voice", ui.mute.gameObject);
    }
}
