// The three fighters as prefabs named "Ninja", "Swordswoman" and "Shieldman", with the children and
// effect prefabs their scripts use. The four control scripts stay disabled until
// GameStartController enables one.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Levels.cs reuses these three numbers: RegisterLevels names layers 8, 9 and 10 and turns off
    /// collisions between PlayerLayer and PlayerAttackLayer. Fighters sit on 8, boss bodies on 9,
    /// and fighter hitboxes and projectiles on 10.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int BossLayer = 9;
    /// <summary>The fighters' hitboxes and projectiles: the layer matrix keeps them off the players.</summary>
    public const int PlayerAttackLayer = 10;
    /// <summary>The key a fighter's GrabThrowScript listens to.</summary>
    public const KeyCode GrabKey = KeyCode.G;

    /// <summary>
    /// Builds a new GameObject with the given name and hands it to EngineHost.Prefab; callers keep
    /// and wire up whatever that call returns.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return EngineHost.Prefab(new GameObject(name));
    }

    /// <summary>
    /// Adds a collider of type T with isTrigger set, so it reports overlaps without blocking
    /// bodies. Hitboxes, zones, projectiles and pads all get their colliders this way.
    /// </summary>
    static T Trigger<T>(GameObject go) where T : Collider2D
    {
        T c = go.AddComponent<T>();
        c.isTrigger = true;
        return c;
    }

    /// <summary>
    /// A kinematic body is moved by scripts, not by gravity or forces. Unity raises trigger events
    /// only when one of the two colliders has a Rigidbody2D, so hitboxes that move on their own
    /// carry one.
    /// </summary>
    static Rigidbody2D Kinematic(GameObject go)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        return body;
    }

    /// <summary>
    /// Adds an AudioSource and a PlayerAudioController whose soundLibrary gets `clips` clips named
    /// after the object plus " Sound". For example, the "Ninja" fighter gets eight clips under
    /// "Ninja Sound", while a bomb keeps the default two.
    /// </summary>
    static GameObject WithAudio(GameObject go, int clips = 2)
    {
        go.AddComponent<AudioSource>();
        Set(go.AddComponent<PlayerAudioController>(), "soundLibrary", Clips(go.name + " Sound", clips));
        return go;
    }

    /// <summary>An effect that plays its clip and removes itself when its animation ends.</summary>
    static GameObject JumpDust()
    {
        // A separate prefab, not a child of the fighter. PlayerMovement receives it as jumpFX.
        GameObject fx = Prefab("Jump FX");
        fx.AddComponent<SpriteRenderer>();
        fx.AddComponent<Animator>().AddEvent(null, 0.3f, "SelfDestruct");
        fx.AddComponent<jumpFXController>();
        return fx;
    }

    /// <summary>What every fighter (and the Ninja's clone) carries: body, health, charge, movement, controls.</summary>
    static GameObject FighterBase(string name, bool isClone)
    {
        // The clone goes through the same body set-up as a real fighter but differs in three ways,
        // each chosen by isClone.
        GameObject f = Prefab(name);
        f.layer = PlayerLayer;
        // Without the "Player" tag, a lookup by that tag finds only the real fighters and never
        // the clone.
        if (!isClone) f.tag = "Player";
        f.AddComponent<SpriteRenderer>();
        Animator anim = f.AddComponent<Animator>();
        anim.AddEvent("isRunning", 0.3f, "WalkSound", true);
        Rigidbody2D body = f.AddComponent<Rigidbody2D>();
        // The clone gets a kinematic body and no BoxCollider2D. A real fighter gets a dynamic body
        // and a 1×2 box centred on its origin, spanning y -1 to 1. Its bottom edge is where the
        // "Ground" child is placed below.
        if (isClone) body.bodyType = RigidbodyType2D.Kinematic;
        else f.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        WithAudio(f, 8);
        Obj("Ground", f.transform, 0, -1);
        // Both real fighters and the clone start with 100 HP, deal 10 damage and have a skill
        // charge cap of 100.
        PlayerHealth health = f.AddComponent<PlayerHealth>();
        health.playerHP = 100;
        health.playerDmg = 10;
        f.AddComponent<SkillChargeController>().maxSkillCharge = 100;
        f.AddComponent<UltController>();
        PlayerMovement movement = f.AddComponent<PlayerMovement>();
        // Both multipliers are 1, so movement and jump strength stay at whatever base values
        // PlayerMovement uses.
        Set(movement, "jumpMultiplier", 1f);
        Set(movement, "moveMultiplier", 1f);
        // "Run FX" is a child of the fighter, so it follows the body. Its Animator is added here,
        // after the object exists.
        movement.fx_AnimObject = Obj("Run FX", f.transform);
        movement.fx_AnimObject.AddComponent<Animator>();
        movement.jumpFX = JumpDust();
        return f;
    }

    /// <summary>
    /// The control scripts come after the attack script: the attack scripts write the consumed
    /// input flags back in their Update, which must run before the controls set new ones.
    /// </summary>
    static GameObject Controls(GameObject f)
    {
        // All four scripts start disabled, so the fighter reads no input until one is switched on.
        // Controls returns the same object, so builders can end with `return Controls(f)`.
        f.AddComponent<PlayerControls>().enabled = false;
        f.AddComponent<Player2Controls>().enabled = false;
        f.AddComponent<P1KeyBoardControls>().enabled = false;
        f.AddComponent<P2KeyBoardControls>().enabled = false;
        return f;
    }

    static GameObject Fighter(string name)
    {
        GameObject f = FighterBase(name, false);
        // Only real fighters get grab and throw; the Shadow Clone is built from FighterBase and
        // skips this.
        GrabThrowScript grab = f.AddComponent<GrabThrowScript>();
        // The hold point sits 1.5 above the origin, half a unit above the top of the fighter's 1×2
        // box, which ends at y 1.
        Set(grab, "holdPoint", Obj("Hold Point", f.transform, 0, 1.5f).transform);
        Set(grab, "distance", 2.5f);
        Set(grab, "throwForce", 8f);
        // As a LayerMask, 1 has only bit 0 set, so this mask covers layer 0 alone.
        Set(grab, "notgrabbed", (LayerMask)1);
        Set(grab, "grabThrowButton", GrabKey);
        return f;
    }

    /// <summary>
    /// A kinematic trigger box with a sprite, left on the layer it was created with. The knight's
    /// own attacks use this directly, so unlike Attack boxes they are not kept off the players.
    /// </summary>
    static GameObject Hitbox(string name, float width, float height)
    {
        GameObject box = Prefab(name);
        box.AddComponent<SpriteRenderer>();
        Trigger<BoxCollider2D>(box).size = new Vector2(width, height);
        Kinematic(box);
        return box;
    }

    /// <summary>A fighter's hitbox, on the layer that does not meet the players.</summary>
    static GameObject Attack(string name, float width, float height)
    {
        // Moving the box to PlayerAttackLayer is what keeps it from colliding with the fighters,
        // through the IgnoreLayerCollision call in RegisterLevels.
        GameObject box = Hitbox(name, width, height);
        box.layer = PlayerAttackLayer;
        return box;
    }

    // ---- Ninja ----

    static GameObject Projectile(string name)
    {
        // A projectile is a small kinematic trigger (radius 0.25) on the attack layer, with its
        // own audio and animator.
        GameObject p = WithAudio(Prefab(name));
        p.layer = PlayerAttackLayer;
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<Animator>();
        Trigger<CircleCollider2D>(p).radius = 0.25f;
        Kinematic(p);
        return p;
    }

    /// <summary>
    /// Each call builds a fresh star, dart and bomb, so the Ninja and the clone each carry separate
    /// prefabs.
    /// </summary>
    static void RangedKit(GameObject f, out GameObject star, out GameObject dart, out GameObject bomb)
    {
        star = Projectile("Throwing Star");
        ProjectileBehavior starScript = star.AddComponent<ProjectileBehavior>();
        starScript.trailObject = Obj("Trail", star.transform);

        dart = Projectile("Poison Dart");
        PoisonController dartScript = dart.AddComponent<PoisonController>();
        // The dart stores its poison damage, and its trail and particle children, on
        // PoisonController rather than on ProjectileBehavior.
        dartScript.poisonDamage = 37.5f;
        dartScript.trailObject = Obj("Trail", dart.transform);
        dartScript.particleObject = Obj("Poison Particles", dart.transform);

        // Unlike the projectiles, the bomb stays off the attack layer and has a solid collider and
        // a default (dynamic) body, so gravity acts on it. The 3×3 explosion is a separate
        // attack-layer prefab that BombController holds.
        bomb = WithAudio(Prefab("Bomb"));
        bomb.AddComponent<SpriteRenderer>();
        bomb.AddComponent<CircleCollider2D>().radius = 0.25f;
        bomb.AddComponent<Rigidbody2D>();
        GameObject explosion = Attack("Explosion", 3, 3);
        explosion.AddComponent<ExplosionController>();
        bomb.AddComponent<BombController>().explosion = explosion;
    }

    static GameObject Ninja()
    {
        GameObject f = Fighter("Ninja");
        GameObject star, dart, bomb;
        RangedKit(f, out star, out dart, out bomb);
        RangeAttack range = f.AddComponent<RangeAttack>();
        range.throwingStar = star;
        range.poisonDart = dart;
        range.bomb = bomb;
        // Both spawners sit 0.6 ahead of the fighter, projectiles 0.2 up and bombs 0.6 up.
        range.projectileSpawner = Obj("Projectile Spawner", f.transform, 0.6f, 0.2f).transform;
        range.bombSpawner = Obj("Bomb Spawner", f.transform, 0.6f, 0.6f).transform;
        range.spawnFlash = Sprite("Spawn Flash", f.transform);
        // Clone Particles is created without a parent and then passed to EngineHost.Prefab itself,
        // while Spawn Flash stays a child of the fighter.
        range.cloneParticles = Sprite("Clone Particles");
        EngineHost.Prefab(range.cloneParticles);

        // The clone is built the same way as the Ninja but uses ShadowCloneAttack and
        // CloneMovement in place of RangeAttack and GrabThrowScript. It gets its own spawners and
        // flash at the same offsets.
        GameObject clone = FighterBase("Shadow Clone", true);
        GameObject cStar, cDart, cBomb;
        RangedKit(clone, out cStar, out cDart, out cBomb);
        ShadowCloneAttack cloneAttack = clone.AddComponent<ShadowCloneAttack>();
        cloneAttack.throwingStar = cStar;
        cloneAttack.poisonDart = cDart;
        cloneAttack.bomb = cBomb;
        cloneAttack.projectileSpawner = Obj("Projectile Spawner", clone.transform, 0.6f, 0.2f).transform;
        cloneAttack.bombSpawner = Obj("Bomb Spawner", clone.transform, 0.6f, 0.6f).transform;
        cloneAttack.spawnFlash = Sprite("Spawn Flash", clone.transform);
        clone.AddComponent<CloneMovement>();
        Controls(clone);
        // The finished clone becomes a prefab the Ninja's RangeAttack holds; the clone itself is
        // not returned or placed.
        range.clonePrefab = clone;
        return Controls(f);
    }

    // ---- Swordswoman ----

    static GameObject Swordswoman()
    {
        GameObject f = Fighter("Swordswoman");
        // Multihit reads child 1's child 0 for the sword's WeaponController.
        GameObject attackBox = Obj("Attack Box", f.transform, 0.8f, 0);
        // By this point the fighter already has "Ground", "Run FX" and "Hold Point" as children 0
        // to 2, so Attack Box would otherwise be child 3. Moving it to index 1 shifts Run FX to 2
        // and Hold Point to 3. The sword, created next, is Attack Box's child 0.
        attackBox.transform.SetSiblingIndex(1);
        GameObject sword = Obj("Sword", attackBox.transform);
        // The sword is a 1.5×1 trigger on the Attack Box, 0.8 ahead of her, and carries the
        // WeaponController.
        Trigger<BoxCollider2D>(sword).size = new Vector2(1.5f, 1f);
        WeaponController weapon = sword.AddComponent<WeaponController>();
        weapon.hitVFX = WithAudio(Prefab("Hit VFX"));
        weapon.hitVFX.AddComponent<SpriteRenderer>();
        weapon.hitVFX.AddComponent<Animator>();
        weapon.hitVFX.AddComponent<meleeVFXDestroyer>();
        // Hit effects appear 0.5 further along the sword.
        weapon.hitVFXSpawn = Obj("Hit VFX Spawn", sword.transform, 0.5f, 0).transform;

        MeleeAttack melee = f.AddComponent<MeleeAttack>();
        melee.attackBox = attackBox.transform;
        melee.sword = sword;
        // Spawned at her centre; its box lies ahead of her, as far as the sword reaches.
        melee.multihitStrikeBox = WithAudio(Attack("Multihit Strike Box", 2, 1.5f));
        // With the box 2 wide and offset by 1, it spans x 0 to 2 from its origin, and 1.5 high
        // centred on it. FX Spawn sits 0.8 ahead inside that span.
        melee.multihitStrikeBox.GetComponent<BoxCollider2D>().offset = new Vector2(1, 0);
        melee.multihitStrikeBox.AddComponent<Multihit>().fxSpawn = Obj("FX Spawn", melee.multihitStrikeBox.transform, 0.8f, 0).transform;

        GameObject smite = WithAudio(Prefab("Smite"));
        // The ult sword is a thin 0.4×1.5 attack box held by the Smite prefab, not by her.
        GameObject ultSword = WithAudio(Attack("Ult Sword", 0.4f, 1.5f));
        ultSword.AddComponent<UltSwordController>();
        SmiteController smiteScript = smite.AddComponent<SmiteController>();
        smiteScript.sword = ultSword;
        // The three waypoints form an arc above the Smite origin: (-3, 6), then the peak at (0,
        // 7), then (3, 6).
        Set(smiteScript, "waypoints", new[] {
            Obj("Waypoint 1", smite.transform, -3, 6).transform,
            Obj("Waypoint 2", smite.transform, 0, 7).transform,
            Obj("Waypoint 3", smite.transform, 3, 6).transform });
        melee.smiteSword = smite;

        melee.dashFx = Prefab("Dash FX");
        melee.dashFx.AddComponent<SpriteRenderer>();
        // Dash effects spawn 0.8 behind her, opposite the attack box.
        melee.dashFxSpawn = Obj("Dash FX Spawn", f.transform, -0.8f, 0).transform;
        melee.ultParticle = Prefab("Ult Particle");
        melee.ultParticle.AddComponent<SpriteRenderer>();
        return Controls(f);
    }

    // ---- Shieldman ----

    static GameObject Shieldman()
    {
        GameObject f = Fighter("Shieldman");
        ShieldAttack shield = f.AddComponent<ShieldAttack>();
        // The Animator was added in FighterBase; these events hang off its "ult" and "shieldUp"
        // states.
        Animator anim = f.GetComponent<Animator>();
        anim.AddEvent("ult", 1f, "CastUlt");
        anim.AddEvent("shieldUp", 0.2f, "ShieldIdle");
        // The bash and sphere start 0.8 ahead of him, the sphere 1 higher.
        shield.shieldBashOrigin = Obj("Shield Bash Origin", f.transform, 0.8f, 0).transform;
        shield.shieldBash = Attack("Shield Bash", 1, 1.5f);
        shield.shieldBash.AddComponent<shieldBashBehaviour>();
        shield.sphereOrigin = Obj("Sphere Origin", f.transform, 0.8f, 1).transform;
        shield.turretSphere = Prefab("Turret Sphere");
        shield.turretSphere.AddComponent<SpriteRenderer>();
        TurretSphereController turret = shield.turretSphere.AddComponent<TurretSphereController>();
        // The turret sphere stores a fire rate of 1 and a lifetime of 6. Its shots are 0.4
        // attack-layer boxes fired from a child spawn point.
        Set(turret, "fireRate", 1f);
        Set(turret, "lifetime", 6f);
        turret.bullet = Attack("Turret Shot", 0.4f, 0.4f);
        turret.bullet.AddComponent<turretBulletController>();
        turret.bulletSpawn = Obj("Shot Spawn", shield.turretSphere.transform).transform;
        // The blast origin is 1.5 ahead, so the 3×2 blast box centred there spans 0 to 3 ahead of
        // him.
        shield.shieldBlastOrigin = Obj("Shield Blast Origin", f.transform, 1.5f, 0).transform;
        shield.shieldBlast = Attack("Shield Blast", 3, 2);
        shield.shieldBlast.AddComponent<shieldBlast>();
        shield.personalBubble = Prefab("Personal Bubble");
        shield.personalBubble.AddComponent<SpriteRenderer>();
        shield.personalBubble.AddComponent<PersonalShield>();
        // Starts as an empty list rather than null.
        shield.bubbles = new System.Collections.Generic.List<GameObject>();
        return Controls(f);
    }

    /// <summary>Prefab order is fixed by GameStartController: 0 Ninja, 1 Swordswoman, 2 Shieldman.</summary>
    public static GameObject[] FighterPrefabs()
    {
        // Each call builds a fresh set of all three fighters, and Match calls this once per
        // playing scene.
        return new[] { Ninja(), Swordswoman(), Shieldman() };
    }
}
