/*
 * Exercises how bosses fire and how they manage energy on the running engine. It covers bullets
 * and bombers fired through BossBehaviesSupport or FireBehavieManager, pooled reuse, headings,
 * damage defaults, and several boss behaviours' break, energy, resume and action-lock timing.
 * BattleRig assembles the shared setup: prefabs parked under an inactive holder, entity and bullet
 * assets, MyGame with its battle managers, a beat script loaded through ToolLoadMusicLevel, and an
 * Addressables catalogue for ResDataBase to load. Arsenal and Boss combine these into the two
 * starting scenes. Boss also installs a SoundManager, which Dispose clears before the fixture's
 * teardown.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

namespace Game.Tests
{
    // What a battle needs of the project's assets: prefabs kept out of the running scene (under an inactive holder, so they
    // tick only as copies), data assets loaded by ResDataBase from the Addressables catalogue, and the battle managers on MyGame.
    internal static class BattleRig
    {
        /// <summary>
        /// The inactive holder for prefabs. It is static, so one holder serves every prefab and
        /// every test in the process.
        /// </summary>
        static GameObject s_Assets;

        public static GameObject Prefab(string name, params Type[] components)
        {
            // Unity's overloaded == reports a destroyed object as null, so the holder is made
            // again if an earlier teardown destroyed it.
            if (s_Assets == null)
            {
                s_Assets = new GameObject("Assets");
                s_Assets.SetActive(false);
            }
            var go = new GameObject(name);
            go.transform.SetParent(s_Assets.transform);
            foreach (var type in components)
                go.AddComponent(type);
            // Unity gives serialized arrays an empty value; the entity collider lists are read on Start.
            foreach (var e in go.GetComponents<Enity>())
                e.blockColls = e.hurtedColls = e.attackColls = e.regionColls = e.virtualColls = e.blockMissileColls = new Collider2D[0];
            // The prefab is returned still under the inactive holder. Callers add children and
            // wire fields before any copy of it is spawned.
            return go;
        }

        // Sets a [SerializeField] reference as the inspector does when the asset is made.
        public static void Wire(object target, string field, object value)
        {
            // Walks up the base types because GetField with DeclaredOnly only looks at one type,
            // and private fields declared on a base class are not found through a derived type.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            // No type in the chain declares the field, so the misspelled or missing name is thrown
            // back as the message.
            throw new ArgumentException(field);
        }

        public static EnityAssetData Entity(GameObject prefab, MonsterType type, float tipTime = 0, float actionTime = 0)
        {
            // Held as object so that Wire's SetValue writes into the very instance that is later
            // cast and stored, whether EnityData is a class or a struct.
            object data = new EnityData { monsterType = type, tipTime = tipTime, actionTime = actionTime };
            Wire(data, "enity", prefab.GetComponent<Enity>());
            var asset = ScriptableObject.CreateInstance<EnityAssetData>();
            // The asset takes the prefab's name. The tests later name entities by that same
            // string, such as "mBomberRed".
            asset.name = prefab.name;
            asset.enityData = (EnityData)data;
            return asset;
        }

        public static FireBehavie Bullet(string name)
        {
            var fire = ScriptableObject.CreateInstance<FireBehavie>();
            fire.name = name;
            // Each bullet asset gets its own prefab, named after the asset, under the inactive
            // holder.
            fire.bulletSample = Prefab(name, typeof(Bullet));
            Wire(fire.bulletSample.GetComponent<Bullet>(), "particleSystems", new ParticleSystem[0]);
            Wire(fire.bulletSample.GetComponent<Bullet>(), "spriteRenderers", new SpriteRenderer[0]);
            return fire;
        }

        // MyGame with the battle managers; the entity pool sits on an active object, since spawned entities are its children.
        public static MyGame Game()
        {
            // Builds on the current MyGame.m, so callers make a new game first, as Arsenal and
            // Boss do with NewMyGame.
            MyGame game = MyGame.m;
            game.resDataBase = new GameObject("ResDataBase").AddComponent<ResDataBase>();
            // Empty resource arrays in place of the inspector's values, so the load has nothing
            // beyond the catalogue to go through.
            game.resDataBase.gameObjectsRes = new GameObject[0];
            game.resDataBase.effectObjRes = new GameObject[0];
            game.resDataBase.mapZonesRes = new MapZone[0];
            game.enityPoolManager = new GameObject("EnityPoolManager").AddComponent<EnityPoolManager>();
            game.fireBehavieManager = game.gameObject.AddComponent<FireBehavieManager>();
            game.toolLoadMusicLevel = game.gameObject.AddComponent<ToolLoadMusicLevel>();
            game.myMusicLineManager = game.gameObject.AddComponent<MusicLineManager>();
            return game;
        }

        // The level's beat script as a level start loads it: key points "sound:time" after a header line, and design lines of
        // "#tag(x,y)args;" entries, line N placing its entries on key point N.
        public static System.Collections.Generic.List<KeyBeatData> Beats(string keyPoints, string design)
        {
            var level = ScriptableObject.CreateInstance<LevelAssetData>();
            // Both scripts go in as TextAssets on a fresh level, which becomes the loader's
            // current level before LoadCode(0) parses it.
            level.beatTextAsset = new TextAsset(keyPoints);
            level.designTextAsset = new TextAsset(design);
            MyGame.m.toolLoadMusicLevel.currentLevelAssetData = level;
            MyGame.m.toolLoadMusicLevel.LoadCode(0);
            return MyGame.m.toolLoadMusicLevel.keyBeatDatasList;
        }

        // ResDataBase's load after the first one (the one that registers what it loads), over the catalogue's labels.
        public static void Load(params (string label, UnityEngine.Object asset)[] assets)
        {
            // The catalogue is emptied first, so only the assets passed to this call are loaded.
            AddressablesCatalog.Clear();
            foreach (var a in assets)
                AddressablesCatalog.Add(a.label, a.asset);
            bool first = ResDataBase.isFirstLoad;
            // The flag is cleared so this load runs as a later load rather than the registering
            // first one. The finally block puts back the caller's value and empties the catalogue
            // even when the assert throws.
            ResDataBase.isFirstLoad = false;
            try
            {
                MyGame.m.resDataBase.AddressableLoad();
                // Fails the test unless loadingIsDone turns true within RunUntil's limit of 200.
                Assert.True(Engine.RunUntil(() => MyGame.m.resDataBase.loadingIsDone, 200));
            }
            finally
            {
                ResDataBase.isFirstLoad = first;
                AddressablesCatalog.Clear();
            }
        }
    }

    public class BossTests : EngineFixture, IDisposable
    {
        void IDisposable.Dispose()
        {
            // Boss sets the static SoundManager.m to a component of the test's game. It is cleared
            // here so no later test reaches it.
            SoundManager.m = null;
            Dispose();
        }

        // Both kinds of attack the short form names: "mBomberNone" fires the bullets itself, a bomber fires them when it acts.
        static EnityAssetData Arsenal()
        {
            NewMyGame();
            BattleRig.Game();
            FireBehavie bullet = BattleRig.Bullet("bulletRed");
            GameObject bomber = BattleRig.Prefab("mBomberRed", typeof(Animator), typeof(Bomber));
            // The bomber prefab is put in its "Action" state before it is registered as an entity.
            bomber.GetComponent<Animator>().SetCurrentState("Action");
            EnityAssetData bomberData = BattleRig.Entity(bomber, MonsterType.bomber);
            bomberData.enityData.fireBehavie = bullet;
            BattleRig.Load(("tBullet", bullet), ("tEnity", bomberData));
            // A one-line beat script, a header plus one key point at time 0 with no design lines,
            // gives the level a beat list to run on.
            BattleRig.Beats("level\nbeat:0\n", "");
            return bomberData;
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so a bullet that went back to its pool
        /// drops out of this list.
        /// </summary>
        static Bullet[] Bullets() { return UnityEngine.Object.FindObjectsOfType<Bullet>(); }

        [Theory]
        [InlineData("mBomberNone", "bulletRed")]
        [InlineData("mBomberRed", null)]
        public void ShortFormAttackFiresOneBulletAtSpeedSixThatLivesEightSeconds(string attack, string bulletTag)
        {
            // The two rows reach the same bullet two ways: "mBomberNone" with the bullet tag
            // given, or the bomber "mBomberRed" with no tag, which fires the bulletRed asset
            // Arsenal gave it.
            Arsenal();

            new BossBehaviesSupport().FireAdvanced(attack, "Advance", bulletTag, new Vector2(1, 2));

            // Up to three 0.02 s steps are allowed for the first bullet to appear, since in the
            // bomber row a bomber has to fire it.
            Assert.True(Engine.RunUntil(() => Bullets().Length > 0, 3, 0.02f));
            Bullet bullet = Assert.Single(Bullets());
            Engine.Run(50, 0.02f);
            // 50 steps of 0.02 s make one second. Moving from x=1 to x=7 with y staying at 2 gives
            // a speed of 6 along +x.
            Assert.Equal(7f, bullet.transform.position.x, 3);
            Assert.Equal(2f, bullet.transform.position.y, 3);
            // 50 + 345 = 395 steps is 7.9 s, when the bullet should still be alive. Ten more steps
            // reach 8.1 s, past its eight-second life.
            Engine.Run(345, 0.02f);
            Assert.True(bullet.gameObject.activeSelf);
            Engine.Run(10, 0.02f);
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Empty(Bullets());
        }

        // Directions of the bullets in flight, in degrees 0..360, from how far each moved in one second.
        static float[] Headings(Vector2 from)
        {
            // Lets the bullets fly one second, 50 steps of 0.02 s. Atan2 gives -180..180, Repeat
            // maps that to 0..360, and rounding and sorting make the result comparable with the
            // expected arrays.
            Engine.Run(50, 0.02f);
            return Bullets().Select(b => (Vector2)b.transform.position - from)
                .Select(d => Mathf.Round(Mathf.Repeat(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg, 360f)))
                .OrderBy(a => a).ToArray();
        }

        [Theory]
        [InlineData(0, new[] { 60f, 90f, 120f })]
        [InlineData(6, new[] { 90f, 120f, 150f })]
        public void FanIsCentredOnTheAimUnlessTheModeFiresFromIt(int rotateLogic, float[] headings)
        {
            Arsenal();

            // Aim 90° with 3 bullets 30° apart. Rotate logic 0 centres the fan on the aim (60, 90,
            // 120), while logic 6 starts the fan at the aim (90, 120, 150).
            new BossBehaviesSupport().FireAdvanced("mBomberNone", "Advance", "bulletRed", Vector2.zero, 90, 3, 30, rotateLogic: rotateLogic);

            Assert.Equal(headings, Headings(Vector2.zero));
        }

        [Fact]
        public void HorizonModeFiresLeftOrRightWhateverTheAim()
        {
            Arsenal();
            var support = new BossBehaviesSupport();

            // Both shots aim at 90°, yet horizon mode is expected to send one along 0° and the
            // flipped one along 180°.
            support.FireAdvanced("mBomberNone", "Advance", "bulletRed", Vector2.zero, 90, rotateLogic: (int)FreezeHorizonMode.Horizon_Horizon);
            support.FireAdvanced("mBomberNone", "Advance", "bulletRed", Vector2.zero, 90, rotateLogic: (int)FreezeHorizonMode.Horizon_Horizon, isBomberFlip: 1);

            Assert.Equal(new[] { 0f, 180f }, Headings(Vector2.zero));
        }

        [Fact]
        public void SpentBulletIsReusedForTheNextShot()
        {
            Arsenal();
            var support = new BossBehaviesSupport();
            // A lifetime of 1 s. The 60 steps of 0.02 s below cover 1.2 s, so the bullet is spent
            // before the second shot.
            support.FireAdvanced("mBomberNone", "Advance", "bulletRed", Vector2.zero, lifeTime: 1);
            Bullet first = Assert.Single(Bullets());
            Engine.Run(60, 0.02f);
            Assert.Empty(Bullets());

            support.FireAdvanced("mBomberNone", "Advance", "bulletRed", new Vector2(0, 3));

            // The second shot is expected to take the spent bullet from the pool and place it at
            // the new origin, (0, 3, 0).
            Assert.Same(first, Assert.Single(Bullets()));
            Assert.Equal(new Vector3(0, 3, 0), first.transform.position);
        }

        [Fact]
        public void BulletReusedAfterDyingWhiteKeepsItsColliderSizeAndItsOwnMaterial()
        {
            NewMyGame();
            // A white material is given to the resource database and the bullet is set to die by
            // effect, so its death uses that white material.
            BattleRig.Game().resDataBase.commonBossMatWhite = new Material((Shader)null);
            FireBehavie fire = BattleRig.Bullet("bulletRed");
            fire.isDeadByEffect = true;
            fire.bulletSample.AddComponent<CircleCollider2D>().radius = 1;
            var sprite = new GameObject("sprite", typeof(SpriteRenderer));
            sprite.transform.SetParent(fire.bulletSample.transform);
            BattleRig.Wire(fire.bulletSample.GetComponent<Bullet>(), "spriteRenderers", new[] { sprite.GetComponent<SpriteRenderer>() });
            MyGame.m.fireBehavieManager.Fire(fire, Vector2.zero, 0, 1, 0, lifeTime: 1);
            Bullet bullet = Assert.Single(Bullets());
            Material own = bullet.GetComponentInChildren<SpriteRenderer>().material;
            // The collider radius of 1 on the prefab is expected to be 0.75 on the fired bullet,
            // and to stay 0.75 on reuse rather than shrinking again.
            Assert.Equal(0.75f, bullet.GetComponent<CircleCollider2D>().radius);
            Engine.Run(60, 0.02f);
            Assert.Empty(Bullets());

            MyGame.m.fireBehavieManager.Fire(fire, Vector2.zero, 0, 1, 0);

            Assert.Same(bullet, Assert.Single(Bullets()));
            Assert.Equal(0.75f, bullet.GetComponent<CircleCollider2D>().radius);
            // After the white death the reused bullet should carry the same material instance it
            // had before, not the white one.
            Assert.Same(own, bullet.GetComponentInChildren<SpriteRenderer>().material);
        }

        [Theory]
        [InlineData(40, 40)]
        [InlineData(0, 25)]
        public void VolleyDealsTheDamageItsBulletAssetSetsOrTwentyFiveWhenItSetsNone(int assetDamage, int damage)
        {
            NewMyGame();
            BattleRig.Game();
            FireBehavie fire = BattleRig.Bullet("bulletRed");
            fire.damage = assetDamage;

            // Two bullets fire from one call. With an asset damage of 0 each is expected to deal
            // 25. Any other value, such as 40 in the first row, is passed through.
            MyGame.m.fireBehavieManager.Fire(fire, Vector2.zero, 0, 2, 10);

            Assert.Equal(new[] { damage, damage }, Bullets().Select(b => b.damage));
        }

        [Fact]
        public void UnknownBulletFiresNothing()
        {
            Arsenal();

            // "bulletMissing" was never loaded, so nothing should be spawned, even one step later.
            new BossBehaviesSupport().FireAdvanced("mBomberNone", "Advance", "bulletMissing", Vector2.zero);
            Engine.Step();

            Assert.Empty(Bullets());
        }

        [Fact]
        public void PooledBomberThatDiedArmedForALineAutoFiresInItsNextLife()
        {
            EnityAssetData data = Arsenal();
            // Auto action at a frequency of 0.5 is set on the shared entity data, so every copy of
            // the bomber, including a reused one, reads it.
            data.enityData.isAutoAction = true;
            data.enityData.autoFireFeq = 0.5f;
            var support = new BossBehaviesSupport();
            var bomber = (Bomber)support.FireAdvanced("mBomberRed", "Advance", null, Vector2.zero);
            // Arms the bomber to fire at a line, then lets it live one second before it dies still
            // armed.
            bomber.SetFireY(999, true);
            Engine.Run(50, 0.02f);
            bomber.Dead();

            // The next bomber comes back out of the pool as the same object. It is expected to
            // raise t_fire within 50 steps, and stepping it in its "Fire" state yields exactly one
            // bullet.
            Assert.Same(bomber, support.FireAdvanced("mBomberRed", "Advance", null, Vector2.zero));
            Animator anim = bomber.GetComponent<Animator>();
            Assert.True(Engine.RunUntil(() => anim.GetBool("t_fire"), 50, 0.02f));
            anim.SetCurrentState("Fire");
            Engine.Step(0.02f);

            Assert.Single(Bullets());
        }

        [Fact]
        public void BomberGravityGrowsFromItsBaseTowardTheCap()
        {
            EnityAssetData data = Arsenal();
            data.enityData.baseGrivate = 5;
            data.enityData.addGrivate = 2;
            data.enityData.maxGrivate = 10;
            Enity bomber = new BossBehaviesSupport().FireAdvanced("mBomberRed", "Advance", null, Vector2.zero);

            // One 0.02 s step at the base gravity of 5 is expected to drop the bomber by 5 × 0.02
            // = 0.1.
            Engine.Step(0.02f);

            Assert.Equal(-0.1f, bomber.transform.position.y, 2);
        }

        // A one-stage level with two energy spawn points (or the ones given), the entities given, the player (its Awake, which
        // builds the body, not run) and a boss of the common kind (or the behaviour given), made the level's boss and initialised
        // as its spawn beat does it (ResetBoss). The hp bar's own frame (its cover check reads the whole HUD) is not run.
        internal static BossMain Boss(bool dontClearOnBreaking, Type behaviour = null, Vector2[] energyPoints = null, params EnityAssetData[] entities)
        {
            MyGame game = NewMyGame();
            BattleRig.Game();
            game.tutorial = GameUi.Plain<Tutorial>("Tutorial");
            game.stand = game.gameObject.AddComponent<Stand>();
            game.stand.spriteRenderer = game.gameObject.AddComponent<SpriteRenderer>();
            game.stand.mEffectImHereCommunication = new GameObject("ImHere");
            game.stand.mEffectImHereCommunication.SetActive(false);
            game.logicCamera = new GameObject("LogicCamera").AddComponent<Camera>();
            game.bubbleManager = game.gameObject.AddComponent<BubbleManager>();
            SoundManager.m = game.gameObject.AddComponent<SoundManager>();
            game.uiBossHp = HpBar();

            var level = ScriptableObject.CreateInstance<LevelAssetData>();
            level.name = "Lv0";
            level.sound = AudioClip.Create("lv0", 1, 1, 1, false);
            level.beatTextAsset = new TextAsset("level\nbeat:0\n");
            level.designTextAsset = new TextAsset("");
            level.processPureHpDatas = new float[0];
            level.processDatas = new[] { 1f };
            level.hpMax = 100;
            // When the caller gives no points, the energy spawns at (-4, 0) and (4, 0).
            // SpawnPointsShown is then expected to report two entries.
            level.energryRebornPos = energyPoints ?? new[] { new Vector2(-4, 0), new Vector2(4, 0) };
            // A single stage, taking all 100 hp, whose only attack box is empty apart from the
            // dontClearOnBreaking flag the break tests vary.
            level.attackSkillBoxs = new[] { new AttackSkillBox { attackSkillIndexs = new int[0], attackSkillDaras = new AttackSkillDara[0], dontClearOnBreaking = dontClearOnBreaking } };
            // An empty Chinese text for the "langBossInBattle" language, so the boss finds its
            // language asset without any lines in it.
            var lines = ScriptableObject.CreateInstance<LanguageAssetData>();
            lines.name = "langBossInBattle";
            lines.asset_CH = new TextAsset("");
            BattleRig.Wire(lines, "languageAssetFormat", LanguageAssetFomat.OneToMuilt);
            // The catalogue holds the caller's entities, the level, the language asset and the
            // "mEnergyRebornPos" marker, which is the entity shown at each spawn point.
            BattleRig.Load(entities.Select(e => ("tEnity", (UnityEngine.Object)e)).Concat(new (string, UnityEngine.Object)[] { ("tLevel", level),
                ("tLang", lines), ("tEnity", BattleRig.Entity(BattleRig.Prefab("mEnergyRebornPos", typeof(Enity)), MonsterType.notMonsterBase)) }).ToArray());
            game.toolLoadMusicLevel.currentLevelAssetData = level;
            game.toolLoadMusicLevel.LoadCode(0);

            var go = new GameObject("Boss", typeof(Animator));
            go.AddComponent(behaviour ?? typeof(BossCommonVer01));
            BossMain boss = go.AddComponent<BossMain>();
            // Empty collider arrays in place of the serialized values the inspector would give.
            boss.blockColls = boss.hurtedColls = boss.attackColls = boss.regionColls = boss.virtualColls = boss.blockMissileColls = new Collider2D[0];
            new GameObject("Heart", typeof(Heart)).transform.SetParent(go.transform);
            var breakEffect = new GameObject("BreakEffect", typeof(SpriteRenderer));
            breakEffect.transform.SetParent(go.transform);
            BattleRig.Wire(boss, "breakEffect", breakEffect);
            BattleRig.Wire(boss, "breakEffectCountDown", breakEffect.GetComponent<SpriteRenderer>());
            BattleRig.Wire(boss, "weaknessPoints", new WeaknessPoint[0]);
            BattleRig.Wire(boss, "otherSpriteRenderer", new SpriteRenderer[0]);
            game.toolLoadMusicLevel.currentBossMain = boss;
            // The boss is made the loader's current boss before ResetBoss, in the same order the
            // spawn beat uses.
            boss.ResetBoss();
            game.uiBossHp.gameObject.SetActive(false);
            return boss;
        }

        static UIBossHp HpBar()
        {
            // The groove is built as a prefab under the inactive holder. Its three images are
            // children of it, wired into the fields of the same names.
            GameObject groove = BattleRig.Prefab("HpGroove", typeof(UIHpGroove));
            foreach (string part in new[] { "value", "bg", "outline" })
            {
                var image = new GameObject(part, typeof(RectTransform), typeof(UnityEngine.UI.Image));
                image.transform.SetParent(groove.transform);
                BattleRig.Wire(groove.GetComponent<UIHpGroove>(), part, image.GetComponent<UnityEngine.UI.Image>());
            }
            var bar = new GameObject("UIBossHp", typeof(RectTransform));
            UIBossHp hp = bar.AddComponent<UIBossHp>();
            BattleRig.Wire(hp, "hpGrooveSimple", groove);
            BattleRig.Wire(hp, "group", new GameObject("Group", typeof(RectTransform)).transform);
            // The cover component sits on the bar object itself.
            BattleRig.Wire(hp, "uiCoverAlpha", bar.AddComponent<UICoverAlpha>());
            return hp;
        }

        // Whether each energy spawn point the boss marked on the field is shown.
        static bool[] SpawnPointsShown()
        {
            // Passing true includes inactive children, so hidden spawn markers appear as false
            // rather than being left out. The order follows the pool manager's hierarchy.
            return MyGame.m.enityPoolManager.GetComponentsInChildren<Enity>(true).Select(e => e.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void ShortFormEnergySettingTurnsOnOneEnergyAtATimeOverTheStandardArea()
        {
            BossMain boss = Boss(dontClearOnBreaking: false);
            // Before the setting runs, energy is off and both markers are hidden.
            Assert.False(boss.CheckAutoEnergyActive());
            Assert.Equal(new[] { false, false }, SpawnPointsShown());

            boss.AutoCreateEnergySetting();

            Assert.True(boss.CheckAutoEnergyActive());
            Assert.Equal(new[] { true, true }, SpawnPointsShown());
            Camera camera = MyGame.m.logicCamera;
            Vector3 near = camera.ViewportToWorldPoint(new Vector2(0.1f, 0.1f)), far = camera.ViewportToWorldPoint(new Vector2(0.9f, 0.9f));
            // The expected area is a Rect built from the viewport points at 0.1 and 0.9, passed to
            // Rect's constructor exactly as shown. An autoEnergyFeq of -1 and an autoEnergyNum of
            // 1 are what the short form sets.
            Assert.Equal(new Rect(near.x, near.y, far.x, far.y), Read<Rect>(boss, "autoEnergyRect"));
            Assert.Equal(-1f, Read<float>(boss, "autoEnergyFeq"));
            Assert.Equal(1, Read<int>(boss, "autoEnergyNum"));
        }

        [Fact]
        public void FactoryBossStartsWithItsEnergyOnAndItsSpawnPointsShown()
        {
            BossMain boss = Boss(dontClearOnBreaking: false, typeof(BossFactory));

            Assert.True(boss.CheckAutoEnergyActive());
            Assert.Equal(new[] { true, true }, SpawnPointsShown());
        }

        static T Read<T>(object target, string field)
        {
            // The fields are private and declared on BossBase, so they are read through that type
            // whatever the boss's own type is.
            return (T)typeof(BossBase).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        [Fact]
        public void BreakTurnsEnergyOnUnlessTheStageKeepsItsAttackAndThatHoldsForOneBreak()
        {
            BossMain kept = Boss(dontClearOnBreaking: true);
            var behaviour = kept.GetComponent<BossCommonVer01>();

            // With dontClearOnBreaking set, the first break is expected to leave energy off, and
            // only the second break turns it on. So the flag covers a single break.
            behaviour.OnBreaking();
            Assert.False(kept.CheckAutoEnergyActive());
            Assert.Equal(new[] { false, false }, SpawnPointsShown());

            behaviour.OnBreaking();
            Assert.True(kept.CheckAutoEnergyActive());
            Assert.Equal(new[] { true, true }, SpawnPointsShown());
        }

        [Fact]
        public void SingleEnergyComesBackAtTheOnlySpawnPointAfterItIsTaken()
        {
            // The orb's own frame (its drift and the camera bounds) is no part of this job.
            GameObject orb = BattleRig.Prefab("mEnergyImmortal", typeof(Energy));
            // Disabling the Energy component stops its own per-frame code, so only the boss's
            // respawning is exercised.
            orb.GetComponent<Energy>().enabled = false;
            BossMain boss = Boss(false, energyPoints: new[] { new Vector2(4, 0) }, entities: BattleRig.Entity(orb, MonsterType.energy));
            boss.AutoCreateEnergySetting();
            Engine.Step();
            // Taking the only orb by calling Dead on it. After 20 steps of 0.02 s (0.4 s) a new
            // orb should be standing at the single spawn point, (4, 0).
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Energy>()).Dead();

            Engine.Run(20, 0.02f);

            Energy next = Assert.Single(UnityEngine.Object.FindObjectsOfType<Energy>());
            Assert.Equal(new Vector3(4, 0, 0), next.transform.position);
        }

        [Fact]
        public void SelfBossResumedAtItsSecondEyeStageReleasesThePlayerAfterTwoSeconds()
        {
            BossMain boss = Boss(false, typeof(BossSelf), null,
                BattleRig.Entity(BattleRig.Prefab("enityBossSelfEyeWithLeg", typeof(EnityInBattle)), MonsterType.notMonsterBase),
                BattleRig.Entity(BattleRig.Prefab("mEffectPlayerStart", typeof(Effect)), MonsterType.notMonsterBase));
            // The one-stage level has no stage 2 for the boss's own frame to read; only the resume routine runs.
            boss.enabled = false;
            // Resumes at stage 2 of a continued battle. Action(0) is expected to hold the player
            // in its stop-and-watch state.
            boss.currentProcess = 2;
            boss.isContinueBattle = true;
            Stand stand = MyGame.m.stand;

            boss.Action(0);
            Assert.True(stand.CheckStopAndWatchDrama());
            // 105 steps of 0.02 s are 2.1 s. By then the player should be released from watching
            // and from forced scan mode, and the boss should accept new actions.
            Engine.Run(105, 0.02f);

            Assert.False(stand.CheckStopAndWatchDrama());
            Assert.False(stand.isForceScanMode);
            Assert.False(boss.isLockNewAction);
        }

        // A gear as PermanentObject.RotateOnce turns it; a second turn asked for mid-turn is refused.
        [Fact]
        public void ATurnAskedForMidTurnIsRefusedAndTheRunningTurnEndsWithItsOwnCallback()
        {
            var gear = new GameObject("Gear").AddComponent<AnimRotate>();
            string done = null;
            // A 90° turn over 0.2 s. The 20 steps of 0.02 s below (0.4 s) let it finish.
            gear.TriggerRotate(90, 0.2f, () => done = "first");

            // The second request while turning is expected to log exactly one error. The
            // assertions then check that only the first callback ran and that the gear ended at
            // 90°, not 135°.
            var refused = Logged(() => gear.TriggerRotate(45, 0.2f, () => done = "second"), LogType.Error);
            Engine.Run(20, 0.02f);

            Assert.Single(refused);
            Assert.Equal("first", done);
            Assert.Equal(90f, gear.transform.eulerAngles.z, 3);
        }

        [Fact]
        public void FinalBossModeOneWaveFiresAllThirtySixStringShots()
        {
            BossMain boss = Boss(false, typeof(BossSelfFinal));
            // Loads the two string bullets the final boss fires. BattleRig.Load replaces the
            // catalogue's contents for this load only.
            BattleRig.Load(("tBullet", BattleRig.Bullet("bulletFeStringPurple")), ("tBullet", BattleRig.Bullet("bulletBossSelfString")));
            var final = boss.GetComponent<BossSelfFinal>();
            // SwitchAutoBulletString is private, so it is reached through reflection. The first
            // call turns the waves on for one step, and the second call turns them off.
            MethodInfo autoWaves = typeof(BossSelfFinal).GetMethod("SwitchAutoBulletString", BindingFlags.Instance | BindingFlags.NonPublic);
            var exceptions = Logged(() =>
            {
                autoWaves.Invoke(final, new object[] { true, "bulletFeStringPurple", 1 });
                Engine.Step(0.02f);
                autoWaves.Invoke(final, new object[] { false, "bulletFeStringWhite", 0 });
                // 425 steps of 0.02 s are 8.5 s. In that time the single wave should put 36
                // "bulletBossSelfString" bullets on the field without logging any exception.
                Engine.Run(425, 0.02f);
            }, LogType.Exception);

            Assert.Equal(36, Bullets().Count(b => b.tagName == "bulletBossSelfString"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void TutorialBossTakesItsNextActionAQuarterSecondAfterEachPlainMode()
        {
            BossMain boss = Boss(false, typeof(BossTutorial));

            // Each plain mode is expected to lock new actions at once and release the lock within
            // 15 steps of 0.02 s, which is 0.3 s.
            foreach (int mode in new[] { 1, 2, 3 })
            {
                boss.Action(mode);
                Assert.True(boss.isLockNewAction);
                Engine.Run(15, 0.02f);
                Assert.False(boss.isLockNewAction);
            }
        }

        [Fact]
        public void StageThatSkipsItsFirstSlotButHasOnlyOneDrawsThatOne()
        {
            BossMain boss = Boss(false);
            // The stage asks to skip its first slot but lists only one skill. The test expects the
            // boss to draw that one skill rather than none.
            boss.GetComponent<BossCommonVer01>().RefreshAttackBox(new AttackSkillBox
            {
                isAttackModePhaseFirst = true, isIgnorePhaseFirst = true, attackSkillIndexs = new[] { 1 },
                attackSkillDaras = new[] { new AttackSkillDara { args = new float[0] } },
            });

            for (int i = 0; i < 2; i++)
            {
                // Action(-1) lets the boss draw from its attack box. Each draw should lock new
                // actions and unlock them within 55 steps of 0.02 s, which is 1.1 s, twice in a
                // row.
                boss.Action(-1);
                Assert.True(boss.isLockNewAction);
                Engine.Run(55, 0.02f);
                Assert.False(boss.isLockNewAction);
            }
        }
    }
}
