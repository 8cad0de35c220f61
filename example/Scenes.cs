// The start's part of the engine: the two scenes, built from code with the game's real classes as
// the scene files would, their fields and assets set through Engine.Set.
using System.Collections.Generic;
using System.Linq;
using DamageNumbersPro;
using MoreMountains.Feedbacks;
using MoreMountains.InventoryEngine;
using MoreMountains.TopDownEngine;
using RenraTro.SurvivalEndlessGame;
using RenraTro.SurvivalEndlessGame.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static UnityEngine.Engine;

public static class Scenes
{
    /// <summary>
    /// Pairs each scene name with the method that builds it; Game.Start loads "MainMenu".
    /// </summary>
    public static void Register()
    {
        RegisterScene("MainMenu", BuildMainMenu);
        RegisterScene("Map_1", BuildMap);
    }

    private static void BuildMainMenu()
    {
        // Drops the commands and panels of any earlier scene.
        Game.Clear();
        // The ids 1 to 3 are also the arguments the "class" command takes.
        Class[] classes = { NewClass(1, "Gunner"), NewClass(2, "Medic"), NewClass(3, "Scout") };
        // EndlessGameMode spawns copies of this through GameConfig.MoneyFloatingTextPrefab to show
        // money changes.
        DamageNumber moneyText = Prefab(new GameObject("MoneyText").AddComponent<DamageNumber>());
        GameConfig config = Set(Set(ScriptableObject.CreateInstance<GameConfig>(), "Classes", classes), "MoneyFloatingTextPrefab", moneyText);
        // GameManager is a persistent singleton, so this config stays reachable after Map_1 loads.
        Set(new GameObject("GameManager").AddComponent<GameManager>(), "GameConfig", config);

        InitialProfileSetupMenu setup = Panel("SetupMenu", null, true).AddComponent<InitialProfileSetupMenu>();
        GameObject step1 = Panel("Step1", setup.transform, true);
        Label("Step1Title", step1.transform, "Enter your name");
        TMP_Text nameField = Label("NameField", step1.transform, "");
        // Step 2 starts hidden, so Game.Run refuses its commands until step 1 moves on.
        GameObject step2 = Panel("Step2", setup.transform, false);
        Label("Step2Title", step2.transform, "Choose a class");
        // Keyed by the id as text, so the argument of "class 2" matches key "2".
        Dictionary<string, ClassSelectorUI> selectors = new Dictionary<string, ClassSelectorUI>();
        foreach (Class playerClass in classes)
        {
            // Each selector raises its own event, wired to the setup menu's SetClass.
            UnityEvent<Class> selected = new UnityEvent<Class>();
            selected.AddListener(setup.SetClass);
            // The label reads, for example, "[2] Medic".
            ClassSelectorUI selector = Label($"Class{playerClass.Id}", step2.transform, $"[{playerClass.Id}] {playerClass.DisplayName}").gameObject.AddComponent<ClassSelectorUI>();
            selectors[playerClass.Id.ToString()] = Set(Set(selector, "selected", selected), "classToRepresent", playerClass);
        }
        // The main menu starts hidden, so "play" is refused until setup shows it.
        GameObject mainMenu = Panel("MainMenu", null, false);
        Label("Title", mainMenu.transform, "Endless survival");
        MainMenuController controller = mainMenu.AddComponent<MainMenuController>();
        // The setup menu gets the three panels it switches between.
        Set(Set(Set(setup, "mainMenu", mainMenu), "step1", step1), "step2", step2);

        Game.Button("name", step1, text =>
        {
            // The label is written here as well, so the screen shows the typed name.
            nameField.text = text;
            setup.SetName(text);
        });
        Game.Button("next", step1, _ => setup.ContinueToStep2());
        Game.Button("back", step2, _ => setup.BackToStep1());
        // Every selector gets a call, true only for the matching id: "class 2" turns Medic on and
        // the other two off, and an unknown id turns all off.
        Game.Button("class", step2, id =>
        {
            foreach (KeyValuePair<string, ClassSelectorUI> selector in selectors)
            {
                selector.Value.OnToggleChanged(selector.Key == id);
            }
        });
        Game.Button("confirm", step2, _ => setup.ConfirmSetup());
        Game.Button("play", mainMenu, _ => controller.StartGame());
    }

    private static void BuildMap()
    {
        Game.Clear();
        InventoryItem shells = Item<InventoryItem>("ShotgunShells", ItemClasses.Neutral);
        InventoryWeapon shotgun = Item<InventoryWeapon>("Shotgun", ItemClasses.Weapon);
        GameObject gun = new GameObject("Shotgun");
        // The weapon template starts with its 4-round magazine full.
        shotgun.EquippableWeapon = gun.AddComponent<Weapon>();
        shotgun.EquippableWeapon.MagazineBased = true;
        shotgun.EquippableWeapon.MagazineSize = 4;
        shotgun.EquippableWeapon.CurrentAmmoLoaded = 4;
        WeaponAmmo weaponAmmo = gun.AddComponent<WeaponAmmo>();
        // Matching the shells' id makes reloads draw shells from the main inventory.
        weaponAmmo.AmmoID = shells.ItemID;
        weaponAmmo.MaxAmmo = 12;
        // A child of the gun, so the weapon finds this feedback among its children on each shot.
        MMFeedbackRotationFlippable recoil = Child("Recoil", gun.transform).AddComponent<MMFeedbackRotationFlippable>();
        recoil.AnimateRotationTarget = gun.transform;
        recoil.RemapCurveOne = 15f;
        // The gun serves as a template; equipping makes a copy under the player.
        Prefab(gun);

        GameObject player = new GameObject("Player") { tag = "Player" };
        // "Player1" matches the inventories' default PlayerID, so lookups by player find these
        // inventories.
        player.AddComponent<Character>().PlayerID = "Player1";
        CharacterOrientation2D orientation = player.AddComponent<CharacterOrientation2D>();
        CharacterInventory characterInventory = player.AddComponent<CharacterInventory>();
        // The child objects' names, MainInventory and WeaponInventory, are what inventory lookups
        // match.
        characterInventory.MainInventory = PlayerInventory("MainInventory", player);
        characterInventory.WeaponInventory = PlayerInventory("WeaponInventory", player);
        characterInventory.StartingWeapon = shotgun;
        // With 4 loaded and 6 spare, four shots then a reload move min(4, 6) = 4 rounds in and
        // leave 2 shells.
        characterInventory.MainInventory.AddItem(shells, 6);
        CharacterHandleWeapon handleWeapon = player.AddComponent<CharacterHandleWeapon>();

        RenraTro.SurvivalEndlessGame.UI.ButtonPrompt prompt = new GameObject("ButtonPrompt").AddComponent<RenraTro.SurvivalEndlessGame.UI.ButtonPrompt>();
        prompt.PromptTextPro = Label("Prompt", prompt.transform, "");
        AmmoBox ammoBox = new GameObject("AmmoBox").AddComponent<AmmoBox>();
        // The ammo box sits at x = 3 and is given the shells item below.
        ammoBox.transform.position = new Vector3(3f, 0f, 0f);
        ammoBox.ButtonPromptPrefab = Prefab(prompt);
        Set(ammoBox, "shotgunAmmo", shells);

        // With 10 damage a shot, a Grunt (10 health) dies in one hit and a Brute (20) in two.
        EnemyData[] enemies = { Enemy("Grunt", 10f), Enemy("Brute", 20f) };
        // Both spawners, at x = -8 and x = 8, permit both enemies.
        Set(Spawner("SpawnerWest", -8f), "permittedEnemies", enemies);
        Set(Spawner("SpawnerEast", 8f), "permittedEnemies", enemies);
        WaveGenerationSettings settings = Set(ScriptableObject.CreateInstance<WaveGenerationSettings>(), "InitialSpawnPoints", 4);
        // Grunts cost 2, start at wave 1 with 2, come every wave and cap at 10; Brutes cost 3,
        // start at wave 2 with 1, come every 2nd wave and cap at 3.
        Set(settings, "EnemyList", new[] { Generation(enemies[0], 2, 1, 2, 1, 10), Generation(enemies[1], 3, 2, 1, 2, 3) });
        WaveManager waveManager = Set(new GameObject("WaveManager").AddComponent<WaveManager>(), "waveGenerationSettings", settings);
        // EndlessGameMode needs this before its Start prepares the first wave.
        Set(new GameObject("EndlessGameMode").AddComponent<EndlessGameMode>(), "WaveManager", waveManager);

        GameObject hud = new GameObject("HUD");
        WaveCountdownUI countdown = Label("Countdown", hud.transform, "").gameObject.AddComponent<WaveCountdownUI>();
        // The countdown label starts hidden.
        Set(countdown, "textLabel", countdown.GetComponent<TMP_Text>()).gameObject.SetActive(false);
        Set(hud.AddComponent<RenraTro.SurvivalEndlessGame.GUIManager>(), "waveCountdown", countdown);
        Set(hud.AddComponent<WaveUI>(), "waveLabel", Label("Wave", hud.transform, ""));
        Set(hud.AddComponent<MoneyUI>(), "valueLabel", Label("Money", hud.transform, "0"));
        GameObject bullet = new GameObject("Bullet");
        // The bullet template has its own image, so each bullet shows a sprite that Screen reads.
        AmmoBulletUI bulletUI = Set(bullet.AddComponent<AmmoBulletUI>(), "imageComponent", bullet.AddComponent<Image>());
        AmmoUI ammoUI = hud.AddComponent<AmmoUI>();
        GameObject bullets = new GameObject("Bullets", typeof(RectTransform));
        bullets.transform.SetParent(hud.transform);
        Set(Set(ammoUI, "ammoContainer", bullets.transform), "ammoPrefab", Prefab(bulletUI));
        Set(Set(ammoUI, "leftoverAmmoLabel", Label("AmmoLeft", hud.transform, "")), "weaponRenderer", Child("WeaponIcon", hud.transform).AddComponent<Image>());
        // These sprite names are the ones Screen turns into "#" and "-".
        Set(Set(ammoUI, "activeBulletSprite", new Sprite { name = "full" }), "inactiveBulletSprite", new Sprite { name = "empty" });

        Game.Button("shoot", player, _ =>
        {
            // Damage follows only when a round was fired; the oldest live enemy takes 10, and
            // nothing happens when none is alive.
            if (handleWeapon.CurrentWeapon.Shoot())
            {
                Game.Enemies().FirstOrDefault()?.Damage(10f);
            }
        });
        Game.Button("reload", player, _ => handleWeapon.CurrentWeapon.Reload());
        // Any argument but "left", even none, faces right.
        Game.Button("face", player, side => orientation.IsFacingRight = side != "left");
        // Passes the player as though it walked into the box's zone, which sets the zone's
        // character and shows its prompt.
        Game.Button("box", player, _ => ammoBox.gameObject.SendMessage("OnTriggerEnter2D", player));
        // The zone acts only once "box" has set a character inside it.
        Game.Button("use", player, _ => ammoBox.TriggerButtonAction());
    }

    private static Class NewClass(int id, string displayName)
    {
        return Set(Set(ScriptableObject.CreateInstance<Class>(), "Id", id), "DisplayName", displayName);
    }

    private static T Item<T>(string id, ItemClasses itemClass) where T : InventoryItem
    {
        T item = ScriptableObject.CreateInstance<T>();
        item.ItemID = id;
        item.ItemClass = itemClass;
        // The icon sprite is named after the item id, so the screen's image lines show that id.
        item.Icon = new Sprite { name = id };
        return item;
    }

    private static Inventory PlayerInventory(string inventoryName, GameObject owner)
    {
        Inventory inventory = Child(inventoryName, owner.transform).AddComponent<Inventory>();
        // The owner is the player object; the inventory object is a child named for the lookups.
        inventory.Owner = owner;
        return inventory;
    }

    private static EnemyData Enemy(string enemyName, float health)
    {
        // The "Enemy" tag is what Game.Enemies and the kill test select on.
        GameObject enemy = new GameObject(enemyName) { tag = "Enemy" };
        enemy.AddComponent<Health>().CurrentHealth = health;
        // The enemy object becomes the template that spawners copy.
        return Set(ScriptableObject.CreateInstance<EnemyData>(), "Prefab", Prefab(enemy.AddComponent<Character>()));
    }

    private static EnemySpawner Spawner(string spawnerName, float x)
    {
        EnemySpawner spawner = new GameObject(spawnerName).AddComponent<EnemySpawner>();
        spawner.transform.position = new Vector3(x, 0f, 0f);
        return spawner;
    }

    private static WaveEnemyGenerationData Generation(EnemyData enemy, int cost, int introduceAt, int introductionAmount, int everyNthWave, int maxAmount)
    {
        // Fields are set by name in the order of the parameters.
        WaveEnemyGenerationData data = Set(Set(new WaveEnemyGenerationData(), "Enemy", enemy), "SpawnCost", cost);
        Set(Set(data, "IntroduceAtWave", introduceAt), "IntroductionSpawnAmount", introductionAmount);
        return Set(Set(data, "SpawnEveryNthWave", everyNthWave), "MaxSpawnAmount", maxAmount);
    }

    private static GameObject Child(string childName, Transform parent)
    {
        GameObject child = new GameObject(childName);
        // A null parent leaves the object at the scene root.
        child.transform.SetParent(parent);
        return child;
    }

    private static GameObject Panel(string panelName, Transform parent, bool active)
    {
        GameObject panel = Child(panelName, parent);
        panel.SetActive(active);
        // Registering the panel lets Screen list it while it is active.
        Game.Panels.Add(panel);
        return panel;
    }

    private static TMP_Text Label(string labelName, Transform parent, string text)
    {
        TMP_Text label = Child(labelName, parent).AddComponent<TMP_Text>();
        // Labels are plain text objects; Screen prints every one by its object name.
        label.text = text;
        return label;
    }
}
