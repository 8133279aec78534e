// Stand-in for the game's scene and prefab assets, which are not written as files: builds what the editor
// would have laid out, with blank sprites, the inspector references set and the UI events wired.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scene {
    /// <summary>
    /// This is the side of one map cell in world units. It equals ManagerController's default
    /// BlockSize, and Tile, the borders and Board all rely on that.
    /// </summary>
    public const float BlockSize = 0.18f;

    public ManagerController Manager;
    public EnemyManager Enemies;
    public Player Player;
    public Castle Castle;
    public JoytickControl Joytick;
    public ETCJoystick Stick;
    public ButtonControl FireButton;
    // Indexed by MoveDirection.
    public ButtonControl[] Dpad = new ButtonControl[4];
    public GamePopup Popup;

    // The centre of the 2x2 tile whose top-left cell is (row, coll).
    public static Vector3 Tile(int row, int coll) {
        // Worked example: Tile(24,12) = (13*0.18, -25*0.18) = (2.34, -4.5). That is the corner
        // shared by cells 24 to 25 and 12 to 13, so it is the 2x2 tile's centre.
        return new Vector3((coll + 1) * BlockSize, -(row + 1) * BlockSize);
    }

    public static Scene Load(string level) {
        var scene = new Scene();
        Transform map = new GameObject("GameMap").transform;
        // side is 4.68. The four bars are one cell thick and lie just outside the 26x26 grid. Each
        // is one cell longer at both ends so the corners are closed. The top bar, for example,
        // spans x -0.18 to 4.86 at y 0.09.
        float side = 26 * BlockSize;
        Make("Border", map, new Vector3(side / 2, BlockSize / 2), "Border", side + 2 * BlockSize, BlockSize);
        Make("Border", map, new Vector3(side / 2, -side - BlockSize / 2), "Border", side + 2 * BlockSize, BlockSize);
        Make("Border", map, new Vector3(-BlockSize / 2, -side / 2), "Border", BlockSize, side + 2 * BlockSize);
        Make("Border", map, new Vector3(side + BlockSize / 2, -side / 2), "Border", BlockSize, side + 2 * BlockSize);

        // The castle covers rows 24 to 25 and columns 12 to 13, the bottom middle of the map.
        GameObject castle = Make("Castle", map, Tile(24, 12), "Castle", 2 * BlockSize, 2 * BlockSize);
        castle.AddComponent<SpriteRenderer>();
        scene.Castle = castle.AddComponent<Castle>();
        scene.Castle.ImgDie = new Sprite();

        var rocks = new List<Block>();
        // Each Vector2 holds (row, coll). The five tiles sit above-left of, above, above-right of,
        // left of and right of the castle.
        foreach (Vector2 cell in new[] { new Vector2(22, 10), new Vector2(22, 12), new Vector2(22, 14), new Vector2(24, 10), new Vector2(24, 14) }) {
            GameObject rock = Make("Rock", map, Tile((int)cell.x, (int)cell.y), "Stone", 2 * BlockSize, 2 * BlockSize);
            // The cover starts inactive, so it neither collides nor shows on the board until
            // something activates it.
            rock.SetActive(false);
            rock.AddComponent<SpriteRenderer>();
            Block block = rock.AddComponent<Block>();
            // Id 2 is the index of "Stone" in ManagerController's tag table. These blocks are
            // handed over as RocksProtect for RepairStone.
            block.Id = 2;
            block.Row = (int)cell.x;
            block.Coll = (int)cell.y;
            rocks.Add(block);
        }

        // Prefab templates: inactive, so they never run.
        GameObject blockPrefab = Prefab("Block", "Untagged", BlockSize, BlockSize);
        blockPrefab.AddComponent<SpriteRenderer>();
        blockPrefab.AddComponent<Block>();

        // The bullet's own collider is 0.08 square. Its inactive Child has a wide, flat 0.34x0.1
        // collider.
        GameObject bulletPrefab = Prefab("Bullet", "Untagged", 0.08f, 0.08f);
        bulletPrefab.AddComponent<Rigidbody2D>();
        Bullet bullet = bulletPrefab.AddComponent<Bullet>();
        bullet.Child = Make("Child", bulletPrefab.transform, Vector3.zero, "Untagged", 2 * BlockSize - 0.02f, 0.1f);
        // Instantiate in the engine remaps references inside the cloned hierarchy. Each bullet
        // clone's Child and that Child's Bullet therefore point at the clone's own objects.
        bullet.Child.AddComponent<BulletCollider>().Bullet = bullet;
        bullet.Child.SetActive(false);

        var enemyPrefabs = new List<GameObject>();
        for (int i = 1; i <= 4; i++) {
            // Tank colliders are 0.34, just under a 2x2 tile's 0.36, which leaves 0.01 per side in
            // a two-cell lane.
            GameObject tank = Prefab("Enemy" + i, "Enemy", 2 * BlockSize - 0.02f, 2 * BlockSize - 0.02f);
            tank.AddComponent<Rigidbody2D>();
            tank.AddComponent<Animator>();
            // Each i gets its own subclass and an EScore of 100*i, so Enemy1 is worth 100 and
            // Enemy4 is worth 400. EnemyManager finds prefabs by object name, so tank lines in the
            // level must say Enemy1 to Enemy4.
            Enemy enemy = i == 1 ? tank.AddComponent<Enemy1>() : i == 2 ? tank.AddComponent<Enemy2>() : i == 3 ? (Enemy)tank.AddComponent<Enemy3>() : tank.AddComponent<Enemy4>();
            enemy.EnemyName = "Enemy" + i;
            enemy.EScore = 100 * i;
            // The sensor looks one tank length ahead and turns with the tank.
            Make("Collition", tank.transform, new Vector3(0, 2 * BlockSize), "Untagged", 0.3f, 0.3f).AddComponent<EnemyCollition>();
            enemyPrefabs.Add(tank);
        }

        GameObject giftPrefab = Prefab("Gift", "Gift", 2 * BlockSize, 2 * BlockSize);
        giftPrefab.AddComponent<SpriteRenderer>();
        giftPrefab.AddComponent<Gift>();

        // A width of 0 means Make adds no collider, so score popups never touch anything and Board
        // skips them.
        GameObject scorePrefab = Prefab("Score", "Untagged", 0, 0);
        scorePrefab.AddComponent<MeshRenderer>();
        scorePrefab.AddComponent<TextMesh>();
        scorePrefab.AddComponent<ScoreView>();

        // The player is a root object, not under GameMap. It starts on the tile at columns 8 to 9
        // of the bottom rows, and the same point is given to the manager as PlayerPos.
        GameObject player = Make("Player", null, Tile(24, 8), "Player", 2 * BlockSize - 0.02f, 2 * BlockSize - 0.02f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>();
        scene.Player = player.AddComponent<Player>();
        scene.Player._ani = Make("Animation", player.transform, Vector3.zero, "Untagged", 0, 0).AddComponent<Animator>();
        Make("Protect", player.transform, Vector3.zero, "Untagged", 0, 0).SetActive(false);

        scene.Manager = new GameObject("ManagerController").AddComponent<ManagerController>();
        scene.Manager.GameMap = map;
        scene.Manager.Player1 = scene.Player;
        scene.Manager.PlayerPos = Tile(24, 8);
        // The level string is wrapped as a TextAsset, and ManagerController.Start parses it on the
        // first frame.
        scene.Manager.Map = new TextAsset(level);
        scene.Manager.BlockPrefab = blockPrefab;
        scene.Manager.GiftPrefab = giftPrefab;
        scene.Manager.BulletPrefab = bulletPrefab;
        scene.Manager.ScorePrefab = scorePrefab;
        scene.Manager.BuzzEffect = Effect("BuzzEffect");
        scene.Manager.BuzzEffect2 = Effect("BuzzEffect2");
        scene.Manager.InitTankPrefab = Effect("InitTank");
        scene.Manager.ImgsBlock = new[] { new Sprite(), new Sprite(), new Sprite() };
        scene.Manager.RocksProtect = rocks;

        scene.Enemies = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        scene.Enemies.EnemyPrefabs = enemyPrefabs;
        // The spawn points are the top-left, top-middle and top-right tiles. EnemyManager takes
        // them in this order, round and round.
        scene.Enemies.SpawnPoints = new List<Vector3> { Tile(0, 0), Tile(0, 12), Tile(0, 24) };

        GameObject sound = new GameObject("SoundController");
        sound.AddComponent<AudioSource>();
        // The five clips are blank. Index 4 is the one SoundController calls the extra-life clip.
        sound.AddComponent<SoundController>().Sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
        new GameObject("Pool").AddComponent<Pool>();

        // The canvas is 1080x1920 screen pixels, centred on its middle.
        RectTransform canvas = Rect("Canvas", null, new Vector2(540, 960), new Vector2(1080, 1920));
        canvas.gameObject.AddComponent<Canvas>();
        // The joystick's parent sits at the canvas's bottom-left corner, so Joytick and Thumb positions are canvas points.
        RectTransform control = Rect("JoytickControl", canvas, new Vector2(-540, -960), new Vector2(1080, 1200));
        scene.Joytick = control.gameObject.AddComponent<JoytickControl>();
        scene.Joytick.Joytick = Rect("Joytick", control, new Vector2(250, 250), new Vector2(200, 200));
        scene.Joytick.Thumb = Rect("Thumb", control, new Vector2(250, 250), new Vector2(80, 80));
        scene.Joytick.OnMove.AddListener(() => scene.Player.JoytickMove(scene.Joytick));

        scene.Stick = Rect("ETCJoystick", canvas, new Vector2(-290, -710), new Vector2(200, 200)).gameObject.AddComponent<ETCJoystick>();
        // The axis argument is ignored. The player is handed the stick itself and reads the stick.
        scene.Stick.onMove.AddListener(axis => scene.Player.JoytickMove(scene.Stick));

        scene.FireButton = Button("Fire", canvas, new Vector2(360, -660));
        // Firing is wired to pointer down, so a press fires once when it starts, not on release or
        // click.
        scene.FireButton.OnPointerDownEvent.AddListener(scene.Player.Fire);

        DPadControl dpad = Rect("DPad", canvas, new Vector2(-290, -300), new Vector2(300, 300)).gameObject.AddComponent<DPadControl>();
        // Offsets are in MoveDirection order: Up (0,100), Down (0,-100), Left (-100,0), Right
        // (100,0).
        Vector2[] offsets = { new Vector2(0, 100), new Vector2(0, -100), new Vector2(-100, 0), new Vector2(100, 0) };
        for (int d = 0; d < 4; d++) {
            // Each lambda needs its own copy. Capturing d would leave every button calling
            // DpadDown(4) once the loop ends.
            int direct = d;
            // There is one inactive highlight per direction, added to Directs in the same order as
            // the buttons. Current starts at the Up highlight.
            GameObject light = Rect("Highlight" + (MoveDirection)d, dpad.transform, offsets[d], new Vector2(100, 100)).gameObject;
            light.SetActive(false);
            dpad.Directs.Add(light);
            scene.Dpad[d] = Button("Dpad" + (MoveDirection)d, dpad.transform, offsets[d]);
            scene.Dpad[d].OnPointerDownEvent.AddListener(() => scene.Player.DpadDown(direct));
            scene.Dpad[d].OnPointerUpEvent.AddListener(scene.Player.DpadUp);
        }
        dpad.Current = dpad.Directs[0];

        Text life = Rect("LifeView", canvas, new Vector2(0, 900), new Vector2(100, 60)).gameObject.AddComponent<Text>();
        // The text shows Life as it is when Load runs. Later values reach it through the manager's
        // LifeView.
        life.text = scene.Player.Life.ToString();
        scene.Manager.LifeView = life;
        scene.Popup = Rect("GamePopup", canvas, Vector2.zero, new Vector2(800, 600)).gameObject.AddComponent<GamePopup>();
        // The popup stays hidden until its ShowVideo activates it.
        scene.Popup.gameObject.SetActive(false);
        scene.Manager.GamePopup = scene.Popup;
        return scene;
    }

    /// <summary>
    /// The tag is set, then the parent, then the local position. A null parent makes a root object.
    /// Only a positive width adds a BoxCollider2D, and height is used only then.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag, float width, float height) {
        var go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        if (width > 0) {
            go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
        return go;
    }

    /// <summary>
    /// Templates are left inactive at the root and are only ever cloned by Instantiate or Spawn.
    /// </summary>
    static GameObject Prefab(string name, string tag, float width, float height) {
        GameObject go = Make(name, null, Vector3.zero, tag, width, height);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Effects get no collider, only an Animator and a BuzzAnimation.
    /// </summary>
    static GameObject Effect(string name) {
        GameObject go = Prefab(name, "Untagged", 0, 0);
        go.AddComponent<Animator>();
        go.AddComponent<BuzzAnimation>();
        return go;
    }

    /// <summary>
    /// The parent is set before the position, so localPosition is relative to that parent. A null
    /// parent leaves the rect at the root.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, Vector2 localPosition, Vector2 size) {
        RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
        rect.SetParent(parent);
        rect.localPosition = localPosition;
        rect.sizeDelta = size;
        return rect;
    }

    /// <summary>
    /// Each button is 100x100 with a child "Animation" image. It turns 70% grey and scales while
    /// pressed, with blank normal and press sprites.
    /// </summary>
    static ButtonControl Button(string name, Transform parent, Vector2 localPosition) {
        RectTransform rect = Rect(name, parent, localPosition, new Vector2(100, 100));
        Rect("Animation", rect, Vector2.zero, new Vector2(100, 100)).gameObject.AddComponent<Image>();
        ButtonControl button = rect.gameObject.AddComponent<ButtonControl>();
        button.NormalSprite = new Sprite();
        button.PressSprite = new Sprite();
        button.NormalColor = Color.white;
        button.PressColor = new Color(0.7f, 0.7f, 0.7f);
        button.ScaleWhenPress = true;
        return button;
    }
}
