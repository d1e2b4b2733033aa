/*
 * Builds the game's two scenes in code. Register gives the engine each scene's name, index and
 * builder method. Every builder creates a camera, a SoundManager, a canvas of UI, and the scripts,
 * and fills their fields directly; private [SerializeField] fields are filled by reflection
 * through Set. Nearly every object comes from Obj, so a child takes a local position and its
 * parent's layer, while a root takes a world position. Prefabs such as the maps, the shots, the
 * effect and the score text are made through Engine.MakePrefab and stored in script fields.
 * Collision wiring turns the Ground, PlayerLayer and Wall layer numbers into masks with 1 <<
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code what the game's two scene files would hold, from the project's
/// own classes, wired as the inspector would wire them. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers that the masks below are built from: 1 &lt;&lt; Ground is 256, 1 &lt;&lt;
    /// PlayerLayer is 512 and 1 &lt;&lt; Wall is 1024. A probe only finds objects on the layer its
    /// mask names.
    /// </summary>
    public const int Ground = 8, PlayerLayer = 9, Wall = 10;

    public static void Register()
    {
        // The main menu is index 0 and gameplay index 1; the names come from Utils, so the loaders
        // and Program's Start must use the same constants.
        Engine.AddScene(Utils.MAIN_MENU_SCENE_NAME, 0, MainMenu);
        Engine.AddScene(Utils.GAME_PLAY_SCENE_NAME, 1, GamePlay);
    }

    /// <summary>
    /// Under a parent, x and y are local and the layer is copied from that parent, so everything
    /// inside a map or canvas shares its layer. Callers that need another layer, such as Solid and
    /// Player, must assign it after this call.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y);
            go.layer = parent.layer;
        }
        else
        {
            go.transform.position = new Vector3(x, y);
        }
        return go;
    }

    /// <summary>
    /// Deactivates and hands back the same object, so the call can wrap a creation inline.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, GameObject parent) { return Obj(name, parent, 0, 0, typeof(Text)).GetComponent<Text>(); }

    /// <summary>
    /// A hidden canvas child with an Animator; Program's Screen lists exactly such canvas children
    /// as panels.
    /// </summary>
    static GameObject Panel(string name, GameObject canvas) { return Hidden(Obj(name, canvas, 0, 0, typeof(Animator))); }

    // Sets a private [SerializeField] field, as the inspector does.
    static void Set(object target, string field, object value)
    {
        // Only a field declared on the runtime type itself is found. A misspelt name makes
        // GetField return null, and SetValue then throws a NullReferenceException while the scene
        // is being built.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Camera(params Type[] types)
    {
        // The MainCamera tag is what Camera.main filters on.
        Obj("Main Camera", null, 0, 0, types).tag = "MainCamera";
    }

    static void Sound()
    {
        var sound = Obj("SoundManager", null).AddComponent<SoundManager>();
        // Both sources sit on the one SoundManager object: the first becomes Music and the second
        // Sound.
        sound.Music = sound.gameObject.AddComponent<AudioSource>();
        sound.Sound = sound.gameObject.AddComponent<AudioSource>();
    }

    static SceneLoader Loader(GameObject host, GameObject loading, string scene)
    {
        var loader = host.AddComponent<SceneLoader>();
        loader.scene = scene;
        // The loading text is created under the loading panel, so it is only visible while that
        // panel is active.
        Set(loader, "loadingText", Label("LoadingText", loading));
        return loader;
    }

    public static void MainMenu()
    {
        Camera(typeof(Camera));
        Sound();
        var canvas = Obj("Canvas", null);
        var ui = canvas.AddComponent<UIManagerScript>();
        ui.click = new AudioClip();
        // MainMenu is the only panel left active, so it is what shows at start; the other three go
        // through Panel and begin hidden.
        ui.MainMenu = Obj("MainMenu", canvas, 0, 0, typeof(Animator));
        ui.SelectLevel = Panel("SelectLevel", canvas);
        ui.HightScore = Panel("HightScore", canvas);
        ui.Setting = Panel("Setting", canvas);
        // Program's slider command finds these sliders by their object names, slidSound and
        // slidMusic.
        ui.slidSound = Obj("slidSound", ui.Setting, 0, 0, typeof(Slider)).GetComponent<Slider>();
        ui.slidMusic = Obj("slidMusic", ui.Setting, 0, 0, typeof(Slider)).GetComponent<Slider>();

        // Two pages of 15 level buttons; a button's label sits in its hidden first child.
        var levels = ui.SelectLevel.AddComponent<LevelManager>();
        var content = Obj("Content", ui.SelectLevel);
        levels.Content = content.transform;
        for (int page = 0; page < 2; page++)
        {
            var pageObject = Hidden(Obj("Page" + page, content));
            // Buttons are named from page * 15 + i + 1, so page 0 gives Level1 to Level15 and page
            // 1 gives Level16 to Level30. Each button gets a hidden Unlock child that holds its
            // Text.
            for (int i = 0; i < 15; i++)
                Label("Text", Hidden(Obj("Unlock", Obj("Level" + (page * 15 + i + 1), pageObject, 0, 0, typeof(Leve)))));
        }

        // The main menu's loader is a root of its own, and its target is the gameplay scene; its
        // loading panel starts hidden under the canvas.
        Loader(Obj("SceneLoader", null), Hidden(Obj("Loading", canvas)), Utils.GAME_PLAY_SCENE_NAME);

        var high = ui.HightScore.AddComponent<HighScore>();
        high.Content = Obj("Content", ui.HightScore, 0, 0, typeof(RectTransform)).GetComponent<RectTransform>();
        // The high-score row is made with new GameObject rather than Obj, so it has no parent. It
        // becomes the ItemPlayer prefab, 400 by 60 in size, with Stage, Name and Score labels as
        // its children.
        var row = new GameObject("ItemPlayer", typeof(RectTransform), typeof(Image));
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 60);
        foreach (string name in new[] { "Stage", "Name", "Score" }) Label(name, row);
        high.ItemPlayer = Engine.MakePrefab(row);
        // The load button starts hidden; the other three buttons and the message label start
        // active.
        high.ButtonLoad = Hidden(Obj("ButtonLoad", ui.HightScore, 0, 0, typeof(Button)));
        high.btnNext = Obj("btnNext", ui.HightScore, 0, 0, typeof(Button)).GetComponent<Button>();
        high.btnPrev = Obj("btnPrev", ui.HightScore, 0, 0, typeof(Button)).GetComponent<Button>();
        high.btnOk = Obj("btnOk", ui.HightScore, 0, 0, typeof(Button)).GetComponent<Button>();
        high.message = Label("message", ui.HightScore);
    }

    public static void GamePlay()
    {
        // CameraFolow follows the DemoScene it finds in Start. It clamps to whatever box is passed
        // to UpdateBonus, and it reads that box in every LateUpdate.
        Camera(typeof(Camera), typeof(CameraFolow));
        Sound();

        var canvas = Obj("Canvas", null);
        var ui = canvas.AddComponent<UIManager>();
        ui.auButton = new AudioClip();
        ui.auFinish = new AudioClip();
        ui.LifeText = Label("LifeText", canvas);
        ui.TimeText = Label("TimeText", canvas);
        ui.ScoreText = Label("ScoreText", canvas);
        ui.CoinText = Label("CoinText", canvas);
        ui.ShotText = Label("ShotText", canvas);
        ui.Level = Label("Level", canvas);
        // HealthText is an Image with two child images, Health2 and Health3.
        ui.HealthText = Obj("HealthText", canvas, 0, 0, typeof(Image));
        Obj("Health2", ui.HealthText, 0, 0, typeof(Image));
        Obj("Health3", ui.HealthText, 0, 0, typeof(Image));
        ui.Pause = Panel("Pause", canvas);
        ui.Finish = Panel("Finish", canvas);
        ui.GameOver = Panel("GameOver", canvas);
        // Finish and GameOver each get a Board that holds Score and HighScore labels.
        foreach (GameObject panel in new[] { ui.Finish, ui.GameOver })
        {
            var board = Obj("Board", panel);
            Label("Score", board);
            Label("HighScore", board);
        }
        ui.Loading = Hidden(Obj("Loading", canvas));

        var manager = Obj("GameManager", null).AddComponent<GameManager>();
        // The gameplay loader lives on the GameManager object and targets the gameplay scene
        // itself, so loading through it starts this same scene again.
        var loader = Loader(manager.gameObject, ui.Loading, Utils.GAME_PLAY_SCENE_NAME);
        // LoadingLife sits hidden inside the hidden Loading panel and holds an icon and a Life
        // label; it is handed to the loader's private loadingLife field.
        var life = Hidden(Obj("LoadingLife", ui.Loading));
        Obj("Icon", life, 0, 0, typeof(Image));
        Label("Life", life);
        Set(loader, "loadingLife", life);
        manager.Ui = ui;
        // A root trigger box whose size is left at its default here.
        manager.Bonus = Obj("Bonus", null, 0, 0, typeof(BoxCollider2D));
        manager.Bonus.GetComponent<BoxCollider2D>().isTrigger = true;
        manager.Die = Engine.MakePrefab(new GameObject("Die", typeof(SpriteRenderer)));
        // A root transform at world (1, -4.5).
        manager.SwampPosition = Obj("SwampPosition", null, 1, -4.5f).transform;
        manager.auEmptyAttack = new AudioClip();
        // Level 1, then the plain map for each other level that the level select offers.
        manager.Maps = new List<GameObject> { Map1() };
        var plain = Map2();
        // The same Map2 prefab is added 29 times, for levels 2 to 30. With Map1 first, Maps holds
        // 30 entries, one for each level button.
        for (int level = 2; level <= 30; level++) manager.Maps.Add(plain);

        Player();
    }

    static void Player()
    {
        var player = Obj("Player", null, 0, 0, typeof(DemoScene), typeof(CharacterController2D), typeof(SpriteRenderer), typeof(Rigidbody2D));
        // The layer is set before any child is made, so Feet, Head and GroundCheck inherit
        // PlayerLayer. The player-layer masks of the enemies and the bridge rely on this.
        player.layer = PlayerLayer;
        Box(player, 0.6f, 0.9f, true);
        var feet = Obj("Feet", player, 0, -0.5f, typeof(HurtEnemyOnContact));
        // The feet sit 0.5 below the centre, tagged JumpAttack and carrying HurtEnemyOnContact,
        // with a thin 0.3 by 0.1 trigger.
        feet.tag = "JumpAttack";
        Box(feet, 0.3f, 0.1f, true);
        Box(Obj("Head", player, 0, 0.45f, typeof(HeadScript)), 0.4f, 0.1f, true);
        var demo = player.GetComponent<DemoScene>();
        // GroundCheck sits at the same spot as the feet. Its mask of 256 matches the Ground layer
        // that the maps' floors, step, bricks, bridge and platform use.
        demo.groundCheck = Obj("GroundCheck", player, 0, -0.5f).transform;
        demo.whatIsGround = 1 << Ground;

        // Built with new GameObject rather than Obj, so the shot prefab has no parent.
        var shot = new GameObject("Shot", typeof(ShotScript), typeof(Rigidbody2D));
        shot.tag = "Shot";
        // Tall enough to hit a ground enemy from wherever the player comes to rest on the ground.
        Box(shot, 0.3f, 0.6f, false);
        shot.GetComponent<ShotScript>().speed = 6;
        shot.GetComponent<ShotScript>().effect = Effect();
        demo.shot = Engine.MakePrefab(shot);
    }

    static GameObject Effect()
    {
        var effect = new GameObject("Effect", typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
        // The effect lasts 0.5 s.
        effect.GetComponent<ParticleSystem>().duration = 0.5f;
        return Engine.MakePrefab(effect);
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        // Reuses a box that the object already has, so a second call on the same object resizes
        // that box instead of adding another.
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static GameObject Solid(string name, GameObject map, float x, float y, float width, float height, int layer)
    {
        var go = Obj(name, map, x, y);
        // The layer is set after Obj, which has already copied the map's layer.
        go.layer = layer;
        Box(go, width, height, false);
        return go;
    }

    static GameObject Map(string name, int width)
    {
        var map = new GameObject(name, typeof(TiledMap));
        // Pixel sizes are 100 times the unit width, with a fixed height: Map1's 40 units give 4000
        // px, Map2's 20 give 2000 px.
        map.GetComponent<TiledMap>().MapWidthInPixels = width * 100;
        map.GetComponent<TiledMap>().MapHeightInPixels = 640;
        return map;
    }

    // Level 2: plain ground.
    static GameObject Map2()
    {
        var map = Map("Map2", 20);
        // The ground is centred at x 10 with width 20, so it spans 0 to 20; its top is at y -5.
        Solid("Ground", map, 10, -5.5f, 20, 1, Ground);
        return Engine.MakePrefab(map);
    }

    // Level 1: ground with a gap under the hiding bridge, two bricks (a step beside the item brick to
    // climb onto it), items, a trap, a platform and the enemies, each kept in its pen by walls.
    static GameObject Map1()
    {
        var map = Map("Map1", 40);
        // The first ground spans 0 to 30.5 and the second spans 31.5 to 40. The one-unit gap
        // between them lies under the bridge at x 31.
        Solid("Ground", map, 15.25f, -5.5f, 30.5f, 1, Ground);
        Solid("Ground", map, 35.75f, -5.5f, 8.5f, 1, Ground);
        // Each wall is 0.4 wide and spans y -5 to -3, on the Wall layer. The pairs pen the
        // enemies: 8.5 and 12.5 hold the slug at 10.5, and so on up to 25.5 and 29, which hold the
        // thrower at 27.
        foreach (float x in new[] { 8.5f, 12.5f, 13f, 17f, 21f, 25f, 25.5f, 29f })
            Solid("Wall", map, x, -4, 0.4f, 2, Wall);

        // The step's top is at -3.5, just under the item brick's bottom at -3.
        Solid("Step", map, 2, -4.25f, 1, 1.5f, Ground);
        var brick = Solid("Brick", map, 3, -2.5f, 1, 1, Ground).AddComponent<BrickScript>();
        brick.tag = "Brick";
        brick.gameObject.AddComponent<SpriteRenderer>();
        brick.count = 1;
        brick.NotItem = new Sprite();
        // With a null map, Item returns a prefab rather than a placed object, so the brick holds a
        // ShotItem prefab.
        brick.HaveItem = Item("ShotItem", null, 0, 0, Utils.ItemType.Shot);
        // Unlike the item brick, the breaking brick gets no SpriteRenderer here.
        var breaking = Solid("BrickBreak", map, 5, -2.5f, 1, 1, Ground).AddComponent<BrickScript>();
        breaking.tag = "Brick";
        breaking.HasDestroy = true;
        breaking.Picre = Engine.MakePrefab(new GameObject("Pieces", typeof(ManhVoScript), typeof(SpriteRenderer)));
        // This slug starts on top of the breaking brick, whose top is at -2.
        Slug("Slug", map, 5, -1.8f);
        Item("HealthItem", map, 7, -5.2f, Utils.ItemType.Health);

        Slug("Slug", map, 10.5f, -4.8f);
        Sworm(map, 15, -4.8f);
        Bee(map, 19, -3.5f);
        Hedgehog(map, 23, -4.8f);
        Thrower(map, 27, -4.8f);

        Box(Obj("Trap", map, 30, -4.8f, typeof(TrapScript)), 0.4f, 0.4f, true);

        // The bridge is on the Ground layer, so the player can stand on it. Its one-unit edge
        // covers the gap from 30.5 to 31.5.
        var bridge = Obj("Bridge", map, 31, -5.05f, typeof(EdgeCollider2D), typeof(Animator), typeof(BridgeHidenScript));
        bridge.layer = Ground;
        bridge.GetComponent<EdgeCollider2D>().size = new Vector2(1, 0.1f);
        var hiding = bridge.GetComponent<BridgeHidenScript>();
        hiding.timeHiden = 1;
        hiding.check = Obj("Check", bridge, 0, 0.3f).transform;
        hiding.radiusAttack = 0.3f;
        // The bridge's check point sits 0.3 above it with radius 0.3, using mask 512, the player's
        // layer.
        hiding.whatIsAttack = 1 << PlayerLayer;

        var platform = Solid("Platform", map, 35, -3.5f, 2, 0.4f, Ground);
        platform.tag = "Type";
        // The platform's two path points are at x 34 and 37, both at the platform's own height.
        platform.AddComponent<PathMove>().Points = new[] { Obj("Point", map, 34, -3.5f).transform, Obj("Point", map, 37, -3.5f).transform };
        return Engine.MakePrefab(map);
    }

    static GameObject Item(string name, GameObject map, float x, float y, Utils.ItemType type)
    {
        var item = Obj(name, map, x, y, typeof(ItemScript), typeof(SpriteRenderer));
        item.GetComponent<ItemScript>().type = type;
        Box(item, 0.5f, 0.5f, true);
        // With a map, the item is placed inside that map; otherwise it stays a root and becomes a
        // prefab.
        return map == null ? Engine.MakePrefab(item) : item;
    }

    // An enemy: tagged Monter, a solid box of 0.6 x 0.4 at its scale, with the probes at its front
    // (its local -x; a negative x scale turns it to face right).
    static GameObject Enemy(string name, GameObject map, float x, float y, float scale, params Type[] types)
    {
        var enemy = Obj(name, map, x, y, types);
        enemy.tag = "Monter";
        enemy.transform.localScale = new Vector3(scale, scale, 1);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<KillerPlayer>();
        // The box size is divided by the scale so that its world size stays 0.6 by 0.4; at scale
        // 0.4 the local box is 1.5 by 1. Child probes scale too, so a FloorCheck at local (-1, -1)
        // lands 0.4 left of and 0.4 below the enemy.
        Box(enemy, 0.6f / scale, 0.4f / scale, false);
        return enemy;
    }

    static GameObject ScoreText()
    {
        // Every call makes a separate prefab, so each enemy gets its own.
        return Engine.MakePrefab(new GameObject("ScoreText", typeof(TextMesh)));
    }

    static SlugMove Slug(string name, GameObject map, float x, float y, params Type[] more)
    {
        var types = new List<Type> { typeof(SlugMove) };
        types.AddRange(more);
        // SlugMove comes first and the extra types follow, which is how Thrower adds ThowDamge to
        // a slug.
        var slug = Enemy(name, map, x, y, 0.4f, types.ToArray()).GetComponent<SlugMove>();
        slug.speed = 1;
        // wallCheck takes the FloorCheck probe, paired with the Ground mask; wall_Check takes the
        // WallCheck probe, paired with the Wall mask.
        slug.wallCheck = Obj("FloorCheck", slug.gameObject, -1, -1).transform;
        slug.wall_Check = Obj("WallCheck", slug.gameObject, -1, 0).transform;
        slug.wallCheckRadius = slug.wall_CheckRadius = 0.1f;
        slug.whatIsWall = 1 << Ground;
        slug.whatIs_Wall = 1 << Wall;
        slug.Text = ScoreText();
        return slug;
    }

    static void Sworm(GameObject map, float x, float y)
    {
        var sworm = Enemy("Sworm", map, x, y, 0.6f, typeof(SwormScript), typeof(Rigidbody2D), typeof(AttackScript)).GetComponent<SwormScript>();
        sworm.speed = 1;
        sworm.speedAttack = 2.5f;
        sworm.wallCheck = Obj("FloorCheck", sworm.gameObject, -1, -1).transform;
        sworm.wall_Check = Obj("WallCheck", sworm.gameObject, -1, 0).transform;
        // At scale 0.6, this local -1.5 places the attack probe 0.9 in front.
        sworm.attackCheck = Obj("AttackCheck", sworm.gameObject, -1.5f, 0).transform;
        sworm.wallCheckRadius = sworm.wall_CheckRadius = 0.1f;
        sworm.radiusAttack = 1;
        sworm.whatIsWall = 1 << Ground;
        sworm.whatIs_Wall = 1 << Wall;
        sworm.whatIsAttack = 1 << PlayerLayer;
        sworm.Text = ScoreText();
        var attack = sworm.GetComponent<AttackScript>();
        // AttackScript shares SwormScript's probe transform and repeats its radius, speed and
        // mask.
        attack.attackCheck = sworm.attackCheck;
        attack.radiusAttack = 1;
        attack.speedAttack = 2.5f;
        attack.whatIsAttack = 1 << PlayerLayer;
    }

    static void Bee(GameObject map, float x, float y)
    {
        var bee = Enemy("Bee", map, x, y, 0.5f, typeof(BeeMove)).GetComponent<BeeMove>();
        bee.attackCheck = Obj("AttackCheck", bee.gameObject).transform;
        bee.radiusAttack = 3;
        // The bee's whatIsWall takes the player mask, 512, with a probe at its own centre and
        // radius 3.
        bee.whatIsWall = 1 << PlayerLayer;
        bee.ScoreText = ScoreText();
    }

    static void Hedgehog(GameObject map, float x, float y)
    {
        var move = Enemy("Hedgehog", map, x, y, 0.4f, typeof(Move), typeof(Rigidbody2D)).GetComponent<Move>();
        move.speed = 1;
        move.floorCheck = Obj("FloorCheck", move.gameObject, -1, -1).transform;
        move.wallCheck = Obj("WallCheck", move.gameObject, -1, 0).transform;
        move.floorCheckRadius = move.wallCheckRadius = 0.1f;
        move.whatIsFloor = 1 << Ground;
        move.whatIsWall = 1 << Wall;
    }

    static void Thrower(GameObject map, float x, float y)
    {
        var thrower = Slug("SlugThrower", map, x, y, typeof(ThowDamge)).GetComponent<ThowDamge>();
        // At scale 0.4, the throw point lands 0.4 in front of the thrower and 0.2 above it.
        thrower.attack = Obj("Attack", thrower.gameObject, -1, 0.5f).transform;
        thrower.check = Obj("Check", thrower.gameObject).transform;
        thrower.radiusAttack = 4;
        thrower.whatIsAttack = 1 << PlayerLayer;
        // The thrown shot carries KillerPlayer and has a 0.3 trigger box. Its Rigidbody2D is given
        // a velocity by ShortScript.
        var shot = new GameObject("Short", typeof(ShortScript), typeof(Rigidbody2D), typeof(KillerPlayer));
        shot.GetComponent<ShortScript>().speed = 3;
        Box(shot, 0.3f, 0.3f, true);
        thrower.Short = Engine.MakePrefab(shot);
    }
}
