// The host's part of the engine: builds each scene that the game loads with the objects and fields
// its scripts read, and wires the buttons to the public methods a Unity scene would wire.
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when Engine loads its scene name. It creates that scene's objects through the
/// helpers below and fills the public fields the game's scripts read, where a Unity scene would
/// have them assigned in the editor.
/// </summary>
public static class Scenes
{
    /// <summary>Objects of the current scene that `show` lists when they are active.</summary>
    public static List<GameObject> shown = new List<GameObject>();
    /// <summary>
    /// This flag makes Register a no-op after the first call.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.Register("MainMenu", MainMenu);
        // The registered names are the keys scenes are loaded by, so their spelling stays as is.
        // "Madlevel" is built by LevelSelect.
        Engine.Register("InAppurchase", InAppurchase);
        Engine.Register("Madlevel", LevelSelect);
        Engine.Register("Gameplay", Gameplay);
    }

    /// <summary>
    /// Creates a named object under the parent (a root object when the parent is null) and sets its
    /// position, zero by default.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A window is just an object with a Canvas. Host treats it as shown while that canvas is
    /// enabled and active.
    /// </summary>
    static Canvas Window(string name, Transform parent = null) => Obj(name, parent).AddComponent<Canvas>();

    /// <summary>
    /// Every button gets an Image before its Button, because Host.Show reads the Image for the
    /// sprite. The listener is optional, so a caller can attach one that needs the button's own
    /// object.
    /// </summary>
    static Button Btn(string name, Component parent, UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent.transform);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text Txt(string name, Component parent) => Obj(name, parent.transform).AddComponent<Text>();

    /// <summary>
    /// One touch-sound clip is shared by the menu, the shop and gameplay.
    /// </summary>
    static AudioClip click = new AudioClip("click");

    static void MainMenu()
    {
        // Resetting shown means `show` lists only this scene's objects.
        shown = new List<GameObject>();
        GameObject menuObject = Obj("Menu");
        menuObject.AddComponent<AudioSource>().clip = new AudioClip("menu music");
        mainmenu menu = menuObject.AddComponent<mainmenu>();
        menu.sound_touch = click;
        Canvas ui = Window("MenuCanvas");
        // Buttons that the menu script also refers to are stored in its fields, besides being
        // wired to its methods.
        menu.playbtn = Btn("Play", ui, menu.play);
        menu.morebtn = Btn("More", ui, menu.moregames);
        menu.ratebtn = Btn("Rate", ui, menu.rateUrl);
        menu.exitbtn = Btn("Exit", ui, menu.exit);
        menu.volumeBtn = Btn("Volume", ui, menu.triggerAudio);
        Btn("Facebook", ui, menu.fbLink);
        Button share = Btn("Share", ui);
        // The sharetext component has to exist on the Share button's object before its method can
        // be the listener, so this button is made without a listener first.
        share.onClick.AddListener(share.gameObject.AddComponent<sharetext>().shareText);
        Button removeAds = Btn("RemoveAds", ui);
        // No click listener is added here. The object only gets an IAPController with product id
        // "no_ads", and menu.btn1 keeps a reference to that object.
        removeAds.gameObject.AddComponent<IAPController>().productId = "no_ads";
        menu.btn1 = removeAds.gameObject;
        // Both promo buttons call onClickLink on the same readTxtURL component, which lives on its
        // own "Promo" object.
        readTxtURL promo = Obj("Promo").AddComponent<readTxtURL>();
        promo.btnObject = Btn("Promo1", ui, promo.onClickLink).gameObject;
        promo.btnObject1 = Btn("Promo2", ui, promo.onClickLink).gameObject;
        // Buttons in these separate windows can be clicked only while their canvas is enabled,
        // because Host.Click requires visibility.
        menu.exitwind = Window("ExitWindow");
        Btn("Yes", menu.exitwind, menu.yespressed);
        Btn("No", menu.exitwind, menu.Nopressed);
        Btn("Back", menu.exitwind, menu.back);
        menu.ratewind = Window("RateWindow");
        Btn("RateNow", menu.ratewind, menu.rateUrl);
        Btn("Later", menu.ratewind, menu.later);
        Btn("NotNow", menu.ratewind, menu.ratewind1);
        Obj("NetworkLayer").AddComponent<NetworkLayer>();
    }

    static void InAppurchase()
    {
        GameObject shopObject = Obj("Shop");
        shopObject.AddComponent<AudioSource>();
        inappurchase shop = shopObject.AddComponent<inappurchase>();
        shop.sound_touch = click;
        shop.bikes = new[] { Obj("Character0"), Obj("Character1"), Obj("Character2") };
        // Here shown is replaced by the three character models rather than cleared, so `show`
        // reports which model the shop has active.
        shown = shop.bikes.ToList();
        shop.maincanvas = Window("MainCanvas");
        shop.score = Txt("Score", shop.maincanvas);
        shop.carprice = Txt("Price", shop.maincanvas);
        Btn("Next", shop.maincanvas, shop.nextteam);
        Btn("Back", shop.maincanvas, shop.backteam);
        // Select and Buy both call bikeselect.
        Btn("Select", shop.maincanvas, shop.bikeselect);
        shop.play = Btn("Play", shop.maincanvas, shop.playlevel);
        shop.buy = Btn("Buy", shop.maincanvas, shop.bikeselect);
        shop.buycar = Window("BuyWindow");
        Btn("BuyCar", shop.buycar, shop.BUYCAR);
        Btn("DontBuy", shop.buycar, shop.DNTBUYCAR);
        shop.notEnoughscr = Window("NotEnoughWindow");
        Btn("OK", shop.notEnoughscr, shop.OK);
        Btn("WatchVideo", shop.notEnoughscr, shop.watchVideo);
    }

    static void LevelSelect()
    {
        shown = new List<GameObject>();
        Canvas ui = Window("LevelSelect");
        // There is one button per configured level of type Level, in file order, named after the
        // level. Each foreach iteration has its own `level` variable, so each lambda loads its own
        // level; a line named "Level 1" gives a button clicked with "click Level 1".
        foreach (MadLevelConfiguration.Level level in MadLevel.activeConfiguration.levels.Where(l => l.type == MadLevel.Type.Level))
            Btn(level.name, ui, () => MadLevel.LoadLevelByName(level.name));
    }

    static void Gameplay()
    {
        shown = new List<GameObject>();
        GameObject gameObject = Obj("Gameplay");
        gameObject.AddComponent<AudioSource>();
        gameplay game = gameObject.AddComponent<gameplay>();
        game.sound_touch = click;
        game.Win_Sound = new AudioClip("win");
        game.cam1 = Obj("Camera1");
        game.cam2 = Obj("Camera2");
        // Both cameras are listed by `show`, so the active one can be seen.
        shown.AddRange(new[] { game.cam1, game.cam2 });

        Canvas hud = Window("Hud");
        // The Home, Restart and Next names repeat across windows. Host.Click tells them apart by
        // which window is visible.
        Btn("Pause", hud, game.pausebutton);
        game.Time1 = Txt("Timer", hud);
        game.leveltxt = Txt("Score", hud);
        game.Startcanvas = Window("StartWindow");
        game.lvl = Txt("Mission", game.Startcanvas);
        Btn("OK", game.Startcanvas, game.ok);
        game.successwind = Window("SuccessWindow");
        game.totltxt = Txt("Total", game.successwind);
        Btn("Next", game.successwind, game.nextLevel);
        Btn("Home", game.successwind, game.HomeButton);
        Btn("Restart", game.successwind, game.RestartButton);
        Btn("RateGame", game.successwind, game.RateButton);
        game.failwind = Window("FailWindow");
        // The fail window's text reuses the name "Total", so `show` tells the two apart only by
        // window.
        game.failed_txt = Txt("Total", game.failwind);
        Btn("Home", game.failwind, game.HomeButton);
        Btn("Restart", game.failwind, game.RestartButton);
        game.pausewind = Window("PauseWindow");
        Btn("Resume", game.pausewind, game.ResumeButton);
        Btn("Home", game.pausewind, game.HomeButton);
        Btn("Restart", game.pausewind, game.RestartButton);
        Btn("Next", game.pausewind, game.nextLevel);
        game.RateWind = Window("RateWindow");
        Btn("Rate1", game.RateWind, game.Rate1);
        Btn("NoRate", game.RateWind, game.NoRate);

        // Attack1 and Attack2 sit under Panel, under a canvas named "Canvas", under Joystick,
        // under Controls. Deactivating game.joystick therefore hides both attack buttons.
        JoystickEvent joystick = Obj("Controls").AddComponent<JoystickEvent>();
        game.joystick = Obj("Joystick", joystick.transform);
        GameObject panel = Obj("Panel", Window("Canvas", game.joystick.transform).transform);
        Btn("Attack1", panel.transform, joystick.Attack1);
        Btn("Attack2", panel.transform, joystick.Attack2);

        // Twenty start positions, Pos1 to Pos20, run along x in steps of 200. Pos1 is at 0, Pos3
        // at 400 and Pos20 at 3800.
        game.Player_pos = Enumerable.Range(1, 20).Select(i => Obj("Pos" + i, null, new Vector3((i - 1) * 200, 0, 0))).ToArray();
        GameObject player = Obj("Player");
        player.tag = "Player";
        game.Player_1 = new[] { player.transform };
        // The broken-prop templates start inactive. Their array order (lamp, umbrella, pay phone,
        // bench, news box) is the order Character hands them to PlayerCol.
        GameObject[] prefabs = new[] { "BrokenLamp", "BrokenUmbrella", "BrokenPayPhone", "BrokenBench", "BrokenNewzbox" }.Select(n => Obj(n)).ToArray();
        foreach (GameObject prefab in prefabs) prefab.SetActive(false);
        // Three characters, Character0 to Character2, are built under the one "Player" object.
        // That object alone carries the "Player" tag and is Player_1's only entry.
        game.Current_player = Enumerable.Range(0, 3).Select(i => Character("Character" + i, player.transform, prefabs)).ToArray();
        Transform[] characters = game.Current_player.Select(c => c.transform).ToArray();

        Civilian("Civilian1", new Vector3(3, 0, 5), characters);
        Civilian("Civilian2", new Vector3(0, 0, 20), characters);
        Civilian("Civilian3", new Vector3(0, 0, 60), characters);
        // The cars at z 12 and 40 get a Rigidbody and a MeterCheck that watches all three
        // characters.
        foreach ((string name, float z) in new[] { ("Car1", 12f), ("Car2", 40f) })
        {
            GameObject car = Obj(name, null, new Vector3(0, 0, z));
            shown.Add(car);
            car.AddComponent<Rigidbody>();
            car.AddComponent<MeterCheck>().Gorilla = characters;
        }
        string[] props = { "Lampost", "PayPhone", "Bench", "Umbrella", "Leaves", "Hydrant", "Box", "ParkedCar" };
        // Eight prop kinds times four copies make 32 props. Layer 8 maps to index 0 ("Lampost")
        // and layer 15 to index 7 ("ParkedCar").
        for (int layer = 8; layer <= 15; layer++)
            for (int i = 1; i <= 4; i++)
            {
                // The position comes from the copy number and the layer, so Bench2 (layer 11, i 2)
                // stands at (6, 0, 33).
                GameObject prop = Obj(props[layer - 8] + i, null, new Vector3(i * 3, 0, layer * 3));
                // Every prop shares the tag "Lampost" whatever its kind, so only its layer tells
                // the kinds apart.
                prop.tag = "Lampost";
                prop.layer = layer;
                prop.AddComponent<Rigidbody>();
            }
    }

    /// <summary>
    /// Builds one character under the player object with all the components and assets that
    /// PlayerControl, PlayerCol and IKScript read.
    /// </summary>
    static GameObject Character(string name, Transform player, GameObject[] prefabs)
    {
        GameObject c = Obj(name, player);
        c.AddComponent<Animation>();
        // The animator's LHandWeight parameter starts at 0.5.
        c.AddComponent<Animator>().parameters["LHandWeight"] = 0.5f;
        c.AddComponent<AudioSource>();
        PlayerControl control = c.AddComponent<PlayerControl>();
        control.idleAnimation = new AnimationClip("idle");
        control.idleAnimation2 = new AnimationClip("idle2");
        control.runAnimation = new AnimationClip("run");
        control.walkAnimation = new AnimationClip("walk");
        control.dieAnimation = new AnimationClip("die");
        control.attackAnimation = new AnimationClip("attack");
        control.attackAnimation2 = new AnimationClip("attack2");
        control.attackAnimation3 = new AnimationClip("attack3");
        control.SoundOfAttack = new AudioClip("roar");
        control.SoundOfAttack2 = new AudioClip("roar2");
        control.SoundOfAttack3 = new AudioClip("roar3");
        // The second and third attacks are switched on, and timeOfAttack3 is set to 1.
        control.useAtack2 = control.useAtack3 = true;
        control.timeOfAttack3 = 1;
        control.Forced = Obj("Forced", c.transform);
        // PlayerCol gets the broken-prop templates in the array's order, plus one impact sound per
        // surface.
        PlayerCol col = c.AddComponent<PlayerCol>();
        (col.lamp, col.umbrella, col.PayPhone, col.bench, col.Newzbox) = (prefabs[0], prefabs[1], prefabs[2], prefabs[3], prefabs[4]);
        (col.Street_Sound, col.Hydrant_sound, col.Wood_Sound, col.PayPhone_Sound, col.Leaves_Sound, col.Car_Sound) =
            (new AudioClip("street"), new AudioClip("hydrant"), new AudioClip("wood"), new AudioClip("payphone"), new AudioClip("leaves"), new AudioClip("car"));
        // The left-hand IK target is a child object placed at (0.3, 1, 0.5).
        c.AddComponent<IKScript>().LHandPos1 = Obj("LeftHandTarget", c.transform, new Vector3(0.3f, 1, 0.5f)).transform;
        c.AddComponent<LayerMaskExampleScript>();
        return c;
    }

    /// <summary>
    /// Builds a civilian with a navigation agent that chases nothing by itself. Its Civilian1
    /// script gets the three characters and two waypoints.
    /// </summary>
    static void Civilian(string name, Vector3 position, Transform[] characters)
    {
        GameObject go = Obj(name, null, position);
        shown.Add(go);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        Civilian1 civilian = go.AddComponent<Civilian1>();
        civilian.Gorilla = characters;
        civilian.Die_Sound = new AudioClip("scream");
        // The first waypoint is the start position and the second lies 4 units along x. Civilian2
        // at (0, 0, 20) patrols between (0, 0, 20) and (4, 0, 20).
        civilian.waypoints = new[] { Obj(name + "Waypoint1", null, position).transform, Obj(name + "Waypoint2", null, position + new Vector3(4, 0, 0)).transform };
    }
}
