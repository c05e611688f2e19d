/*
 * Drives the game's scripts from a console. Launch registers seven scene builders with the
 * SceneManager, with scene 4 as the market and the rest as levels, and loads scene 0. Each typed
 * line goes to Run, which sets Input fields, advances PlayerLoop frames and returns Show's text
 * picture of the active scene. The builders create every object a scene needs and wire the game's
 * components to each other by hand. Fill then gives any public engine-typed fields still left null
 * blank placeholders. The builders refill the shared buttons and tiles collections for each scene,
 * and the press, slide and release commands look them up there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the scenes from the scripts' fields, runs the frame loop on game
/// time, takes typed commands and prints the screen as text.
/// </summary>
public static class Program
{
    const string Help = "commands: key | axis H V | swipe X1 Y1 X2 Y2 | tap X Y | wait S | press NAME | slide N V | release N | quit";

    /// <summary>
    /// Read only while a level is being built and copied into Movement, so a change made by Launch
    /// applies to scenes built after it.
    /// </summary>
    static bool isMobile = true;
    /// <summary>
    /// Maps the word after press to a button and the method a press runs. Each scene build clears
    /// it, so only the active scene's buttons can be reached.
    /// </summary>
    static readonly Dictionary<string, (Selectable button, Action click)> buttons = new Dictionary<string, (Selectable, Action)>();
    /// <summary>
    /// The market tiles in build order. slide N and release N use index N-1, and Show puts N before
    /// the names of a tile's objects.
    /// </summary>
    static readonly List<MarketItem> tiles = new List<MarketItem>();

    public static void Main(string[] args)
    {
        // Without --keys the game is built for touch input. With it, Movement gets isMobile false.
        Console.WriteLine(Launch(!args.Contains("--keys")));
        string line;
        // Ends at end of input, where ReadLine gives null, or at a line that reads quit once
        // trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Registers the 7 scenes and loads scene 0, as the game launches.
    /// </summary>
    public static string Launch(bool phone)
    {
        isMobile = phone;
        // Registering only when the list is empty lets Launch run again without adding seven more
        // builders.
        if (SceneManager.sceneCountInBuildSettings == 0)
        {
            for (int i = 0; i < 7; i++)
            {
                SceneManager.Register(i == 4 ? BuildMarket : BuildLevel);
            }
        }
        // Clears input left from an earlier run so that the first frame sees no touch and a zero
        // axis.
        Input.touches = new Touch[0];
        Input.horizontal = Input.vertical = 0;
        // LoadScene only marks the scene as pending. The frame calls LoadPending first, so after
        // this one frame the scene is built, awake and has run Start and one Update.
        SceneManager.LoadScene(0);
        Frames(1);
        return Show();
    }

    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words that do not parse become NaN rather than being dropped, so numbers[i] still lines
        // up with word i+1.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        int count = numbers.Count(n => !float.IsNaN(n));
        // Matches on the command word, how many arguments are numbers, and how many arguments
        // there are. For example, "swipe 1 2 3 4" gives (swipe, 4, 4), while "tap 5" or "axis 1 x"
        // matches no case and returns Help.
        switch ((words.FirstOrDefault(), count, words.Length - 1))
        {
            case ("key", 0, 0):
                // anyKeyDown is true for exactly one frame, as for a single key press.
                Input.anyKeyDown = true;
                Frames(1);
                Input.anyKeyDown = false;
                break;
            case ("axis", 2, 2):
                // Out-of-range values are clamped, so "axis 3 -0.5" gives 1 and -0.5. These values
                // stay set through later commands until the next axis command.
                Input.horizontal = Math.Clamp(numbers[0], -1, 1);
                Input.vertical = Math.Clamp(numbers[1], -1, 1);
                Frames(1);
                break;
            case ("swipe", 4, 4):
                // A swipe takes three frames: the touch begins at the first point, moves to the
                // second and ends there. The scripts see no positions in between.
                Finger(TouchPhase.Began, numbers[0], numbers[1]);
                Finger(TouchPhase.Moved, numbers[2], numbers[3]);
                Finger(TouchPhase.Ended, numbers[2], numbers[3]);
                break;
            case ("tap", 2, 2):
                Finger(TouchPhase.Began, numbers[0], numbers[1]);
                Finger(TouchPhase.Ended, numbers[0], numbers[1]);
                break;
            case ("wait", 1, 1):
                // Seconds are rounded to whole frames at 60 per second, so wait 0.5 runs 30
                // frames. A wait under about 1/120 s, or a negative one, runs no frame but still
                // prints the screen.
                Frames((int)Math.Round(numbers[0] / PlayerLoop.FrameTime));
                break;
            // The name is a word, not a number, so the case expects no numeric argument and one
            // argument. An unknown name falls to default and prints Help.
            case ("press", 0, 1) when buttons.TryGetValue(words[1], out var button):
                // A hidden or non-interactable button is not clicked, but the command still costs
                // one frame.
                if (button.button.gameObject.activeInHierarchy && button.button.interactable)
                {
                    button.click();
                }
                Frames(1);
                break;
            // Tile gives null outside the market scene or when N is outside 1 to the tile count,
            // which sends the command to Help. The Slider clamps the value to 0..1 and calls
            // onValueChanged only if the value changes.
            case ("slide", 2, 2) when Tile(numbers[0]) != null:
                if (Tile(numbers[0]).slider.interactable)
                {
                    Tile(numbers[0]).slider.value = numbers[1];
                }
                Frames(1);
                break;
            case ("release", 1, 1) when Tile(numbers[0]) != null:
                // Calls the slider script's pointer-up handler directly, as lifting the finger off
                // the slider would.
                Tile(numbers[0]).slider.GetComponent<SliderScript>().OnPointerUp(new PointerEventData());
                Frames(1);
                break;
            default:
                return Help;
        }
        return Show();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame();
        }
    }

    // The finger is on the screen for one frame in this phase.
    static void Finger(TouchPhase phase, float x, float y)
    {
        // The touch exists for exactly one frame, so touchCount is 0 again on the following frame.
        Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
        Frames(1);
        Input.touches = new Touch[0];
    }

    static MarketItem Tile(float number)
    {
        // Commands count tiles from 1, and the cast truncates, so 2.7 selects tile 2 at index 1.
        int index = (int)number - 1;
        return SceneManager.GetActiveScene().buildIndex == 4 && index >= 0 && index < tiles.Count ? tiles[index] : null;
    }

    /// <summary>
    /// The screen as text: the scene, the labels with text, the visible images, the player and
    /// the enemies, and the sounds played since it was last shown.
    /// </summary>
    static string Show()
    {
        var screen = new StringBuilder($"scene {SceneManager.GetActiveScene().buildIndex}\n");
        // Objects appear in creation order. An object is shown only when it and every parent are
        // active.
        foreach (var go in PlayerLoop.sceneObjects.Where(o => o.activeInHierarchy))
        {
            var tile = go.transform.GetComponentInParent<MarketItem>();
            // Objects inside a market tile get the tile's number in front of their name, for
            // example "3 BuyText".
            string name = (tile != null ? $"{tiles.IndexOf(tile) + 1} " : string.Empty) + go.name;
            var label = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            // Empty labels are skipped. Line breaks become " / " so that each entry stays on one
            // line.
            if (label != null && label.text != string.Empty)
            {
                screen.AppendLine($"{name}: {label.text.Replace("\n", " / ")}");
            }
            // An image with no sprite or with zero alpha counts as not visible.
            if (image != null && image.sprite != null && image.color.a > 0)
            {
                screen.AppendLine($"{name}: {image.sprite.name}");
            }
        }
        // The player line appears only in a scene that has an object tagged Player.
        var player = PlayerLoop.sceneObjects.FirstOrDefault(o => o.tag == "Player");
        if (player != null)
        {
            // Counts every object in the scene whose Agentscript is not dead, active or not. The
            // enemy template is excluded because MakeTemplate took it out of the object list.
            int enemies = PlayerLoop.sceneObjects.Count(o => o.GetComponent<Agentscript>() is Agentscript a && !a.isDead);
            // The invariant culture keeps the decimal point as '.' whatever the machine's locale.
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "player x {0:0.0} z {1:0.0}, enemies {2}", player.transform.position.x, player.transform.position.z, enemies));
        }
        // Only the first active AudioSource found is read.
        var audio = UnityEngine.Object.FindObjectOfType<AudioSource>();
        if (audio != null)
        {
            // Repeated clip names are grouped into counts in order of first play, so DeathSound1,
            // DeathSound2, DeathSound1 gives "DeathSound1 x2, DeathSound2 x1".
            var sounds = audio.played.GroupBy(s => s).Select(g => $"{g.Key} x{g.Count()}");
            screen.AppendLine($"sounds: {(sounds.Any() ? string.Join(", ", sounds) : "none")}; volume {audio.volume}");
            // Clearing after printing means each screen lists only the sounds played since the
            // previous screen.
            audio.played.Clear();
        }
        return screen.ToString().TrimEnd();
    }

    // Levels 0-3 and the bonus levels 5 and 6.
    static void BuildLevel()
    {
        // Clearing here keeps press from reaching buttons of the scene that was just torn down.
        buttons.Clear();
        var manager = new GameObject("GameManager");
        var audio = manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        manager.AddComponent<SaveDataController>();
        var slots = manager.AddComponent<ItemSlotController>();
        var sound = manager.AddComponent<SoundController>();
        var achievements = manager.AddComponent<AchievementController>();
        var ads = manager.AddComponent<AdManager>();
        var spawning = manager.AddComponent<Spawning>();
        // GameManager and SoundController share one AudioSource, so Show's sound line covers both
        // of them.
        game.ac = sound.ac = audio;
        sound.DeathSounds = Clips("DeathSound");
        sound.DeathScreenSounds = Clips("DeathScreenSound");

        var death = game.DeathScreen = new GameObject("DeathScreen");
        game.YourTimeText = Label("YourTimeText", death);
        game.finaltimetext = Label("finaltimetext", death);
        game.HighScoreText = Label("HighScoreText", death);
        game.DScoinText = Label("DScoinText", death);
        game.DSkeyText = Label("DSkeyText", death);
        game.TotalCoinText = Label("TotalCoinText", death);
        game.TotalKeyText = Label("TotalKeyText", death);
        ads.WatchAdButton = AddButton("ad", "WatchAdButton", death, "AdText", ads.ShowAd);
        // AdText is the label child that AddButton created under the ad button.
        game.AdText = ads.WatchAdButton.GetComponentInChildren<Text>();
        AddButton("again", "AgainButton", death, null, game.Reload);
        AddButton("market", "MarketButton", death, null, game.OpenMarket);
        AddButton("reset", "ResetButton", death, null, game.ResetGame);
        // GameManager receives the Image added to the mute button, not the Button itself.
        game.MuteButton = AddButton("mute", "MuteButton", null, null, game.MuteSound).gameObject.AddComponent<Image>();
        slots.Slot1 = AddButton("slot1", "Slot1", null, "Slot1Timer", slots.onSlot1Click);
        slots.Slot2 = AddButton("slot2", "Slot2", null, "Slot2Timer", slots.onSlot2Click);
        slots.Slot3 = AddButton("slot3", "Slot3", null, "Slot3Timer", slots.onSlot3Click);
        var panel = achievements.AchievementPanel = new GameObject("AchievementPanel");
        achievements.AchievementText = Label("AchievementText", panel);
        achievements.AchievementInfo = Label("AchievementInfo", panel);
        slots.GhostImage = new GameObject("GhostImage").AddComponent<Image>();
        slots.GhostImage.gameObject.AddComponent<Animator>();
        // Twenty inactive Coin pickups at the origin, given to the slot controller as an array.
        slots.GoldRushCoins = Enumerable.Range(0, 20).Select(i => Pickup("Coin", Vector3.zero, false)).ToArray();

        // Physics compares this layer and the enemy's layer 14 against the ignored layer pairs.
        var player = new GameObject("Player") { tag = "Player", layer = 10 };
        var movement = player.AddComponent<Movement>();
        movement.movementspeed = 5;
        movement._GM = game;
        movement._ISC = slots;
        movement.isMobile = isMobile;
        movement.anim = player.AddComponent<Animator>();
        // Movement and the enemy template share this instance. Instantiate keeps the reference as
        // it is, because the instance is not part of the copied object tree.
        movement.player = ScriptableObject.CreateInstance<TransformVariable>();
        slots.Player = player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody>().drag = 2;
        player.AddComponent<Collider>();
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 10, 0);
        camera.AddComponent<CameraScript>().target = player.transform;

        var enemy = new GameObject("Enemy") { tag = "Enemy", layer = 14 };
        var agent = enemy.AddComponent<Agentscript>();
        agent.player = movement.player;
        enemy.AddComponent<NavMeshAgent>().speed = 3;
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<Collider>();
        var sprite = new GameObject("MoleSprite");
        sprite.transform.parent = enemy.transform;
        // Setting the isDead trigger on this Animator schedules KillMyself on the sprite's
        // behaviours one second of game time later.
        sprite.AddComponent<Animator>().AddEvent("isDead", 1, "KillMyself");
        agent.MoleSprite = sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Rotator>();
        sprite.AddComponent<Suicide>().@object = enemy;
        agent.stun = new GameObject("Stun");
        agent.stun.transform.parent = enemy.transform;
        agent.stun.AddComponent<Animator>();
        // Taken out of the scene, the template does not update, collide or appear in Show.
        // Instantiate adds each copy back to the scene and points the copy's internal references
        // at its own parts.
        PlayerLoop.MakeTemplate(enemy);
        spawning.EnemyToSpawn = enemy;

        // Four spawn points 12 units from the origin along +x, -x, +z and -z.
        spawning.spawnpoints = new[] { (12, 0), (-12, 0), (0, 12), (0, -12) }
            .Select(p => new GameObject("SpawnPoint") { transform = { position = new Vector3(p.Item1, 0, p.Item2) } }.transform).ToArray();
        spawning.Key = Pickup("Key", Vector3.zero, true);
        // Five active coins at x = 2, 4, 6, 8 and 10 on the z = 0 line.
        for (int x = 2; x <= 10; x += 2)
        {
            Pickup("Coin", new Vector3(x, 0, 0), true);
        }
        var roof = Pickup("Roof", new Vector3(-10, 0, 0), true);
        // A radius of 3 makes the roof's contact circle 6 units across, instead of the default
        // radius of 0.5.
        roof.GetComponent<Collider>().radius = 3;

        // Fill runs last, so it only reaches fields still null after the wiring above. Its
        // placeholders have no parent.
        foreach (Component part in new Component[] { game, slots, sound, achievements, ads, spawning })
        {
            Fill(part, null);
        }
    }

    static void BuildMarket()
    {
        buttons.Clear();
        tiles.Clear();
        var market = new GameObject("MarketPlace");
        market.AddComponent<SaveDataController>();
        var place = market.AddComponent<MarketPlace>();
        // MarketPlace is filled before the rest of the scene exists, so none of its fields point
        // at the objects created below.
        Fill(place, null);
        var play = Label("PLAY", null).gameObject.AddComponent<TextAnimator>();
        play.styleAnim = TextAnimator.TextStyleAnim.UnderScore;
        play.TextToShow = "PLAY";
        var version = Label("Version", null).gameObject.AddComponent<VersionUpdater>();
        version.Version = ScriptableObject.CreateInstance<StringVariable>();
        version.Version.Value = "1.0";
        AddButton("play", "PlayButton", null, null, place.StartGame);
        AddButton("coins", "CoinButton", null, null, place.AddCoin);
        AddButton("keys", "KeyButton", null, null, place.AddKey);

        // The RectTransform is listed in the constructor because that is the only way a GameObject
        // gets one instead of a plain Transform.
        var content = new GameObject("Content", typeof(RectTransform));
        content.AddComponent<ContentSizer>();
        string[] upgrades = { "Flashbang", "Night Vision", "Speed", "Ghost", "Rampage" };
        for (int i = 0; i < 10; i++)
        {
            var item = ScriptableObject.CreateInstance<Item>();
            // (ItemType)(i / 2) pairs with upgrades[i / 2], so the first five enum values line up
            // with these names by position. Even i gives the duration variant, so i = 3 is Night
            // Vision without duration.
            item.itemType = (Item.ItemType)(i / 2);
            item.ItemName = upgrades[i / 2];
            item.isDuration = i % 2 == 0;
            item.PriceList = new[] { 10, 25, 50, 100, 200 };
            item.ItemLevel = 1;
            // Each upgrade starts at level 1 with the first price, 10.
            item.ItemPrice = item.PriceList[0];
            AddTile(content, item);
        }
        // Two chests priced in keys, at 1 and 3 keys.
        foreach (var (type, name, price) in new[] { (Item.ItemType.Chest, "Mystery Chest", 1), (Item.ItemType.Level, "Level Chest", 3) })
        {
            var chest = ScriptableObject.CreateInstance<Item>();
            chest.itemType = type;
            chest.ItemName = name;
            chest.isChest = chest.priceIsKeys = true;
            chest.ItemPrice = price;
            AddTile(content, chest);
        }
    }

    static void AddTile(GameObject content, Item item)
    {
        var tile = new GameObject(item.ItemName);
        tile.transform.parent = content.transform;
        var shop = tile.AddComponent<MarketItem>();
        shop.itemInfo = item;
        // The sprites carry the item's name, so Show prints the item name, or the name followed by
        // "(disabled)".
        item.ItemImage = new Sprite { name = item.ItemName };
        item.DisabledItemImage = new Sprite { name = item.ItemName + " (disabled)" };
        shop.BuyText = Label("BuyText", tile);
        shop.BuyText.gameObject.AddComponent<Animator>();
        var slider = new GameObject("Slider");
        slider.transform.parent = tile.transform;
        shop.slider = slider.AddComponent<Slider>();
        // Every change of the slider's value recolours the tile through ColorChange. Setting the
        // value it already holds calls nothing.
        shop.slider.onValueChanged = value => shop.ColorChange();
        var drag = slider.AddComponent<SliderScript>();
        drag.text = Label("textAnim", slider);
        // One label serves as both SliderScript's text and the tile's textAnim.
        shop.textAnim = drag.text.gameObject.AddComponent<TextAnimator>();
        shop.textAnim.styleAnim = TextAnimator.TextStyleAnim.Arrows;
        shop.textAnim.TextToShow = "SWIPE TO BUY";
        // Giving the tile and the slider as parents puts the placeholders under the tile, so Show
        // prefixes their names with the tile number.
        Fill(shop, tile);
        Fill(drag, slider);
        // Added last, so tile N in commands is the N-th item built: 1 to 10 are upgrades, and 11
        // and 12 are the chests.
        tiles.Add(shop);
    }

    /// <summary>
    /// Gives every public engine-typed field left unset a blank placeholder of its type, named
    /// after the field.
    /// </summary>
    static void Fill(Component owner, GameObject parent)
    {
        foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = field.FieldType;
            // Skips fields already set and any type outside the UnityEngine namespaces. A null
            // string or a field of a game script type stays null, while a Text field gets a new
            // object carrying a Text.
            if (field.GetValue(owner) != null || type.Namespace?.StartsWith("UnityEngine") != true)
            {
                continue;
            }
            UnityEngine.Object part;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(field.Name);
                go.transform.parent = parent?.transform;
                // A Transform field gets the new object's own transform, not a second Transform
                // component.
                part = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : go.AddComponent(type);
            }
            else
            {
                // Engine types that are not components, such as Sprite or AudioClip, are created
                // directly and named after the field.
                part = (UnityEngine.Object)Activator.CreateInstance(type);
                part.name = field.Name;
            }
            field.SetValue(owner, part);
        }
    }

    static Text Label(string name, GameObject parent)
    {
        var label = new GameObject(name);
        label.transform.parent = parent?.transform;
        return label.AddComponent<Text>();
    }

    // A button that `press NAME` clicks, with a label child where the scripts read one.
    static Button AddButton(string command, string name, GameObject parent, string label, Action click)
    {
        var button = new GameObject(name);
        button.transform.parent = parent?.transform;
        if (label != null)
        {
            Label(label, button);
        }
        // A command word that is used twice keeps only the button added last.
        buttons[command] = (button.AddComponent<Button>(), click);
        return button.GetComponent<Button>();
    }

    static AudioClip[] Clips(string name)
    {
        // Three clips named after the word, numbered 1 to 3, for example DeathSound1 to
        // DeathSound3.
        return Enumerable.Range(1, 3).Select(i => new AudioClip { name = name + i }).ToArray();
    }

    // A trigger with the tag that the scripts look for.
    static GameObject Pickup(string tag, Vector3 position, bool active)
    {
        // The name and the tag are both the tag word. The trigger collider makes a touch send
        // OnTriggerEnter rather than OnCollisionEnter.
        var pickup = new GameObject(tag) { tag = tag };
        pickup.transform.position = position;
        pickup.AddComponent<Collider>().isTrigger = true;
        pickup.SetActive(active);
        return pickup;
    }
}
