// The playing scenes: "Nexus" (the hub, with the tutorial), "Knight_Stage_Final" and
// "Team_branomex", each with the match set-up (camera, spawns, lives, HUD, pause menu).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These names are the keys RegisterLevels registers and the targets that portals, exits and
    /// pause buttons load.
    /// </summary>
    public const string Nexus = "Nexus";
    public const string KnightStage = "Knight_Stage_Final";
    public const string WhomperStage = "Team_branomex";
    /// <summary>A boss's body above its root, which stands at the players' height (y 1).</summary>
    const float BossBodyHeight = 4;

    /// <summary>
    /// Defines the names of the three layers, then makes fighters ignore their own hitboxes and
    /// projectiles before any scene is registered.
    /// </summary>
    static void RegisterLevels()
    {
        LayerMask.DefineLayer(PlayerLayer, "Player");
        LayerMask.DefineLayer(BossLayer, "Boss");
        LayerMask.DefineLayer(PlayerAttackLayer, "Player Attack");
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerAttackLayer);
        EngineHost.RegisterScene(Nexus, BuildNexus);
        EngineHost.RegisterScene(KnightStage, BuildKnightStage);
        EngineHost.RegisterScene(WhomperStage, BuildWhomperStage);
    }

    /// <summary>
    /// A solid, non-trigger box with a tag, used for floors, doors and gates.
    /// </summary>
    static GameObject Solid(string name, string tag, float x, float y, float width, float height)
    {
        GameObject go = Tagged(name, tag, null, x, y);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// A trigger box with a sprite for things the players walk into. It takes an optional parent.
    /// </summary>
    static GameObject Zone(string name, float x, float y, float width, float height, Transform parent = null)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        Trigger<BoxCollider2D>(go).size = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Gives an interactable its own AudioSource as sfx and one clip named after the object.
    /// </summary>
    static Sound_InteractablesSoundScript InteractableSound(GameObject go)
    {
        Sound_InteractablesSoundScript sound = go.AddComponent<Sound_InteractablesSoundScript>();
        sound.sfx = go.AddComponent<AudioSource>();
        Set(sound, "audioArray", Clips(go.name + " Sound", 1));
        return sound;
    }

    static Image Bar(string name, Transform parent)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        // Bars start empty.
        image.fillAmount = 0;
        return image;
    }

    /// <summary>What every playing scene holds: floor, camera, spawns, lives, HUD and pause menu.</summary>
    static CameraFollow Match(float left, float right, string exitScene)
    {
        // The floor is centred between the bounds and 20 wider than them, with its top at y 0. For
        // example, Match(-10, 60) gives a centre of 25 and a width of 90, spanning -20 to 70.
        Solid("Floor", "Platform", (left + right) / 2, -1, right - left + 20, 2);
        GameObject cam = Camera(0, 4, 7.5f);
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.leftBound = Obj("Left Bound", null, left, 0).transform;
        follow.rightBound = Obj("Right Bound", null, right, 0).transform;
        follow.btmBound = Obj("Bottom Bound", null, 0, -1).transform;
        follow.victoryBanner = Hidden(Obj("Victory Banner", null, 0, 8));
        follow.victoryBanner.AddComponent<Image>();
        // The exit portal is a prefab that CameraFollow holds. It loads exitScene after a
        // waitTimer of 2: Nexus for the boss stages, FinalScreen for the Nexus.
        follow.exitPortal = Prefab("Exit Portal");
        follow.exitPortal.AddComponent<SpriteRenderer>();
        Trigger<BoxCollider2D>(follow.exitPortal).size = new Vector2(2, 3);
        ExitPortalController exit = follow.exitPortal.AddComponent<ExitPortalController>();
        exit.waitTimer = 2;
        exit.sceneName = exitScene;
        Tagged("Respawn", "Respawn", null, 0, 3);

        GameObject controller = Tagged("Game Controller", "GameController");
        GameObject hud = Obj("HUD");
        GameObject[] lives = new GameObject[4];
        // Four life icons, created in order and handed on as a list.
        for (int i = 0; i < lives.Length; i++) { lives[i] = Obj("Life " + (i + 1), hud.transform); lives[i].AddComponent<Image>(); }
        GameStartController start = controller.AddComponent<GameStartController>();
        Set(start, "characters", FighterPrefabs());
        // The players spawn 4 and 6 to the right of the left bound, at y 1. With a left bound of
        // -10 that is x -6 and -4, standing on the floor top at y 0.
        Set(start, "spawns", new[] { Obj("Spawn 1", null, left + 4, 1).transform, Obj("Spawn 2", null, left + 6, 1).transform });
        Set(start, "lifeIcons", new System.Collections.Generic.List<GameObject>(lives));
        start.gameOver = Hidden(Obj("Game Over", hud.transform));
        start.gameOver.AddComponent<Image>();

        GameUIManager pause = controller.AddComponent<GameUIManager>();
        pause.pauseMenu = Hidden(Obj("Pause Menu", hud.transform));
        // The pause sub-panels are children of the pause menu, and each confirm panel holds its
        // own yes/no buttons.
        pause.howToPlay = Hidden(Obj("Pause How To Play", pause.pauseMenu.transform));
        pause.quitConfirm = Hidden(Obj("Pause Quit Confirm", pause.pauseMenu.transform));
        pause.nexusConfirm = Hidden(Obj("Pause Nexus Confirm", pause.pauseMenu.transform));
        GameObject loadingImage;
        pause.loadingBar = LoadingScreen(out loadingImage);
        pause.loadingImage = loadingImage;
        Button("Resume", pause.pauseMenu.transform, pause.PauseToggle);
        Button("Pause How To Play Button", pause.pauseMenu.transform, pause.ToggleHowToPlay);
        Button("Back To Nexus", pause.pauseMenu.transform, pause.ToggleNexusConfirm);
        // The lambdas capture `pause`, so "yes" loads the scene through the same GameUIManager
        // that shows the loading bar.
        Button("Nexus Yes", pause.nexusConfirm.transform, () => pause.LoadLevel(Nexus));
        Button("Nexus No", pause.nexusConfirm.transform, pause.ToggleNexusConfirm);
        Button("Quit To Menu", pause.pauseMenu.transform, pause.ToggleQuitConfirm);
        Button("Menu Yes", pause.quitConfirm.transform, () => pause.LoadLevel(MainMenu));
        Button("Menu No", pause.quitConfirm.transform, pause.ToggleQuitConfirm);

        PlayerHealthBarScript health = hud.AddComponent<PlayerHealthBarScript>();
        Set(health, "lerpSpeed", 5f);
        Set(health, "p1Content", Bar("P1 Health", hud.transform));
        Set(health, "p2Content", Bar("P2 Health", hud.transform));
        Set(health, "p1Portrait", Obj("P1 Portrait", hud.transform).AddComponent<Image>());
        Set(health, "p2Portrait", Obj("P2 Portrait", hud.transform).AddComponent<Image>());
        Set(health, "portraits", Sprites("Portrait", 3));
        Set(health, "ultImages", Sprites("Ult Icon", 3));
        PlayerStaminaBarScript stamina = hud.AddComponent<PlayerStaminaBarScript>();
        Set(stamina, "lerpSpeed", 5f);
        stamina.p1Content = Bar("P1 Stamina", hud.transform);
        stamina.p2Content = Bar("P2 Stamina", hud.transform);
        UltUI ult = hud.AddComponent<UltUI>();
        Image p1Ult = Bar("P1 Ult", hud.transform), p2Ult = Bar("P2 Ult", hud.transform);
        // Each ult bar gets a PulseFX that starts disabled.
        foreach (Image bar in new[] { p1Ult, p2Ult })
        {
            PulseFX pulse = bar.gameObject.AddComponent<PulseFX>();
            pulse.multiplier = 1f;
            pulse.rate = 0.01f;
            pulse.enabled = false;
        }
        Set(ult, "p1Ult", p1Ult);
        Set(ult, "p2Ult", p2Ult);
        // The same two ult images go to both UltUI and PlayerHealthBarScript.
        Set(health, "p1UltImage", p1Ult);
        Set(health, "p2UltImage", p2Ult);
        return follow;
    }

    static void HealthOrb(float x)
    {
        // A 1×1 trigger at the players' height, y 1, with a respawn timer of 10.
        GameObject orb = Zone("Health Orb", x, 1, 1, 1);
        InteractableSound(orb);
        Set(orb.AddComponent<HealthOrbScript>(), "healthOrbRespawnTimer", 10f);
    }

    static GameObject Portal(string name, float x, string scene)
    {
        // The frame is placed at (x, 1.5), and the 2×3 portal zone is its child at (0, 0).
        GameObject frame = Sprite(name + " Frame", null, x, 1.5f);
        GameObject portal = Zone(name, 0, 0, 2, 3, frame.transform);
        Set(portal.AddComponent<BossPortalScripts>(), "sceneName", scene);
        return frame;
    }

    static void BuildNexus()
    {
        // The hub's exits lead to FinalScreen.
        Match(-10, 60, FinalScreen);
        GameObject music = Obj("Nexus Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<NexusSoundManager>();

        // Each boss gets a portal leading to its stage and a PortalController holding a preference
        // name. The Knight portal is at x 30 and the Whomper portal at x 38.
        foreach (var boss in new[] { new { name = "Knight Portal", x = 30f, scene = KnightStage, pref = "KnightAlive" },
                                     new { name = "Whomper Portal", x = 38f, scene = WhomperStage, pref = "WhomperAlive" } })
        {
            GameObject frame = Portal(boss.name, boss.x, boss.scene);
            PortalController lockScript = frame.AddComponent<PortalController>();
            lockScript.bossPref = boss.pref;
            // GetChild(0) expects the zone made in Portal to be the frame's first child.
            lockScript.portal = frame.transform.GetChild(0).gameObject;
            lockScript.portalSprite = frame;
        }
        // A second exit, at x 46, starts hidden; only ExitPortalManager holds a reference to it.
        GameObject exitPortal = Zone("Nexus Exit Portal", 46, 1.5f, 2, 3);
        ExitPortalController exit = exitPortal.AddComponent<ExitPortalController>();
        exit.waitTimer = 2;
        exit.sceneName = FinalScreen;
        Hidden(exitPortal);
        Obj("Exit Portal Manager").AddComponent<ExitPortalManager>().exitPortal = exitPortal;

        // Tutorial: prompts for each player's controls, revealed prompts, and a straw dummy.
        TutorialObjController prompts = Obj("Tutorial Prompts").AddComponent<TutorialObjController>();
        Set(prompts, "p1obj", new[] { Sprite("P1 Move Prompt", null, -6, 4), Sprite("P1 Jump Prompt", null, -5, 4) });
        Set(prompts, "p2obj", new[] { Sprite("P2 Move Prompt", null, -6, 3), Sprite("P2 Jump Prompt", null, -5, 3) });
        Set(prompts, "p1keyboard", Sprites("P1 Keyboard Prompt", 2));
        Set(prompts, "p2keyboard", Sprites("P2 Keyboard Prompt", 2));
        Set(prompts, "controller", Sprites("Controller Prompt", 2));
        GameObject[] revealed = new GameObject[8];
        // Eight hidden prompts at y 5, from x 2 to 9, which the tutorial zone at x 4 holds.
        for (int i = 0; i < revealed.Length; i++) revealed[i] = Hidden(Sprite("Attack Prompt " + (i + 1), null, 2 + i, 5));
        GameObject tutorialZone = Zone("Tutorial Zone", 4, 1, 3, 4);
        Set(tutorialZone.AddComponent<TutorialActiveController>(), "objs", revealed);
        GameObject dummy = Tagged("Straw Dummy", "Enemy", null, 10, 1);
        dummy.AddComponent<SpriteRenderer>();
        // The dummy has a 1×2 kinematic trigger at x 10, tagged "Enemy", so attacks can register
        // against it.
        Trigger<BoxCollider2D>(dummy).size = new Vector2(1, 2);
        Kinematic(dummy);
        StrawDummyBehaviour dummyScript = dummy.AddComponent<StrawDummyBehaviour>();
        Set(dummyScript, "strawDummy_Idle", new Sprite("Straw Dummy Idle"));
        Set(dummyScript, "strawDummy_Hit", new Sprite("Straw Dummy Hit"));
        GameObject[] skillPrompts = new GameObject[6];
        // Six hidden skill prompts at y 6, from x 8 to 13, held by the dummy's script.
        for (int i = 0; i < skillPrompts.Length; i++) skillPrompts[i] = Hidden(Sprite("Skill Prompt " + (i + 1), null, 8 + i, 6));
        Set(dummyScript, "objs", skillPrompts);

        // Level pieces: a jump pad, a teleporter, a health orb and a spinning pickup.
        GameObject pad = Zone("Jump Pad", 14, 0.5f, 2, 1);
        InteractableSound(pad);
        pad.AddComponent<JumpPadScript>();
        GameObject teleporter = Zone("Teleporter", 18, 1, 1, 2);
        teleporter.AddComponent<Telporter_Script>();
        // The teleporter's exit is a child offset by (6, 4).
        Obj("Teleporter Exit", teleporter.transform, 6, 4);
        HealthOrb(22);
        RotationBehaviour spin = Sprite("Spinning Gem", null, 26, 3).AddComponent<RotationBehaviour>();
        // The gem stores a rotation speed of 2 and a bobbing speed of 2.
        Set(spin, "rotationSpeed", 2);
        Set(spin, "bobbingSpeed", 2);
    }

    static void BuildKnightStage()
    {
        // The stage exit returns to the Nexus; the floor spans -20 to 60.
        Match(-10, 50, Nexus);
        GameObject knight = Tagged("Knight", "Boss", null, 22, 1);
        Kinematic(knight);
        KnightState state = knight.AddComponent<KnightState>();
        Knight_StateManager manager = knight.AddComponent<Knight_StateManager>();
        Knight_Sound sound = knight.AddComponent<Knight_Sound>();
        sound.sfx = knight.AddComponent<AudioSource>();
        Set(sound, "audios", Clips("Knight Sound", 4));
        // The state and the manager each hold a reference to the other.
        manager.bossState = state;
        state.bossManager = manager;

        // The "Enemy" body stands 5 above the floor (the death cinematic places the players 4 below
        // it and the exit portal 2 below it); its tall box reaches down to the players.
        GameObject body = Tagged("Knight Body", "Enemy", knight.transform, 0, BossBodyHeight);
        body.layer = BossLayer;
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        // The body's centre is 4 above the root at y 1, so it sits at y 5. A height of 2 × 4 + 2 =
        // 10 makes the collider span y 0 to 10, from the floor top upward.
        body.AddComponent<PolygonCollider2D>().size = new Vector2(2, 2 * BossBodyHeight + 2);
        Knight_Health health = body.AddComponent<Knight_Health>();
        health.knightHP = 500;
        health.bossManager = manager;

        // The knight sees far ahead (it faces left at first): a player there is chased; one close
        // by is out of sight, so the knight attacks instead. The zone sits at the knight's origin,
        // where its script compares the target's x, and looks ahead through its collider's offset.
        GameObject sight = Zone("Knight Sight", 0, 0, 10, 6, knight.transform);
        // With the zone at the knight's origin, the 10-wide box offset by -9 spans x -14 to -4
        // relative to the knight (world 8 to 18 at the start). A player less than 4 to its left is
        // outside this box.
        sight.GetComponent<BoxCollider2D>().offset = new Vector2(-9, 0);
        KnightSightController sightScript = sight.AddComponent<KnightSightController>();
        Set(sightScript, "bossState", state);
        Set(sightScript, "bossManager", manager);

        // The spawn boundary is placed at x 8, 14 units left of the knight.
        Set(state, "spawnBoundary", Obj("Spawn Boundary", null, 8, 0).transform);
        Set(state, "enemyGraphic", body);
        Set(state, "chasingCoolDown", 4f);
        Set(state, "chaseDuration", 2f);
        Set(state, "cdSkillOne", 8f);
        Set(state, "cdSkillTwo", 12f);
        Set(state, "cdSkillThree", 16f);
        Set(state, "moveSpeed", 2f);
        // The knight's attacks are built with Hitbox, so they stay off PlayerAttackLayer and can
        // touch the fighters.
        GameObject slash = Hitbox("Power Slash", 4, 3);
        slash.AddComponent<Knight_SkillOneScript>();
        Set(state, "skillOneObject", slash);
        Set(state, "skillOneStart", Obj("Skill One Start", knight.transform, -2, 0).transform);
        // Three stab boxes whose starts are 2 ahead, at heights i - 2 (-1, 0 and 1). They are
        // stored under the field names "skillTwoAttack1" to "skillTwoAttack3" and "skillTwoStart1"
        // to "skillTwoStart3".
        for (int i = 1; i <= 3; i++)
        {
            GameObject stab = Hitbox("Triple Stab " + i, 3, 1);
            stab.AddComponent<Knight_SkillTwoScript>();
            Set(state, "skillTwoAttack" + i, stab);
            Set(state, "skillTwoStart" + i, Obj("Skill Two Start " + i, knight.transform, -2, i - 2).transform);
        }
        GameObject crystal = WithAudio(Hitbox("Crystal Object", 1.5f, 2));
        // The crystal is a hitbox that also carries the "Enemy" tag and its own health.
        crystal.tag = "Enemy";
        crystal.AddComponent<CrystalHealth>();
        Set(crystal.AddComponent<CrystalBehavior>(), "crystalHit_sound", new AudioClip("Crystal Hit"));
        Set(state, "crystal_Prefab", crystal);
        Set(state, "crystal_SpawnPoint", Obj("Crystal Spawn Point", null, 30, 1).transform);
        // Starts as an empty array.
        Set(state, "Turrets", new GameObject[0]);

        // The crystal's turrets: three shooting left from the right wall, three right from the left.
        SpawnTurrets spawner = Obj("Turret Spawner").AddComponent<SpawnTurrets>();
        // The bullet angles are 180 for the turret shooting left and 0 for the turret shooting
        // right. Turret applies the angle to the bullet's hitbox child.
        Set(spawner, "turret_ShootLeft", Turret("Turret Shoot Left", knight, 180f));
        Set(spawner, "turret_ShootRight", Turret("Turret Shoot Right", knight, 0f));
        for (int i = 1; i <= 3; i++)
        {
            // Heights 4i - 3 give rows at y 1, 5 and 9: the left-shooting turrets' points stand at
            // x 40, the right-shooting ones at x -9.
            Set(spawner, "tl_Sp" + i, Obj("Turret Left Point " + i, null, 40, 4 * i - 3));
            Set(spawner, "tr_Sp" + i, Obj("Turret Right Point " + i, null, -9, 4 * i - 3));
        }

        KnightStageSoundManager music = Obj("Knight Music").AddComponent<KnightStageSoundManager>();
        music.bgm = music.gameObject.AddComponent<AudioSource>();
        music.boss = knight;
        Set(music, "audios", Clips("Knight Music", 2));

        // A health orb at x 2 and a one-use orb at x 5.
        HealthOrb(2);
        OneUseOrb(Obj("One Use Orb", null, 5, 1));

        GameObject gateButton = Zone("Gate Button", -2, 0.5f, 2, 1);
        InteractableSound(gateButton);
        Knight_GateButtonScript gate = gateButton.AddComponent<Knight_GateButtonScript>();
        // The gate button at x -2 controls a solid door at x 45.
        Set(gate, "door", Solid("Gate Door", "Platform", 45, 2, 1, 4));
        Set(gate, "switchOn", new Sprite("Switch On"));
        Set(gate, "switchOff", new Sprite("Switch Off"));
    }

    /// <summary>A turret rides its body up and down between two points of its own while active.</summary>
    static GameObject Turret(string name, GameObject knight, float bulletAngle)
    {
        GameObject turret = Prefab(name);
        // The turret starts with its animator, collider and mover disabled.
        turret.AddComponent<Animator>().enabled = false;
        // Gravity scale 0, so the turret's body does not fall.
        turret.AddComponent<Rigidbody2D>().gravityScale = 0;
        turret.AddComponent<BoxCollider2D>().enabled = false;
        InteractableSound(turret);
        GameObject turretBody = Sprite("Turret Body", turret.transform);
        MovingPlatformBehaviour mover = turret.AddComponent<MovingPlatformBehaviour>();
        mover.platform = turretBody;
        // The two points are local to the turret: its origin and 2 above it. The body moves
        // between them at speed 1.
        mover.points = new[] { Obj("Turret Low", turret.transform).transform, Obj("Turret High", turret.transform, 0, 2).transform };
        mover.moveSpeed = 1;
        mover.enabled = false;
        GameObject bullet = Prefab(name + " Bullet");
        GameObject shot = Hitbox("Bullet", 0.3f, 0.3f);
        // Passing false keeps the hitbox's local position at the bullet root's origin. The
        // rotation set next on the child then sets the shot's direction without turning the root.
        shot.transform.SetParent(bullet.transform, false);
        shot.transform.localRotation = Quaternion.Euler(0, 0, bulletAngle);
        shot.AddComponent<TurretBullet>();
        TurretBehavior behavior = turret.AddComponent<TurretBehavior>();
        Set(behavior, "KnightBossPrefab", knight);
        // The turret stores a firing cooldown of 1.5 and references the knight object.
        Set(behavior, "turret_FiringCD", 1.5f);
        Set(behavior, "bullet_Prefab", bullet);
        Set(behavior, "bullet_SpawnPoint", Obj("Bullet Spawn Point", turretBody.transform).transform);
        return turret;
    }

    static void BuildWhomperStage()
    {
        Match(-10, 50, Nexus);
        GameObject whomper = Tagged("Whomper", "Boss", null, 22, 1);
        Kinematic(whomper);
        Set(whomper.AddComponent<WhomperState>(), "spawnBoundary", Obj("Spawn Boundary", null, 8, 0).transform);
        GameObject body = Tagged("Whomper Body", "Enemy", whomper.transform, 0, BossBodyHeight);
        body.layer = BossLayer;
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        // Like the knight's, the body is centred 4 above the root. Its 3×10 box spans from the
        // floor top up to y 10.
        body.AddComponent<BoxCollider2D>().size = new Vector2(3, 2 * BossBodyHeight + 2);
        body.AddComponent<WhomperHealth>().whomperHP = 500;

        LevelSoundManager music = Obj("Level Music").AddComponent<LevelSoundManager>();
        music.bgm = music.gameObject.AddComponent<AudioSource>();
        music.boss = whomper;
        Set(music, "audios", Clips("Whomper Music", 2));

        // Doors and switches: a pressure plate door, and a two-pad switch that opens two gates.
        GameObject plate = Zone("Pressure Plate", 2, 0.5f, 2, 1);
        InteractableSound(plate);
        PressurePlateScript plateScript = plate.AddComponent<PressurePlateScript>();
        // The pressure plate at x 2 controls a door at x 48.
        Set(plateScript, "Door", Solid("Plate Door", "Platform", 48, 2, 1, 4));
        Set(plateScript, "SwitchOn", new Sprite("Plate On"));
        Set(plateScript, "SwitchOff", new Sprite("Plate Off"));

        DoubleButton_Switch gates = DoubleButton("Gate Button", 12);
        Set(gates, "buttonToOpenGates", true);
        Set(gates, "gate1", Solid("Gate 1", "Platform", 46, 2, 1, 4));
        Set(gates, "gate2", Solid("Gate 2", "Platform", 47, 2, 1, 4));
        // The gate switch gets an empty points array, not null; only the item switch fills in
        // spawn points.
        gates.points = new Transform[0];
        DoubleButton_Switch items = DoubleButton("Item Button", 28);
        Set(items, "buttonToInstatiateObject", true);
        // OneUseOrb works on a prefab as well as on a scene object. The item switch spawns this
        // orb, and its points are at x 34 and 36.
        GameObject orbPrefab = OneUseOrb(Prefab("Spawned Orb"));
        Set(items, "item", orbPrefab);
        items.points = new[] { Obj("Item Point 1", null, 34, 1).transform, Obj("Item Point 2", null, 36, 1).transform };

        GameObject lift = Sprite("Moving Platform", null, 40, 2);
        MovingPlatformBehaviour mover = lift.AddComponent<MovingPlatformBehaviour>();
        mover.platform = lift;
        // The lift moves itself through three points: up from (40, 2) to (40, 6), then across to
        // (43, 6).
        mover.points = new[] { Obj("Lift Low", null, 40, 2).transform, Obj("Lift High", null, 40, 6).transform, Obj("Lift Side", null, 43, 6).transform };
        mover.moveSpeed = 2;

        GameObject effector = Zone("Effector Pad", 44, 1.5f, 2, 3);
        // Unity's AreaEffector2D acts only through a collider with usedByEffector set, here the
        // pad's trigger box.
        effector.GetComponent<BoxCollider2D>().usedByEffector = true;
        AreaEffector2D push = effector.AddComponent<AreaEffector2D>();
        push.forceMagnitude = 150;
        // The effector starts disabled with a force magnitude of 150.
        push.enabled = false;
        effector.AddComponent<JumpPadBehaviour>();
    }

    /// <summary>Two pads: the switch itself with its light as child 0, and its second pad as a child.</summary>
    static DoubleButton_Switch DoubleButton(string name, float x)
    {
        // The light is created before anything else is attached, so it is the pads' child 0. Pad 2
        // follows as child 1, 4 to the right.
        GameObject pads = Zone(name, x, 0.5f, 2, 1);
        Sprite(name + " Light", pads.transform);
        InteractableSound(pads);
        Zone(name + " Pad 2", 4, 0, 2, 1, pads.transform).AddComponent<DoubleButton_Switch2>();
        return pads.AddComponent<DoubleButton_Switch>();
    }

    static GameObject OneUseOrb(GameObject orb)
    {
        orb.AddComponent<SpriteRenderer>();
        // The trigger and its sound live on a child with a kinematic body, while the orb root
        // keeps only the sprite.
        GameObject trigger = Obj(orb.name + " Trigger", orb.transform);
        trigger.AddComponent<CircleCollider2D>().isTrigger = true;
        Kinematic(trigger);
        InteractableSound(trigger);
        trigger.AddComponent<OneUseHealthOrb_Script>();
        return orb;
    }
}
