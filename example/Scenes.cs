/*
 * Builds the three scenes in code the way Unity would load them: each builder records its index in
 * current, makes a camera, and wires the game's scripts with inspector values and FMOD event
 * paths. Game assembles the character with its spell prefabs, trajectory dots, cooldown buttons,
 * the spawner and its eleven waves, the tower, ground, death zone, money text and shop. Templates
 * are ordinary objects passed to Engine.Prefab, which takes them out of the scene. Set and Sound
 * reach private fields by reflection, so a renamed field fails at run time.
 */
using System;
using System.Reflection;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would load from the game's scene files, by build index: 0 title, 1 game,
/// 2 game over. They are built from the game's classes, with the inspector values chosen here. The camera
/// shows x from -8.9 to 8.9 and y from -2 to 8; the ground's top is at y 0.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set first by each builder, and read by Host.Show to name the scene.
    /// </summary>
    public static int current;

    /// <summary>
    /// Ordered by build index, so builder n makes scene n; each read gives a new array.
    /// </summary>
    public static Action[] All => new Action[] { Title, Game, GameOver };

    static void Title()
    {
        current = 0;
        MainCamera();
        new GameObject("Music");
        MakeButton("startButton", null, Menu().startGame);
    }

    static void GameOver()
    {
        current = 2;
        MainCamera();
        new GameObject("Music");
        menuScript menu = Menu();
        MakeButton("titleButton", null, menu.toTitleScreen);
        MakeButton("playAgainButton", null, menu.startGame);
    }

    static void Game()
    {
        current = 1;
        MainCamera();
        magicUpgrades upgrades = new GameObject("magicUpgrades").AddComponent<magicUpgrades>();
        (upgrades.upgrade1, upgrades.upgrade2, upgrades.upgrade3, upgrades.upgrade4, upgrades.upgrade5) = (50, 100, 200, 350, 500);
        upgrades.currentMoney = 150;

        characterController character = Make("character", -5.5f, 1.5f).AddComponent<characterController>();
        // Through the camera at (0, 3) with orthographic size 5, one world unit is 108 pixels, so
        // the wand at (-5, 2) lies at pixel (960 - 540, 540 - 108) = (420, 432).
        character.magicWand = Make("magic wand", -5, 2, character.transform).transform;
        (character.cooldownAirMagic, character.cooldownFireMagic, character.cooldownIceMagic, character.cooldownEarthMagic) = (0.5f, 3, 3, 4);
        (character.fireTapLength, character.swipeLength) = (0.3f, 1);
        character.airMagic = AirMagic();
        (character.fireMagic1, character.fireMagic2, character.fireMagic3) = (FireMagic("fire1", 4), FireMagic("fire2", 5.5f), FireMagic("fire3", 7));
        character.iceMagic = IceMagic();
        character.earthMagic = EarthMagic();

        // Ten dots 0.15 s apart preview the earth shot from 0.15 s to 1.5 s of flight.
        Trajectory trajectory = new GameObject("Trajectory").AddComponent<Trajectory>();
        GameObject dot = new GameObject("dot");
        dot.AddComponent<Renderer>();
        (trajectory.dotPrefab, trajectory.dotsNumber, trajectory.dotSpacing) = (Engine.Prefab(dot), 10, 0.15f);

        // Cooldown returns the overlay script so Sound can fill its private sound field; the fire
        // button gets none.
        Cooldown<CDAirMagic>("airButton").Sound("cantUseSpellSound", "cantUse");
        Cooldown<CDFireMagic>("fireButton");
        Cooldown<CDIceMagic>("iceButton").Sound("iceShatterSound", "iceShatter");
        Cooldown<CDEarthMagic>("earthButton").Sound("cantUseSpellSound", "cantUse");

        Spawner();
        // A 2 by 4 trigger box centred at y 2 spans the tower from the ground's top at 0 up to 4.
        GameObject towerObject = Box(Make("tower", -7, 2), 2, 4, true);
        towerObject.AddComponent<Animator>();
        towerController tower = towerObject.AddComponent<towerController>();
        tower.maxHealth = 100;
        tower.healthSlider = Make("towerHealth", -7, 4.5f, towerObject.transform).AddComponent<Slider>();
        tower.Sound("damageSound", "towerHit");
        // Solid, 40 wide, its top at y 0; bodies with solid colliders bounce off it, and it sits
        // on the ground layer.
        Box(Make("ground", 0, -0.5f), 40, 1, false).layer = LayerMask.NameToLayer("ground");
        // A trigger from x 9.8 to 13.8, past the visible right edge at 8.9 and to the right of the
        // spawn point at x 9.
        Box(Make("deathZone", 11.8f, 5), 4, 9.8f, true).AddComponent<deathZoneController>();

        GameObject money = new GameObject("money");
        money.AddComponent<TextMeshProUGUI>();
        money.AddComponent<moneyUIController>();
        Shop(character);
    }

    static void Shop(characterController character)
    {
        UI ui = new GameObject("UI").AddComponent<UI>();
        ui.Sound("ButtonClickSound", "click");
        // Listeners run in the order given: the UI opens the shop, then the character is told.
        MakeButton("shopClosed", null, ui.openShop, character.openShop);
        GameObject shopOpened = new GameObject("shopOpened");
        // The close button and the canvas are children of shopOpened, so hiding shopOpened hides
        // both from every find.
        MakeButton("shopClose", shopOpened.transform, ui.closeShop, character.closeShop);
        GameObject canvas = Make("newShopCanvas", 0, 0, shopOpened.transform);
        shopController shop = canvas.AddComponent<shopController>();
        shop.Sound("BuyUpgradeSound", "buy");
        // Four tiles tagged shopButton, all starting selectable, each titled from its element,
        // such as Air Apprentice.
        foreach (string element in new[] { "air", "fire", "earth", "ice" })
        {
            GameObject tile = MakeButton(element, canvas.transform).gameObject;
            tile.tag = "shopButton";
            shopButtonController tileController = tile.AddComponent<shopButtonController>();
            tileController.buttonStatus = shopButtonController.status.selectable;
            (tileController.lockedButton, tileController.selectableButton, tileController.obtainedButton, tileController.clickedButton) =
                (Art("locked"), Art("selectable"), Art("obtained"), Art("clicked"));
            tileController.text = Make(element + "Title", 0, 0, tile.transform);
            tileController.text.AddComponent<TextMeshProUGUI>().text = char.ToUpper(element[0]) + element.Substring(1) + " Apprentice";
        }
        // The buy button starts non-interactable with the locked sprite; its listener is
        // buyUpgrade.
        Button buy = MakeButton("buyButton", canvas.transform, shop.buyUpgrade);
        buyButtonController buyController = buy.gameObject.AddComponent<buyButtonController>();
        (buyController.lockedButton, buyController.spriteButton) = (Art("locked"), Art("buy"));
        (buy.interactable, buy.image.sprite) = (false, buyController.lockedButton);
        Make("descriptionText", 0, 0, canvas.transform).AddComponent<TextMeshProUGUI>();
        Make("cost", 0, 0, canvas.transform).AddComponent<TextMeshProUGUI>();
    }

    static void Spawner()
    {
        // The spawner sits below ground at y -1.5; its spawn point is a separate object at (9,
        // 1.5), just right of the view.
        enemySpawn spawner = Make("enemySpawner", 8.5f, -1.5f).AddComponent<enemySpawn>();
        spawner.enemySpawnPoint = Make("spawnPoint", 9, 1.5f).transform;
        spawner.waveCooldown = 5;
        spawner.Sound("newWaveSound", "newWave");
        spawner.Sound("gameMusicEvent", "music/game");
        spawner.Sound("bossMusicEvent", "music/boss");
        GameObject banner = new GameObject("waveBanner");
        // The wave banner's fade script drives a legacy Text, and destroyMe gives it 2 seconds;
        // the whole banner becomes the spawner's prefab.
        banner.AddComponent<fade>().text = banner.AddComponent<Text>();
        banner.AddComponent<destroyMe>().aliveTime = 2;
        spawner.text = Engine.Prefab(banner);

        // Arguments are health, speed, damage, gold, width and height; each immune kind matches
        // its plain kind but gives 2, 3 or 5 more gold.
        Transform small = Enemy("small", 50, 90, 5, 10, 0.8f, 0.8f), normal = Enemy("normal", 100, 60, 10, 15, 1.2f, 1.6f),
            big = Enemy("big", 250, 40, 25, 30, 1.6f, 3.2f), immuneSmall = Enemy("immuneSmall", 50, 90, 5, 12, 0.8f, 0.8f),
            immuneNormal = Enemy("immuneNormal", 100, 60, 10, 18, 1.2f, 1.6f), immuneBig = Enemy("immuneBig", 250, 40, 25, 35, 1.6f, 3.2f);
        // The boss has 1000 health and 200 gold and brings small enemies as minions at a rate of
        // 5.
        GameObject bossSpawner = new GameObject("bossSpawner");
        bossSpawnerController boss = bossSpawner.AddComponent<bossSpawnerController>();
        (boss.bossEnemy, boss.minion, boss.minionSpawnRate) = (Enemy("boss", 1000, 30, 50, 200, 2.5f, 3, true).gameObject, small.gameObject, 5);
        // The boss spawner itself becomes a prefab, and each wave points at its transform.
        Engine.Prefab(bossSpawner);

        spawner.waves = new enemySpawn.Wave[11];
        // For wave i+1, normal stays at 0.5 while small falls and big rises by 0.04 a wave, so the
        // three sum to 1; at i = 10 that is 0.5, 0.1 and 0.4. Counts run 4, 6, up to 24, and
        // integer division allows 1 enemy at once in waves 1 to 4, 2 in 5 to 8 and 3 in 9 to 11.
        // Waves 5 and 10 are boss waves; wave 7 is fire-immune.
        for (int i = 0; i < spawner.waves.Length; i++)
            spawner.waves[i] = new enemySpawn.Wave
            {
                name = "Wave " + (i + 1), bossWave = i == 4 || i == 9,
                enemyNormal = normal, enemySmall = small, enemyBig = big, enemyBoss = bossSpawner.transform,
                immunSmall = immuneSmall, immunNormal = immuneNormal, immunBig = immuneBig,
                immunityChance = i * 0.05f, immunityThisWave = i == 6 ? magicType.fireMagic : magicType.none,
                normalChance = 0.5f, smallChance = 0.5f - i * 0.04f, bigChance = i * 0.04f,
                count = 4 + 2 * i, maxEnemiesAtOnce = 1 + i / 4, minWait = 2, maxWait = 4,
            };
    }

    /// <summary>Child 0 holds the health slider, the status icon (child 1) and the body (child 2).</summary>
    static Transform Enemy(string name, int health, float speed, int dmg, int gold, float width, float height, bool boss = false)
    {
        GameObject g = Body(Box(new GameObject(name), width, height, false), 0);
        (g.tag, g.layer) = ("Enemy", LayerMask.NameToLayer("enemy"));
        g.AddComponent<Animator>();
        enemyController enemy = g.AddComponent<enemyController>();
        (enemy.maxHealth, enemy.speed, enemy.dmg, enemy.killGold, enemy.immunity, enemy.isBossEnemy) = (health, speed, dmg, gold, magicType.none, boss);
        statusEffekt status = g.AddComponent<statusEffekt>();
        (status.burnDmg, status.burnTick, status.statusRefresh) = (20, 1, 5);
        (status.imgAir, status.imgFire, status.imgIce, status.imgEarth, status.imgFreeze, status.imgBurn, status.reset) =
            (Art("air"), Art("fire"), Art("ice"), Art("earth"), Art("freeze"), Art("burn"), Art("none"));
        // Creating canvas, then health, status and body, fixes the child indexes that Host.Show
        // reads.
        GameObject canvas = Make("canvas", 0, 0, g.transform);
        enemy.healthSlider = Make("health", 0, 0, canvas.transform).AddComponent<Slider>();
        Make("status", 0, 0, canvas.transform).AddComponent<Image>();
        Make("body", 0, 0, canvas.transform).AddComponent<Renderer>();
        return Engine.Prefab(g).transform;
    }

    static GameObject AirMagic()
    {
        GameObject air = Body(Circle(new GameObject("air"), 0.3f), 0);
        airMagicController magic = air.AddComponent<airMagicController>();
        (magic.magicSpeed, magic.speedUpgrade, magic.knockBack, magic.airDmg) = (10, 15, 1, 10);
        magic.Sound("hitAirMagicSound", "airHit");
        air.AddComponent<destroyMe>().aliveTime = 3;
        return Engine.Prefab(air);
    }

    /// <summary>The beam reaches from the wand along its aim.</summary>
    static GameObject FireMagic(string name, float length)
    {
        // Offset length/2 + 1 puts the box from 1 to length + 1 along the object's x before
        // turning; for length 4 that is x 1 to 5.
        GameObject fire = Box(new GameObject(name), length, 0.8f, true, length / 2 + 1);
        fireMagicController magic = fire.AddComponent<fireMagicController>();
        (magic.fireDmg, magic.tickrate) = (5, 0.25f);
        magic.Sound("hitByFireSound", "fireHit");
        return Engine.Prefab(fire);
    }

    static GameObject IceMagic()
    {
        // The field is a 4 by 1.5 trigger kept for 5 seconds, stored on the ice script as a
        // prefab.
        GameObject field = Box(new GameObject("iceField"), 4, 1.5f, true);
        field.AddComponent<iceFieldController>();
        field.AddComponent<destroyMe>().aliveTime = 5;
        // A large trigger circle of radius 1.5 with no gravity.
        GameObject ice = Body(Circle(new GameObject("ice"), 1.5f), 0);
        ice.AddComponent<Animator>();
        iceMagicController magic = ice.AddComponent<iceMagicController>();
        (magic.magicSpeed, magic.iceDmg, magic.iceField) = (4, 5, Engine.Prefab(field));
        magic.Sound("iceShatterSound", "iceShatter");
        return Engine.Prefab(ice);
    }

    static GameObject EarthMagic()
    {
        // Gravity scale 1 makes this the only spell that falls; the ground has no material, so its
        // 0.6 bounciness wins: landing at 5 units a second downward, it leaves at 3 upward.
        GameObject earth = Body(Circle(new GameObject("earth"), 0.5f), 1);
        // A solid circle inside the trigger bounces off the ground; the trigger tells each landing.
        CircleCollider2D solid = earth.AddComponent<CircleCollider2D>();
        (solid.radius, solid.sharedMaterial) = (0.45f, new PhysicsMaterial2D { bounciness = 0.6f });
        earthMagicController magic = earth.AddComponent<earthMagicController>();
        (magic.earthDmg, magic.shatterParticle, magic.impactParticle) = (20, Particle("shatter"), Particle("impact"));
        // pushForce is private, so it is set by reflection like an inspector value.
        magic.Set("pushForce", 2.5f);
        magic.Sound("earthWooshSound", "earthWoosh");
        return Engine.Prefab(earth);
    }

    static GameObject Particle(string name)
    {
        GameObject particle = new GameObject(name);
        particle.AddComponent<destroyMe>().aliveTime = 0.5f;
        return Engine.Prefab(particle);
    }

    /// <summary>A cooldown button: its Image is the fill, its child 0 the countdown text.</summary>
    static T Cooldown<T>(string name) where T : MonoBehaviour, new()
    {
        // The Image sits on the button itself and the text is its first child, named after the
        // button plus Text; both fields are private and set by name.
        GameObject button = new GameObject(name);
        T overlay = button.AddComponent<T>();
        overlay.Set("imageCooldown", button.AddComponent<Image>());
        overlay.Set("textCooldown", Make(name + "Text", 0, 0, button.transform).AddComponent<TextMeshProUGUI>());
        return overlay;
    }

    static menuScript Menu()
    {
        menuScript menu = new GameObject("menu").AddComponent<menuScript>();
        menu.Sound("hitStartSound", "start");
        menu.Sound("backButtonSound", "back");
        return menu;
    }

    static void MainCamera()
    {
        // At (0, 3) with size 5, the view spans y -2 to 8 and x about ±8.9 on the 1920 by 1080
        // screen; the tag lets Camera.main find it.
        GameObject camera = Make("Main Camera", 0, 3);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static Button MakeButton(string name, Transform parent, params UnityAction[] onClick)
    {
        // The Image goes on before the Button so that button.image, which looks it up, finds it.
        GameObject g = Make(name, 0, 0, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// The position is set before parenting, and parenting keeps world positions, so x and y are
    /// world coordinates even for children.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.SetParent(parent);
        return g;
    }

    static GameObject Body(GameObject g, float gravityScale)
    {
        g.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        return g;
    }

    static GameObject Box(GameObject g, float width, float height, bool trigger, float offsetX = 0)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        (box.size, box.offset, box.isTrigger) = (new Vector2(width, height), new Vector2(offsetX, 0), trigger);
        return g;
    }

    /// <summary>
    /// Circles are always triggers; a solid circle has to be added separately, as EarthMagic does.
    /// </summary>
    static GameObject Circle(GameObject g, float radius)
    {
        CircleCollider2D circle = g.AddComponent<CircleCollider2D>();
        (circle.radius, circle.isTrigger) = (radius, true);
        return g;
    }

    /// <summary>
    /// A blank sprite whose name is all that Host.Show can print.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>Sets a script's private serialized field, as the inspector would.</summary>
    static void Set(this MonoBehaviour script, string field, object value)
        => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// Event paths get the event:/ prefix, so music/game becomes event:/music/game; a field name
    /// the script lacks makes Set fail.
    /// </summary>
    static void Sound(this MonoBehaviour script, string field, string path) => script.Set(field, new EventReference { Path = "event:/" + path });
}
