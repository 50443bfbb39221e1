// The example's scenes: what Unity's scene files would hold, built in code with the objects, names, tags
// and prefabs that the game's scripts look up. No game logic lives here.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene builders are registered with the host and run when their scene loads. They find the
/// prefabs below already made, because Start makes them first.
/// </summary>
public static class Scenes
{
    // The class whose dice slots the dice menu lays out.
    public static string playerClass = "Rogue";

    /// <summary>
    /// These are made once in MakePrefabs and shared by every later load of any scene.
    /// </summary>
    private static GameObject soundManager, gameManager, boardManager, accountManager, editorManager;
    private static GameObject dice, spikeTrap, diceSlot, rollButton, health, screenText;

    // Makes the prefabs, registers the four scenes and loads Scenes/MainMenu.
    public static void Start()
    {
        Host.Reset();
        // Prefabs come before the scenes are registered, since every scene builder reads these
        // fields.
        MakePrefabs();
        Host.AddScene("Scenes/MainMenu", MainMenuScene);
        Host.AddScene("Scenes/ExploreMode", ExploreScene);
        Host.AddScene("Scenes/BuildMode", BuildScene);
        Host.AddScene("Scenes/TestMode", TestScene);
        // MainMenu is loaded only after all four scenes are added, because its buttons load the
        // other scenes by these paths.
        Host.LoadScene("Scenes/MainMenu");
    }

    /// <summary>
    /// Parenting happens before localPosition is set, so x and y are relative to the parent. A null
    /// parent leaves a root object. The active state is applied last, and components are added by
    /// the caller after this returns.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    private static GameObject Drawn(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        GameObject o = Make(name, parent, x, y, tag, active);
        o.AddComponent<SpriteRenderer>();
        return o;
    }

    /// <summary>
    /// This returns the object it was given, so calls can be chained.
    /// </summary>
    private static GameObject Box(GameObject o, float width, float height, bool trigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// The listener is wired at build time, so the button calls that method of the given component.
    /// </summary>
    private static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject o = Make(name, parent);
        o.AddComponent<Image>();
        o.AddComponent<Button>().onClick.AddListener(onClick);
        return o;
    }

    // Hands in the order back, right, front, left.
    private static GameObject[] Hands(GameObject owner) => new[]
    {
        Make("HandBack", owner, 0, 0.3f), Make("HandRight", owner, 0.3f), Make("HandFront", owner, 0, -0.3f), Make("HandLeft", owner, -0.3f)
    };

    private static void MakePrefabs()
    {
        soundManager = Host.Prefab("SoundManager");
        SoundManager sounds = soundManager.AddComponent<SoundManager>();
        // Each public AudioSource field of SoundManager gets its own child object, named after the
        // field, carrying the source.
        foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sounds, Make(field.Name, soundManager).AddComponent<AudioSource>());

        boardManager = Host.Prefab("BoardManager");
        boardManager.tag = "BoardManager";
        boardManager.AddComponent<BoardManager>();
        accountManager = Host.Prefab("AccountManager");
        accountManager.AddComponent<AccountManager>();
        editorManager = Host.Prefab("EditorManager");
        editorManager.AddComponent<EditorManager>();

        // A die: six disabled thin boxes on its faces, 1 toward the camera at rest; opposite faces add to 7.
        dice = Host.Prefab("Dice");
        dice.AddComponent<Dice>();
        dice.AddComponent<MeshRenderer>();
        dice.AddComponent<Rigidbody>();
        dice.AddComponent<BoxCollider>();
        // Face i + 1 lies along faces[i]. Face 1 is -forward, toward a camera looking along +z,
        // and face 6 is forward; 2 and 5 are right and left, 3 and 4 up and down.
        Vector3[] faces = { -Vector3.forward, Vector3.right, Vector3.up, -Vector3.up, -Vector3.right, Vector3.forward };
        for (int i = 0; i < 6; i++)
        {
            BoxCollider face = Make((i + 1).ToString(), dice).AddComponent<BoxCollider>();
            face.transform.localPosition = faces[i] * 0.5f;
            // Each face is a unit box flattened along its normal. For -forward, Scale gives (0, 0,
            // 1), so the size is (1, 1, 0.05) at local position (0, 0, -0.5).
            face.size = Vector3.one - Vector3.Scale(faces[i], faces[i]) * 0.95f;
            face.enabled = false;
        }

        // The same helper builds the spike trap inside Room0 and the editor and test boards.
        spikeTrap = SpikeTrap(Host.Prefab("SpikeTrap"));

        diceSlot = Host.Prefab("DiceSlot");
        diceSlot.tag = "DiceSlot";
        diceSlot.AddComponent<DiceSlot>();
        diceSlot.AddComponent<SpriteRenderer>();
        diceSlot.AddComponent<BoxCollider>();

        // The roll button is a solid 2 by 1 box whose On, Off and Disabled children are separate
        // sprites.
        rollButton = Box(Host.Prefab("RollBTN"), 2, 1, false);
        rollButton.AddComponent<RollButton>();
        Drawn("On", rollButton);
        Drawn("Off", rollButton);
        Drawn("Disabled", rollButton);
        Make("Text", rollButton).AddComponent<TextMesh>().text = "ROLL";

        health = Host.Prefab("Health");
        Drawn("Health", health);

        screenText = Host.Prefab("ScreenText");
        screenText.AddComponent<TextHandler>();
        Make("Text", screenText).AddComponent<TextMesh>();

        gameManager = Host.Prefab("GameManager");
        // Rooms are built last, because Room0 gives out the dice prefab and Room1 hands its
        // trigger the spike-trap prefab.
        gameManager.AddComponent<GameManager>().rooms = new[] { Room0(), Room1() };
    }

    // A weapon: four hand sets, and a blade that Fire copies, with a hit effect; its sound is a SoundPlayer flag.
    private static GameObject Weapon(string name, GameObject parent, float x, float y, int attack, string sound, GameObject weaponDice)
    {
        // The weapon itself is a solid 0.5 box tagged Weapon. Its Rigidbody2D drag of 5 slows it
        // when it is knocked about on the board.
        GameObject weapon = Box(Drawn(name, parent, x, y, "Weapon"), 0.5f, 0.5f, false);
        weapon.AddComponent<Rigidbody2D>().drag = 5;
        WeaponManager manager = weapon.AddComponent<WeaponManager>();
        manager.dice = weaponDice;
        manager.forward = Vector3.right;
        manager.fireRate = 0.3f;
        manager.reloadTime = 1;
        manager.magazineSize = 3;
        // The hand sets start inactive and are assigned in the same back, right, front, left order
        // that Hands uses.
        GameObject[] sets = new[] { "BackSet", "RightSet", "FrontSet", "LeftSet" }.Select(n => Drawn(n, weapon, active: false)).ToArray();
        foreach (GameObject set in sets)
            set.AddComponent<Aiming>().forward = Vector3.right;
        manager.BackSet = sets[0];
        manager.RightSet = sets[1];
        manager.FrontSet = sets[2];
        manager.LeftSet = sets[3];

        // The blade is an inactive trigger 0.6 along +x, the weapon's forward.
        GameObject blade = Box(Drawn("Blade", weapon, 0.6f, 0, active: false), 0.3f, 0.3f, true);
        blade.AddComponent<Rigidbody2D>();
        Blade hit = blade.AddComponent<Blade>();
        hit.generator = weapon;
        hit.attack = attack;
        hit.selfDestroy = true;
        // The sound string names a public field of SoundPlayer that is set true, so "blade" sets
        // SoundPlayer.blade. A name with no such field makes GetField return null, and SetValue
        // then throws.
        typeof(SoundPlayer).GetField(sound).SetValue(blade.AddComponent<SoundPlayer>(), true);
        // The hit effect is an inactive child of the blade, so copies of the blade carry their
        // own.
        hit.hitTarget_omit = Drawn("HitEffect", blade, active: false);
        hit.hitTarget_omit.AddComponent<HitEffect>();
        manager.Blade = blade;
        return weapon;
    }

    private static GameObject SpikeTrap(GameObject trap)
    {
        // The trap is a 2 by 2 trigger, drawn on its own object, with its Ready, Spike and Blood
        // states as hidden children.
        Box(trap, 2, 2, true).AddComponent<SpriteRenderer>();
        SpikeTrap spikes = trap.AddComponent<SpikeTrap>();
        spikes.Ready = Drawn("Ready", trap, active: false);
        spikes.Spike = Drawn("Spike", trap, active: false);
        spikes.Blood = Drawn("Blood", trap, active: false);
        spikes.attack = 20;
        return trap;
    }

    // Room 0: a weapon, armor and a die to pick up, a spike trap, a pit, a monster with a gun, a wall and the exit.
    private static GameObject Room0()
    {
        GameObject room = Host.Prefab("Room0");
        Make("Entrance", room);
        Weapon("Sword", room, 2, 0, 2, "blade", dice);
        GameObject armor = Drawn("Armor", room, -2, 0, "Armor");
        armor.AddComponent<Rigidbody2D>().drag = 5;
        armor.AddComponent<Armor>().dice = dice;
        Drawn("PickableDice", room, 0, 2).AddComponent<PickableDice>().dice = dice;
        // The room's spike trap is built in place here, not copied from the spikeTrap prefab.
        SpikeTrap(Make("SpikeTrap", room, 0, -3));

        GameObject pit = Box(Drawn("PitTrap", room, -4, -3), 1, 1, true);
        PitTrap pitTrap = pit.AddComponent<PitTrap>();
        pitTrap.Pit = Drawn("Pit", pit, active: false);
        pitTrap.Broken = Drawn("Broken", pit, active: false);
        pitTrap.Empty = Drawn("Empty", pit, active: false);
        pitTrap.Cover = Drawn("Cover", pit, active: false);

        // The monster is placed far to the right at x 14. Its attackRange in MonsterAI decides
        // when it starts shooting.
        GameObject monster = Box(Drawn("Monster", room, 14, 0, "Monster"), 0.8f, 0.8f, false);
        monster.AddComponent<Rigidbody2D>();
        MonsterAI ai = monster.AddComponent<MonsterAI>();
        GameObject[] hands = Hands(monster);
        ai.handBack = hands[0];
        ai.handRight = hands[1];
        ai.handFront = hands[2];
        ai.handLeft = hands[3];
        // The gun has no die to drop, and its fireRate of 1 replaces the 0.3 that Weapon set.
        Weapon("Gun", monster, 0, 0, 5, "gunshot", null).GetComponent<WeaponManager>().fireRate = 1;

        // The wall is a solid 10 by 1 bar; the exit is a 1 by 1 trigger tagged Exit.
        Box(Drawn("Wall", room, 0, 6, "Wall"), 10, 1, false);
        Box(Drawn("Exit", room, 6, -6, "Exit"), 1, 1, true);
        return room;
    }

    // Room 1: a trapdoor, a trigger that spawns a spike trap and a teleport trap on the way down, an arrow
    // launcher, and the level's end to the left.
    private static GameObject Room1()
    {
        GameObject room = Host.Prefab("Room1");
        Make("Entrance", room);
        // The trapdoor's trigger sits at (0, -2) with a solid Door 1.5 units to its right and a
        // Location marker at x 3.
        Trapdoor trapdoor = Box(Drawn("Trapdoor", room, 0, -2), 1, 1, true).AddComponent<Trapdoor>();
        trapdoor.Door = Box(Drawn("Door", room, 1.5f, -2), 1, 1, false);
        trapdoor.Location = Make("Location", room, 3, -2);

        // The trigger is made without a sprite, so nothing draws it. The spike trap it spawns is
        // the prefab, placed at the TrapPosition marker.
        Trigger trigger = Box(Make("Trigger", room, 0, -4), 1, 1, true).AddComponent<Trigger>();
        trigger.trap = spikeTrap;
        trigger.position = Make("TrapPosition", room, 2, -4);

        TeleportTrap teleport = Box(Drawn("TeleportTrap", room, 0, -6), 1, 1, true).AddComponent<TeleportTrap>();
        teleport.Destination = Make("Destination", room, 4, -6);

        // The arrow is an inactive template that AutoGenerate copies, and its Blade names the
        // launcher as generator. No attack is set here, unlike the weapons' blades.
        GameObject launcher = Make("AutoGenerate", room, -8, 6);
        GameObject arrow = Box(Drawn("Arrow", launcher, 0.5f, 0, active: false), 0.3f, 0.3f, true);
        arrow.AddComponent<Rigidbody2D>();
        arrow.AddComponent<SoundPlayer>().arrow = true;
        Blade arrowBlade = arrow.AddComponent<Blade>();
        arrowBlade.generator = launcher;
        arrowBlade.selfDestroy = true;
        launcher.AddComponent<AutoGenerate>().Copy = arrow;

        Box(Drawn("LevelEndExit", room, -6, 0, "LevelEndExit"), 1, 1, true);
        return room;
    }

    /// <summary>
    /// No camera is built in this scene.
    /// </summary>
    private static void MainMenuScene()
    {
        GameObject menu = Make("MainMenu");
        menu.AddComponent<MainMenu>().soundManager = soundManager;
        MainMenuUIEvents events = menu.AddComponent<MainMenuUIEvents>();
        Button("Explore", menu, events.StartExploreMode);
        Button("Build", menu, events.StartBuildMode);
        Button("Exit", menu, events.ExitGame);
        Button("OpenCredit", menu, events.OpenCredit);
        // The close button sits under a Credit object, while the other buttons hang directly on
        // the menu.
        Button("CloseCredit", Make("Credit", menu), events.CloseCredit);
    }

    // The player with the claw, and its health bar.
    private static GameObject MakePlayer()
    {
        // The player is a root object tagged Player, which MonsterAI and GameManager look up by
        // tag.
        GameObject player = Box(Drawn("Player", null, 0, 0, "Player"), 0.8f, 0.8f, false);
        Player p = player.AddComponent<Player>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerOnEntranceExit>();
        GameObject[] hands = Hands(player);
        p.handBack = hands[0];
        p.handRight = hands[1];
        p.handFront = hands[2];
        p.handLeft = hands[3];
        // The claw has attack 1 and no die; def marks it on its WeaponManager.
        p.claw = Weapon("Claw", player, 0, 0, 1, "claw", null);
        p.claw.GetComponent<WeaponManager>().def = true;

        // The health bar is a root object at (-6, 4), not a child of the player; LifeBarEnd sits
        // one unit to the right of LifeBar.
        HealthBar bar = Make("HealthBar", null, -6, 4).AddComponent<HealthBar>();
        bar.lifeBar = Drawn("LifeBar", bar.gameObject);
        bar.lifBarEnd = Drawn("LifeBarEnd", bar.gameObject, 1);
        return player;
    }

    private static GameObject MakeCamera()
    {
        // The MainCamera tag is what Camera.main searches for.
        GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        return camera;
    }

    private static void ExploreScene()
    {
        // The loader is handed the four manager prefabs; the managers are kept across scenes once
        // made by a loader.
        Loader loader = Make("Loader").AddComponent<Loader>();
        loader.gameManager = gameManager;
        loader.boardManager = boardManager;
        loader.accountManager = accountManager;
        loader.soundManager = soundManager;
        // Board starts empty; GameManager.ResetRoom finds it by this name and fills it with a copy
        // of the current room.
        Make("Board");
        MakePlayer();

        // The dice pool and its tray lie in front of the camera, the dice menu between them and the camera.
        GameObject camera = MakeCamera();
        camera.AddComponent<LoadCursor>().cursorTexture = new Texture2D(32, 32) { name = "target" };
        // The pool is at local z 15 and the tray at z 16, both on the camera. GameManager finds
        // DicePool and DiceMenu by these names under Camera.main.
        Make("DicePool", camera).AddComponent<DicePool>().transform.localPosition = new Vector3(0, 0, 15);
        GameObject tray = Make("DiceTray", camera);
        tray.transform.localPosition = new Vector3(0, 0, 16);
        tray.AddComponent<EdgeCollision>();
        Make("Collider", tray).AddComponent<BoxCollider>();
        DiceMenu diceMenu = Make("DiceMenu", camera).AddComponent<DiceMenu>();
        diceMenu.loadDiceSlot = diceSlot;
        diceMenu.loadRollBTN = rollButton;
        diceMenu.loadHealth = health;
        diceMenu.loadScreenText = screenText;
        // The dice slots follow the class chosen on the command line, "Rogue" by default.
        diceMenu.ChangeClass(playerClass);
        camera.AddComponent<WorldManager>().DiceMenu = diceMenu.gameObject;

        // The pause and game-over menus are built active, because GameManager.Start finds them
        // with GameObject.Find and only then hides them.
        GameObject pauseMenu = Make("PauseMenu");
        GameUIEvents pause = pauseMenu.AddComponent<GameUIEvents>();
        Button("Resume", pauseMenu, pause.ResumeGame);
        Button("ResetRoom", pauseMenu, pause.ResetRoom);
        Button("Exit", pauseMenu, pause.ExitGame);
        GameObject gameoverMenu = Make("GameoverMenu");
        GameUIEvents gameover = gameoverMenu.AddComponent<GameUIEvents>();
        Button("Retry", gameoverMenu, gameover.RetryGame);
        Button("Exit", gameoverMenu, gameover.ExitGame);
    }

    private static void BuildScene()
    {
        // Build mode gets the editor manager in place of the game manager.
        EditorLoader loader = Make("EditorLoader").AddComponent<EditorLoader>();
        loader.editorManager = editorManager;
        loader.boardManager = boardManager;
        loader.accountManager = accountManager;
        loader.soundManager = soundManager;
        GameObject board = Make("Board");
        // The board is prefilled with a spike trap and a sword to edit.
        SpikeTrap(Make("SpikeTrap", board, -2, 0));
        Weapon("Sword", board, 2, 0, 2, "blade", dice);

        BuildUIEvents events = Make("BuildUI").AddComponent<BuildUIEvents>();
        // The toggleImage on the FreeDraw button holds the two sprites named free and notfree.
        toggleImage toggle = Button("FreeDraw", events.gameObject, events.ToggleFreeDraw).AddComponent<toggleImage>();
        toggle.free = new Sprite { name = "free" };
        toggle.notfree = new Sprite { name = "notfree" };
        Button("Test", events.gameObject, events.TestRoom);
    }

    private static void TestScene()
    {
        // TestManager finds ClearMenu while it is still active and writes each child of Board to
        // room.txt on submit, so both names must stay as they are.
        Make("TestManager").AddComponent<TestManager>();
        MakePlayer();
        MakeCamera();
        Make("BulletTime").AddComponent<BulletTime>();
        GameObject board = Make("Board");
        SpikeTrap(Make("SpikeTrap", board, 0, -3));
        Box(Drawn("Exit", board, 4, 0, "Exit"), 1, 1, true);
        GameObject clearMenu = Make("ClearMenu");
        TestUIEvents events = clearMenu.AddComponent<TestUIEvents>();
        Button("Submit", clearMenu, events.SubmitRoom);
        Button("ExitTest", clearMenu, events.ExitTest);
    }
}
