/*
 * Runs each boss and boss-part behaviour through the stepped Engine clock, mostly inside a
 * LevelScene whose builder lambda sets up enemy templates and the wave turns that spawn them.
 * Assertions read the outcome from what was spawned into the named pools, the recorded one-shot
 * sounds, enemy hit points, LevelManagerCore scores and kill counts, and the daily quest and
 * achievement counters for destroyed bosses. Templates are configured before spawning, and the
 * live copies are then found under their turns.
 */
using System.Collections.Generic;
using System.Linq;
using DalraRo.ObjectPooling;
using Elite.Data;
using NewBoss;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using ZenveZa;
using Xunit;
using static Game.Tests.LevelScene;

namespace Game.Tests
{
    public class BossTests : GameTest
    {
        /// <summary>
        /// Progress of the destroy-bosses daily quest, read after each kill to check the credit.
        /// </summary>
        static int BossQuest => DailyQuestHandler.Instance.dailyQuestImps[(int)DailyQuestType.DestroyBosses].process;
        static int BossAchievement => AchievementHandler.Instance.achievements[(int)AchievementType.DestroyBosses].numberCurrentOfAchievement;

        /// <summary>
        /// A fresh clip for each slot keeps them distinct, so assertions can tell which one was
        /// played, or played last.
        /// </summary>
        static void Sounds(LevelScene scene)
        {
            var s = scene.sound;
            (s.WarningBossShip, s.ExploseBoss, s.PlaneEnemy, s.StartLevel) = (new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip());
        }

        /// <summary>
        /// Minimum and maximum are set equal, making coin counts exact: an ordinary drop gives each
        /// coins and a boss drop gives boss coins.
        /// </summary>
        static void Gold(int each, int boss) => Make<DropGoldHandler>("Gold", init: d => (d.goldPrefab, d.mode) = (Hidden("Coin"), new DropMode { minDropEach = each, maxDropEach = each, minBossDrop = boss, maxBossDrop = boss }));
        static int Coins => Spawned("ItemPool", "Coin").Count();

        /// <summary>
        /// Finds the live enemy that a turn has spawned among its own active children, rather than
        /// the template.
        /// </summary>
        static T Turned<T>(MiniDesignEx1 turn) where T : Component => turn.GetComponentInChildren<T>();

        /// <summary>
        /// A kill in Level1 credits the boss quest and achievement by 1; the same kill in the Menu
        /// scene credits nothing.
        /// </summary>
        [Theory]
        [InlineData("Level1", 1)]
        [InlineData("Menu", 0)]
        public void AShipBossDiesAfterItsLastGunWithCreditInALevel(string sceneName, int credit)
        {
            DailyQuestHandler.Instance.OpenQuest(DailyQuestType.DestroyBosses);
            BattleShip shipTemplate = null;
            GunShip gunTemplate = null;
            MiniDesignEx1 shipTurn = null, gunTurn = null;
            var scene = new LevelScene((s, level) =>
            {
                var wave = Wave(level);
                // Ship with 100 hp and score 50, flagged as a boss that dies when all its guns
                // die.
                shipTemplate = Enemy<BattleShip>("Ship", hp: 100, score: 50);
                (shipTemplate.IsBoss, shipTemplate.DieWhenAllGunDie, shipTemplate.Warning, shipTemplate.dieExplosion) = (true, true, Hidden("Warn"), Hidden("BossBoom"));
                shipTemplate.point = Enumerable.Range(0, 3).Select(i => Make<Transform>("Point" + i, shipTemplate.transform, t => t.localPosition = new Vector3(i, 0, 0))).ToArray();
                // Starts empty; the guns spawned later register themselves, as the comparison with
                // allGun below shows.
                shipTemplate.allGun = new List<GunShip>();
                shipTurn = s.Turn(wave, shipTemplate.gameObject, 1, hp: 100);
                // Each gun has 2 hp and score 5, sits at offset (1, 0) from the ship's body at
                // angle 45, and leaves a Fire object on the ship when destroyed.
                gunTemplate = Enemy<GunShip>("Gun", hp: 2, score: 5);
                (gunTemplate.offsetToBody, gunTemplate.goc, gunTemplate.chayPrefab) = (new Vector2(1, 0), 45, Hidden("Fire").transform);
                gunTemplate._shotCtrl = gunTemplate.gameObject.AddComponent<UbhShotCtrl>();
                // The gun's shot controller does not start on its own; the test later expects it
                // to be shooting once the gun is attached.
                gunTemplate._shotCtrl.m_startOnAwake = false;
                gunTemplate._shotCtrl.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 1 });
                gunTurn = s.Turn(wave, gunTemplate.gameObject, 2);
                // The second gun spawns 1.5 seconds after the first.
                gunTurn.timeToNextEnemy = 1.5f;
            }, sceneName);
            Sounds(scene);
            Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(3, -5, 0); });
            // After 1.1 seconds only the warning is up, at (0, 4, 0) and with its sound; the ship
            // is neither alive nor counted as spawned yet.
            Engine.Run(1.1f);
            var ship = Turned<BattleShip>(shipTurn);
            Assert.Equal(new Vector3(0, 4, 0), Spawned("ItemPool", "Warn").Single().position);
            Assert.Contains(scene.sound.WarningBossShip, scene.sound.GetComponent<AudioSource>().oneShots);
            Assert.DoesNotContain(ship, LevelManager.aliveEnemy);
            Assert.False(LevelManagerCore.enemySpawned.ContainsKey("Ship"));
            // Set on the template only once the ship exists, so the guns spawned in the next 2
            // seconds are tied to this ship.
            gunTemplate.battleshipBody = ship;
            Engine.Run(2f);

            var guns = gunTurn.GetComponentsInChildren<GunShip>();
            Assert.Equal(guns, ship.allGun.ToArray());
            Assert.All(guns, g => Assert.True(g._shotCtrl.shooting));
            // Only the second gun ends at 45 degrees, and the first sits at the ship's local point
            // (1, 0) to within 0.05.
            Assert.Equal((45f, false), ((float)System.Math.Round(guns[1].transform.eulerAngles.z), System.Math.Round(guns[0].transform.eulerAngles.z) == 45));
            Assert.True(Vector3.Distance(ship.transform.TransformPoint(new Vector3(1, 0, 0)), guns[0].transform.position) < 0.05f);
            // A 2.7 damage bullet takes the ship from 100 to 98 and plays the collision sound.
            Hit(ship, Bullet(2.7f));
            Assert.Equal((98, scene.sound.vacham), (ship.currentHP, scene.LastSound));

            Engine.Run(1f);
            int Fires() => ship.GetComponentsInChildren<Transform>().Count(t => t.name == "Fire");
            // An enemy bullet is left in flight to check that the boss's death clears it.
            var bullet = EnemyBullet(1);
            Hit(guns[0], Bullet(5));
            Assert.Equal(1, Fires());
            // Killing the last gun brings the ship down: the bullet is gone, both Fire objects are
            // present, credit matches the scene and the boss explosion sound plays.
            Hit(guns[1], Bullet(5));
            Vector3 stopped = ship.transform.position;
            Assert.Equal((false, 2, credit, credit, true), (bullet.gameObject.activeSelf, Fires(), BossQuest, BossAchievement, scene.sound.GetComponent<AudioSource>().oneShots.Contains(scene.sound.ExploseBoss)));
            // The death explosions come as a timed series, 1 at once, 2 after 0.3 seconds and 3
            // after 0.8, while the ship holds its position.
            Assert.Single(Spawned("ExplosionPool", "BossBoom"));
            Engine.Run(0.3f);
            Assert.Equal((2, stopped), (Spawned("ExplosionPool", "BossBoom").Count(), ship.transform.position));
            Engine.Run(0.5f);
            Assert.Equal(3, Spawned("ExplosionPool", "BossBoom").Count());
            Engine.Run(1.25f);
            // Score 60 is the ship's 50 plus 5 for each of the two guns.
            Assert.Equal((false, 60, 1), (ship.gameObject.activeSelf, LevelManagerCore.Score, LevelManagerCore.enemyKilled["Ship"]));
            // Both Fire objects end up inactive in the explosion pool once the ship is gone.
            Assert.Equal(2, Pool("ExplosionPool").transform.Cast<Transform>().Count(t => t.name == "Fire" && !t.gameObject.activeSelf));

            ship.VoHanMau = true;
            // With VoHanMau set, Restart gives the ship int.MaxValue hit points.
            ship.Restart();
            Assert.Equal(int.MaxValue, ship.currentHP);
        }

        [Fact]
        public void ABossPlaneShowsItsBarDropsItemsAndCreditsAtZeroHp()
        {
            DailyQuestHandler.Instance.OpenQuest(DailyQuestType.DestroyBosses);
            BossPlane template = null;
            MiniDesignEx1 turn = null;
            var scene = new LevelScene((s, level) =>
            {
                template = Enemy<BossPlane>("Plane", hp: 10);
                (template.Warning, template.TypeItem, template.box) = (Hidden("Warn"), new[] { Hidden("Item") }, template.gameObject.AddComponent<CircleCollider2D>());
                template.box.enabled = false;
                // Items start dropping after 1 second and then repeat every 2.
                Set(template, "timeStartLoop", 1f);
                Set(template, "timeLoopDropItem", 2f);
                turn = s.Turn(Wave(level), template.gameObject, 1, hp: 10);
            });
            (scene.uiManager.BarBoss, scene.uiManager.HpBarBoss) = (Make<Transform>("BossBar", active: false).gameObject, Make<Image>("BossHp"));
            // The cloud pool is watched for being stopped once the boss arrives.
            var clouds = Make<PoolCloud>("Clouds");
            Gold(1, 3);
            // Timeline from the start: warning at 1.1 s with hp 10, clouds stopped and first item
            // by 2.1 s, second item by 4.1 s, boss bar shown by 5.1 s.
            Engine.Run(1.1f);
            var plane = Turned<BossPlane>(turn);
            Assert.Equal((new Vector3(0, 4, 0), 10), (Spawned("ItemPool", "Warn").Single().position, plane.currentHP));
            Engine.Run(1f);
            Assert.Equal((true, 1), (clouds.onStop, Spawned("ItemPool", "Item").Count()));
            Engine.Run(2f);
            Assert.Equal(2, Spawned("ItemPool", "Item").Count());
            Engine.Run(1f);
            Assert.True(scene.uiManager.BarBoss.activeSelf);

            Hit(plane, Bullet(4));
            plane.SendMessage("OnTriggerEnter2D", Bullet(1));
            // After these two hits the boss bar reads 0.6 of full.
            Assert.Equal(0.6f, scene.uiManager.HpBarBoss.fillAmount, 3);
            plane.SetSpeed(3);
            plane.SetBox();
            // DropStar gives the boss drop of 3 coins set by Gold(1, 3).
            plane.DropStar();
            Assert.Equal((3f, true, 3), (plane.M_SplineMove.speed, plane.box.enabled, Coins));
            var stopped = plane.transform.position;
            // After StopPath, a further frame moves nothing.
            plane.StopPath();
            Engine.Step();
            Assert.Equal(stopped, plane.transform.position);

            var bullet = EnemyBullet(1);
            // With hp forced to 0 the next hit kills: the bar hides, the stray enemy bullet is
            // cleared and the quest and achievement each gain 1.
            plane.currentHP = 0;
            plane.SendMessage("OnTriggerEnter2D", Bullet(1));
            Assert.Equal((false, false, 1, 1), (scene.uiManager.BarBoss.activeSelf, bullet.gameObject.activeSelf, BossQuest, BossAchievement));
            // While the plane is inactive its item loop makes nothing; on reactivation it adds one
            // item within 1.1 seconds, in line with the 1 second start delay.
            plane.gameObject.SetActive(false);
            Engine.Run(4f);
            Assert.Equal(2, Spawned("ItemPool", "Item").Count());
            plane.gameObject.SetActive(true);
            Engine.Run(1.1f);
            Assert.Equal(3, Spawned("ItemPool", "Item").Count());
        }

        [Fact]
        public void TheTimedBossFightPaysStarsForTheDamageAndLeavesAfterTwoMinutes()
        {
            FightBoss template = null;
            MiniDesignEx1 turn = null;
            var scene = new LevelScene((s, level) =>
            {
                // A million hp keeps the boss alive for the whole fight; its score is 9.
                template = Enemy<FightBoss>("Boss", hp: 1000000, score: 9);
                (template.Star, template.Warning, template.TypeItem, template.box) = (Hidden("Star"), Hidden("Warn"), new[] { Hidden("Item") }, template.gameObject.AddComponent<PolygonCollider2D>());
                // Stars are worth 1 as spawned; heavier damage later also yields stars of value 3.
                template.Star.AddComponent<SgkItem>().value = 1;
                // Stars start after 3 seconds and repeat every 5; items start after 4 and repeat
                // every 10.
                foreach (var (field, value) in new[] { ("timeStartLoopStar", 3f), ("timeLoopDropStar", 5f), ("timeStartLoopItem", 4f), ("timeLoopDropItem", 10f) }) Set(template, field, value);
                turn = s.Turn(Wave(level), template.gameObject, 1, hp: 1000000);
            });
            var dealt = Make<BossDamageDealt>("Dealt", init: d => d.damageText = Make<Text>("DealtText"));
            var clock = Make<TimeFightBoss>("Clock", init: t => { t.textTimePlayBoss = Make<Text>("ClockText"); Set(t, "totalTime", 130f); });
            // A leftover damage total of 77 is set to show that spawning the boss resets it to 0.
            EndBoss.takeDameBoss = 77;
            Engine.Run(1.1f);
            var boss = Turned<FightBoss>(turn);
            Assert.Equal(0, EndBoss.takeDameBoss);
            Hit(boss, Bullet(1500));
            // 1500 damage is totalled and shown as 1.5K.
            Assert.Equal((1500, "1.5K"), (EndBoss.takeDameBoss, dealt.damageText.text));
            Engine.Run(3f);
            IEnumerable<SgkItem> Stars() => Spawned("ItemPool", "Star").Select(t => t.GetComponent<SgkItem>());
            // At 4.1 seconds there is one warning, 15 stars from the first drop and no item yet.
            Assert.Equal((1, 15, 0), (Spawned("ItemPool", "Warn").Count(), Stars().Count(), Spawned("ItemPool", "Item").Count()));
            Hit(boss, Bullet(10000));
            Engine.Run(5f);
            // After 10000 more damage and 5 seconds there are 35 stars of value 1, 26 of value 3
            // and the first item.
            Assert.Equal((35, 26, 1), (Stars().Count(s => s.value == 1), Stars().Count(s => s.value == 3), Spawned("ItemPool", "Item").Count()));
            Engine.Run(5f);
            // Five seconds later one more value-1 star has come, and the clock, started from 130
            // seconds, shows 02:04.
            Assert.Equal((36, "02:04"), (Stars().Count(s => s.value == 1), clock.textTimePlayBoss.text));
            boss.SetSpeed(2);
            Assert.True(boss.box.enabled);

            // The star count is captured near the two-minute mark; no star may be added after it,
            // the boss is still active 2 seconds later and gone 3 seconds after that, having added
            // only its score of 9.
            Engine.Run(111f);
            int stars = Stars().Count();
            Engine.Run(2f);
            Assert.True(boss.gameObject.activeSelf);
            Engine.Run(3f);
            Assert.Equal((stars, false, 9), (Stars().Count(), boss.gameObject.activeSelf, LevelManagerCore.Score));
        }

        [Fact]
        public void AMultiPartBossLosesItsPartsOneByOneThenDies()
        {
            DailyQuestHandler.Instance.OpenQuest(DailyQuestType.DestroyBosses);
            MiniDesignEx1 turn = null;
            new LevelScene((s, level) =>
            {
                var boss = Enemy("Boss", score: 40);
                var controller = boss.gameObject.AddComponent<BossController>();
                controller.baseEnemy = boss;
                // Two parts, each dropping 2 stars and one item and exploding with PartBoom when
                // destroyed.
                controller.childs = Enumerable.Range(0, 2).Select(i => Make<BossChildController>("Part" + i, boss.transform, p =>
                {
                    (p.prefabExplosion, p.countSpawnStar, p.prefabStarSpawned, p.prefabItemSpawned) = (Hidden("PartBoom"), 2, Hidden("Star").transform, Hidden("Item").transform);
                    (p._eventDeadSelf, p._eventDeadGroupChildActive) = (new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent());
                })).ToList();
                controller.eventReadyFighter = new UnityEngine.Events.UnityEvent();
                turn = s.Turn(Wave(level), boss.gameObject, 1);
            });
            Engine.Run(1.1f);
            var bossController = Turned<BossController>(turn);
            var parts = bossController.childs;
            var events = new List<string>();
            // Listeners record the event order as text for the comparison below.
            parts.ForEach(p => { p._eventDeadSelf.AddListener(() => events.Add("dead " + p.name)); p._eventDeadGroupChildActive.AddListener(() => events.Add("group " + p.name)); });
            bossController.eventReadyFighter.AddListener(() => events.Add("ready"));
            Assert.All(parts, p => Assert.Same(bossController, p.bossController));

            bossController.transform.localPosition = new Vector3(3, 3, 0);
            // SetupBossAttribute moves the boss back to local zero; two AddBossChildActive calls
            // count 2 live parts, and AllBossChildNotReady hides them.
            bossController.SetupBossAttribute();
            bossController.AddBossChildActive();
            bossController.AddBossChildActive();
            bossController.AllBossChildNotReady();
            Assert.Equal((Vector3.zero, 2, false), (bossController.transform.localPosition, bossController.CountBossChildActive, parts[1].gameObject.activeSelf));
            bossController.AllBossChildReady();
            // Part 0 gets 5 hp and part 1 gets 0.
            parts[0].SetupHPBossChild(5);
            parts[1].SetupHPBossChild(0);
            bossController.ReadyFighter();

            // A 3 damage hit leaves part 0 alive with a spark; the second takes its 5 hp past
            // zero, drops its 2 stars and item and leaves 1 active part.
            parts[0].SendMessage("OnTriggerEnter2D", Bullet(3));
            Assert.Equal((true, 1), (parts[0].gameObject.activeSelf, Spawned("ExplosionPool", "Spark").Count()));
            parts[0].SendMessage("OnTriggerEnter2D", Bullet(3));
            Assert.Equal((false, 1, 2, 1), (parts[0].gameObject.activeSelf, bossController.CountBossChildActive, Spawned("ItemPool", "Star").Count(), Spawned("ItemPool", "Item").Count()));
            // The skill message, a text payload, finishes part 1; the recorded order shows the
            // remaining part's group event firing before its own death event.
            parts[1].SendMessage("GetDamageSkill", "0000150 sweep");
            Assert.Equal(new[] { "ready", "dead Part0", "group Part1", "dead Part1" }, events);
            Assert.Equal(2, Spawned("ExplosionPool", "PartBoom").Count());

            // BossDead credits the quest and achievement once and hides the boss without adding
            // its score of 40.
            bossController.BossDead();
            Assert.Equal((1, 1, 0, false), (BossQuest, BossAchievement, LevelManagerCore.Score, bossController.gameObject.activeSelf));
        }

        [Fact]
        public void TheBossMovesStraightPingPongsAndWandersWithinBoundsAndAmongPoints()
        {
            // Speed 2, a delay pair of 0.5 for wandering within bounds and zero for collected
            // points; the collection holds two points, at (-2, 1) and (2, 1).
            var boss = Make<BossController>("Boss", init: b =>
            {
                (b.speedMovement, b.childs, b.delayNextPosRandomBound, b.delayNextPosInCollect) = (2, new List<BossChildController>(), new Vector2(0.5f, 0.5f), Vector2.zero);
                b.collectPointRandom = new[] { Make<Transform>("Points", b.transform, c => { foreach (float x in new[] { -2f, 2f }) Make<Transform>("P", c, p => p.localPosition = new Vector3(x, 1, 0)); }) };
            });
            Transform t = boss.transform;
            // At speed 2 a move to x = 4 is halfway after 1 second and done after 2.1.
            boss.MovementX(4);
            Engine.Run(1f);
            Assert.Equal(2f, t.localPosition.x, 1);
            Engine.Run(1.1f);
            Assert.Equal(4f, t.localPosition.x, 3);

            var ys = new List<float>();
            // Ping-pong in y with amplitude 1 reaches +1 and -1 within 150 frames, to two
            // decimals.
            boss.MovementPingPongY(1);
            for (int i = 0; i < 150; i++, Engine.Step()) ys.Add(t.localPosition.y);
            Assert.Equal((1f, -1f), ((float)System.Math.Round(ys.Max(), 2), (float)System.Math.Round(ys.Min(), 2)));

            var seen = new List<Vector3>();
            // Bounded wandering stays within ±3 once the first 300 frames have passed, and some
            // consecutive frames are identical, which is the pause between targets.
            boss.MovementRandomInBound(3);
            for (int i = 0; i < 600; i++, Engine.Step()) seen.Add(t.localPosition);
            Assert.All(seen.Skip(300), p => Assert.True(System.Math.Abs(p.x) <= 3.001f && System.Math.Abs(p.y) <= 3.001f));
            Assert.Contains(seen.Zip(seen.Skip(1), (a, b) => a == b), still => still);

            // With the x-axis flag on, wandering leaves y unchanged.
            boss.isMoveRandomXAxisInBound = true;
            boss.MovementRandomInBound(3);
            float y = t.localPosition.y;
            Engine.Run(3f);
            Assert.Equal(y, t.localPosition.y);

            boss.isMoveRandomXAxisInBound = false;
            // Wandering among collected points reaches each of the two points within 900 frames;
            // positions are compared as printed text.
            boss.MovementRandomWithCollect(0);
            var points = new HashSet<string>();
            for (int i = 0; i < 900; i++, Engine.Step()) points.Add(t.localPosition.ToString());
            Assert.Contains("(-2.0, 1.0, 0.0)", points);
            Assert.Contains("(2.0, 1.0, 0.0)", points);
            // ForceQuitTweenPingPong leaves the boss where it is for the following second.
            boss.ForceQuitTweenPingPong();
            Vector3 end = t.localPosition;
            Engine.Run(1f);
            Assert.Equal(end, t.localPosition);
        }

        [Fact]
        public void DragonFlyHooksSwitchItsBoxLayersPathDropsAndDeath()
        {
            var scene = new PlayerScene();
            Gold(1, 3);
            // Under Gold(1, 3) each ordinary drop is worth 1 coin; hp is 5 of 5.
            var dragon = Make<DragonFly>("Dragon", init: d => (d.anim, d.box, d.sprite, d.currentHP, d.maxHP) = (d.gameObject.AddComponent<Animator>(), d.gameObject.AddComponent<PolygonCollider2D>(), d.gameObject.AddComponent<SpriteRenderer>(), 5, 5));
            dragon.M_SplineMove.SetPath(scene.path);
            Engine.Step();
            dragon.SetAnim("a");
            dragon.SetAnimSubMain("b");
            dragon.SetSpeed(3);
            // SetStartBoxLayer turns the box off and puts the sprite at order 9; SetBoxLayer turns
            // it on, moves it to order 15 and tags the dragon Enemy.
            dragon.SetStartBoxLayer();
            Assert.Equal((true, true, 3f, false, 9), (dragon.anim.GetBool("a"), dragon.anim.GetBool("b"), dragon.M_SplineMove.speed, dragon.box.enabled, dragon.sprite.sortingOrder));
            dragon.SetBoxLayer();
            Assert.Equal((true, 15, "Enemy"), (dragon.box.enabled, dragon.sprite.sortingOrder, dragon.tag));
            dragon.HideBox();
            Assert.False(dragon.box.enabled);
            dragon.ShowBox();
            Assert.True(dragon.box.enabled);

            // TimePause(1) freezes movement along the path for 1 second: unchanged at 0.9 seconds,
            // moving again by 1.1.
            dragon.TimePause(1);
            float y = dragon.transform.position.y;
            Engine.Run(0.9f);
            Assert.Equal(y, dragon.transform.position.y);
            Engine.Run(0.2f);
            Assert.NotEqual(y, dragon.transform.position.y);

            // The two star drops give one coin each, 2 in all, alongside the dropped item and the
            // started shot controller.
            dragon.DropStar(null);
            dragon.DropRandomStar();
            dragon.DropItem(Hidden("Item"));
            var shots = dragon.gameObject.AddComponent<UbhShotCtrl>();
            shots.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 1 });
            dragon.EnemyBomShoot(shots);
            Assert.Equal((2, 1, true), (Coins, Spawned("ItemPool", "Item").Count(), shots.shooting));

            // Another live enemy with 1000 hp is registered so the bomb has a target.
            var enemy = Make<BaseEnemy1943>("Other", init: e => e.currentHP = 1000);
            LevelManager.aliveEnemy.Add(enemy);
            var dying = Make<DragonFly>("Dying", init: d => d.currentHP = 5);
            Engine.Step();
            // The bomb brings that enemy from 1000 to 500 within 0.2 seconds.
            dying.EnemyBombTakeDame();
            Engine.Run(0.2f);
            Assert.Equal(500, enemy.currentHP);
            // SetMiniBossDie zeroes hp and spawns the wreck into the enemy pool at (0.64, 0, 0).
            dying.SetMiniBossDie(Hidden("Wreck"));
            Assert.Equal((0, new Vector3(0.64f, 0, 0)), (dying.currentHP, Spawned("EnemyPool", "Wreck").Single().position));
        }

        [Fact]
        public void BossChildrenSteerTowardTheirMarksThenThePlayer()
        {
            new LevelScene();
            var player = Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(0, -6, 0); });
            T Child<T>(string id) where T : BaseEnemy1943 => Make<T>(id, init: c => { c.ID = id; c.currentHP = 5; c.gameObject.AddComponent<Rigidbody2D>(); c.gameObject.AddComponent<Animator>(); });
            var rotate = Make<DragonRotate>("Rotate", init: d => (d.anim, d.trail) = (d.gameObject.AddComponent<Animator>(), Make<Transform>("Trail", d.transform, active: false).gameObject));
            var boss2 = Child<EnemyChidBoss2>("Boss2");
            (boss2.speed, boss2.anim) = (2, boss2.GetComponent<Animator>());
            var follower = Child<EnemyChildBoss5>("FollowPlaneShip");
            // The two EnemyChildBoss5 objects differ only by ID, yet animate differently below.
            var enemy39 = Child<EnemyChildBoss5>("Enemy39");
            foreach (var c in new[] { follower, enemy39 }) (c.speed, c.anim) = (2, c.GetComponent<Animator>());
            Engine.Step();
            rotate.M_SplineMove.speed = 1;
            // SetChangeAction sets the fly flag, raises path speed from 1 to 3 and shows the
            // trail; disabling the object hides the trail again.
            rotate.SetChangeAction();
            Assert.Equal((true, 3f, true), (rotate.anim.GetBool("fly"), rotate.M_SplineMove.speed, rotate.trail.activeSelf));
            rotate.gameObject.SetActive(false);
            Assert.False(rotate.trail.activeSelf);

            // Boss2 is still at rest at 0.15 s, heads upward by 1.15 s and downward toward the
            // player at (0, -6) by 4.15 s, in its Turn state.
            Engine.Run(0.15f);
            Assert.Equal(Vector2.zero, boss2.GetComponent<Rigidbody2D>().velocity);
            Engine.Run(1f);
            Assert.True(boss2.GetComponent<Rigidbody2D>().velocity.y > 1f, "heads up to its mark");
            Engine.Run(3f);
            Assert.True(boss2.GetComponent<Rigidbody2D>().velocity.y < -1f, "heads down to the player");
            Assert.Equal("Turn", boss2.anim.currentState);
            // Enemy39 moves to State1 and then State2 while FollowPlaneShip stays in Fly.
            Assert.Equal(("Fly", "Fly"), (follower.anim.currentState, enemy39.anim.currentState));
            Engine.Run(1f);
            Assert.Equal("State1", enemy39.anim.currentState);
            Engine.Run(0.5f);
            Assert.Equal(("State2", "Fly"), (enemy39.anim.currentState, follower.anim.currentState));
        }

        [Fact]
        public void DragonPlanesDieOnTimeWheelAboutThePlayerAndHome()
        {
            EnemyDragonFL Dragon(string id, int hp = 5) => Make<EnemyDragonFL>(id, init: d => { d.ID = id; d.currentHP = hp; d.gameObject.AddComponent<Rigidbody2D>(); d.gameObject.AddComponent<Animator>(); });
            MiniDesignEx1 turn = null;
            var jetScene = new LevelScene((s, level) =>
            {
                // The jet template is inactive and scores 4.
                var jet = Make<EnemyDragonFL>("EnemyJetPlane", active: false, init: d => { d.ID = "EnemyJetPlane"; d.score = 4; d.gameObject.AddComponent<Rigidbody2D>(); d.gameObject.AddComponent<Animator>(); });
                turn = s.Turn(Wave(level), jet.gameObject, 1);
            });
            Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(0, -6, 0); });
            Gold(1, 1);
            Engine.Run(1.1f);
            var jetPlane = Turned<EnemyDragonFL>(turn);
            // Still active 7.9 seconds in and gone by 8.1, adding its score of 4.
            Engine.Run(6.8f);
            Assert.True(jetPlane.gameObject.activeSelf);
            Engine.Run(0.2f);
            Assert.Equal((false, 4), (jetPlane.gameObject.activeSelf, LevelManagerCore.Score));

            var wheeler = Dragon("Wheeler");
            wheeler.M_SplineMove.SetPath(jetScene.path);
            Engine.Step();
            // After JetPlaneFollowPlayer the body moves along its right vector at speed 5 while
            // turning; velocities are compared as text, so only to the printed precision.
            wheeler.JetPlaneFollowPlayer();
            Engine.Step();
            var body = wheeler.GetComponent<Rigidbody2D>();
            Assert.Equal(((Vector2)(wheeler.transform.right * 5f)).ToString(), body.velocity.ToString());
            Assert.NotEqual(0f, body.angularVelocity);
            // Its animator reaches State1 by 1.3 seconds and State2 by 1.7, and then it moves at
            // speed 5 along its right vector again.
            Engine.Run(1.3f);
            Assert.Equal("State1", wheeler.GetComponent<Animator>().currentState);
            Engine.Run(0.4f);
            Assert.Equal("State2", wheeler.GetComponent<Animator>().currentState);
            Engine.Run(0.5f);
            Assert.Equal(((Vector2)(wheeler.transform.right * 5f)).ToString(), body.velocity.ToString());

            var son = Dragon("Son");
            Engine.Step();
            // EnemyPlaneSon sends the dragon down its own up axis at speed 5 within half a second.
            son.EnemyPlaneSon();
            Engine.Run(0.5f);
            Assert.Equal(((Vector2)(son.transform.up * -5f)).ToString(), son.GetComponent<Rigidbody2D>().velocity.ToString());
            son.SetAnimFL("go");
            // One ordinary drop gives 1 coin under Gold(1, 1).
            son.DropStar(null);
            Assert.Equal((true, 1), (son.GetComponent<Animator>().GetBool("go"), Coins));
        }

        [Fact]
        public void GunsAnimateOnTimeAndLasersAlternateWithTheirWarnings()
        {
            new LevelScene();
            // GunEnemy with a 1 second delay, expected to be in its Gun state by the end.
            var gun = Make<GunEnemy>("Gun", init: g => { g.timeDelay = 1; g.gameObject.AddComponent<Animator>(); });
            // Shooting doesn't start on Awake but after a 1 second delay.
            var shots = Make<UbhShotCtrl>("Shots", init: c => { (c.m_startOnAwake, c.m_startOnAwakeDelay) = (false, 1f); c.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 0.5f }); });
            var mini = Make<PlayAnimationGunMiniBoss1>("Mini", init: m => (m.anim, m.isEnemyMain, m.ubhShotCtrl) = (m.gameObject.AddComponent<Animator>(), true, shots));
            GameObject Beam(string name) => Make<Transform>(name, active: false).gameObject;
            var laser = Make<LaserGunController>("Laser", init: l => (l.laserType1, l.laserType2, l.laserWarning1, l.laserWarning2, l.damage, l.timeStart) = (Beam("L1"), Beam("L2"), Beam("W1"), Beam("W2"), 35, 1));
            // Reads warning 1, laser 1, warning 2 and laser 2 as a four-digit on/off string.
            string Beams() => string.Concat(new[] { laser.laserWarning1, laser.laserType1, laser.laserWarning2, laser.laserType2 }.Select(o => o.activeSelf ? "1" : "0"));
            var timeline = new List<string>();
            int shootTriggers = 0;
            // Samples at 0.52 seconds and then every second, clearing the shoot trigger after each
            // read so that each sample counts a fresh trigger.
            for (int i = 0; i < 9; i++)
            {
                Engine.Run(i == 0 ? 0.52f : 1f);
                timeline.Add(Beams());
                if (mini.anim.GetBool("shoot")) { shootTriggers++; mini.anim.ResetTrigger("shoot"); }
            }
            Assert.Equal("Gun", gun.GetComponent<Animator>().currentState);
            Assert.Equal(35, LaserGunController.damageLaser);
            // The cycle shows warning 1 alone, then with laser 1, laser 1 alone, the same for pair
            // 2, then all off, and it restarts after seven samples; damage 35 also shows in the
            // static damageLaser.
            Assert.Equal(new[] { "0000", "1000", "1100", "0100", "0010", "0011", "0001", "0000", "1000" }, timeline);
            // The mini-boss gun set the shoot trigger in every one of the nine samples, and once
            // inactive it sets no more.
            Assert.Equal(9, shootTriggers);
            mini.gameObject.SetActive(false);
            mini.anim.ResetTrigger("shoot");
            Engine.Run(1f);
            Assert.False(mini.anim.GetBool("shoot"));
        }

        [Fact]
        public void AMiniBossWreckPlaysThenExplodesBackIntoThePool()
        {
            new LevelScene();
            var prefab = Hidden("Wreck").AddComponent<MiniBossDie>();
            (prefab.Explose, prefab.anim) = (Hidden("Blast"), prefab.gameObject.AddComponent<Animation>());
            // Spawning the wreck plays its animation once; it is still up at 1.15 seconds and back
            // in the pool by 1.25 with one blast spawned.
            var wreck = Pool("EnemyPool").Spawn(prefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent<MiniBossDie>();
            Assert.Equal(1, wreck.anim.timesPlayed);
            Engine.Run(1.15f);
            Assert.True(wreck.gameObject.activeSelf);
            Engine.Run(0.1f);
            Assert.Equal((false, 1), (wreck.gameObject.activeSelf, Spawned("ExplosionPool", "Blast").Count()));
            // The pool hands out the same wreck again, so its play count rises to 2.
            Pool("EnemyPool").Spawn(prefab.gameObject, Vector3.zero, Quaternion.identity);
            Assert.Equal(2, wreck.anim.timesPlayed);
        }

        [Fact]
        public void TheShipCutSceneExplodesAndSailsAway()
        {
            var scene = new LevelScene();
            Sounds(scene);
            // This local Hidden shadows the shared one and makes plain inactive objects.
            GameObject Hidden(string name) => Make<Transform>(name, active: false).gameObject;
            var ship = Make<Ship>("Ship", init: s =>
            {
                (s.Ex1, s.Ex2, s.endPoint) = (Hidden("Ex1"), Hidden("Ex2"), new Vector3(0, -10, 0));
                (s.point1, s.point2, s.point3) = (Make<Transform>("P1", s.transform), Make<Transform>("P2", s.transform), Make<Transform>("P3", s.transform));
                (s.partical1, s.partical2, s.partical3, s.tauvo) = (Hidden("Fx1"), Hidden("Fx2"), Hidden("Fx3"), Hidden("Wreck"));
            });
            var sounds = scene.sound.GetComponent<AudioSource>().oneShots;
            // Timeline: plane sound by 5.05 s, first explosion at 8.05 s with particle 1 off, two
            // Ex2 explosions with particle 2 and the wreck on by 8.65, particle 3 and the
            // start-level sound by 8.85, then sailing toward y = -10 and gone by 17.35.
            Engine.Run(5.05f);
            Assert.Equal(scene.sound.PlaneEnemy, sounds.Last());
            Engine.Run(3f);
            Assert.Equal((1, false), (Spawned("ExplosionPool", "Ex1").Count(), ship.partical1.activeSelf));
            Engine.Run(0.6f);
            Assert.Equal((2, true, true, false), (Spawned("ExplosionPool", "Ex2").Count(), ship.partical2.activeSelf, ship.tauvo.activeSelf, ship.partical3.activeSelf));
            Engine.Run(0.2f);
            Assert.Equal((true, scene.sound.StartLevel), (ship.partical3.activeSelf, sounds.Last()));
            Engine.Run(4.5f);
            Assert.InRange(ship.transform.position.y, -9.9f, -1f);
            Engine.Run(4f);
            Assert.False(ship.gameObject.activeSelf);
        }

        [Fact]
        public void TheWarningStripScrollsLeftAndWrapsRight()
        {
            var strip = Make<RepeatWarningBoss>("Strip", init: r =>
            {
                (r.groundCollider, r.rb2d, r.speed, r.saiso) = (r.gameObject.AddComponent<BoxCollider2D>(), r.gameObject.AddComponent<Rigidbody2D>(), 4, 1.5f);
                r.groundCollider.size = new Vector2(2, 1);
                r.transform.position = new Vector3(-3.1f, 0, 0);
            });
            Engine.Step();
            // At speed 4 it moves left at 4 units per second; starting at x = -3.1 with a collider
            // 2 wide and saiso 1.5, it jumps 6 to the right, to 2.9, in one frame.
            Assert.Equal((new Vector2(-4, 0), 2.9f), (strip.rb2d.velocity, (float)System.Math.Round(strip.transform.position.x, 3)));
        }

        [Fact]
        public void TheBossBulletPoolMakesFiftyAndTakesOneBack()
        {
            var bullet = Hidden("BossBullet");
            bullet.AddComponent<PoolObjectBoss>().bullet = Hidden("Spark");
            var pool = Make<PoolObjectBoss>("BossPool", init: p => p.bullet = bullet);
            // The pool for the bullet prefab is created with 50 inactive copies as the object
            // wakes.
            Assert.True(GameObjectPooler.TryGetPoolForPrefab(bullet, out GameObjectPool bullets));
            Assert.Equal(50, bullets.InactiveInstances.Count());
            // Spawn and DeSpawn are non-public instance methods, so reflection calls them: one
            // copy becomes active and is then handed back, leaving 50 inactive again.
            typeof(PoolObjectBoss).GetMethod("Spawn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(pool, null);
            var spawned = bullets.ActiveInstances.Single();
            Assert.True(spawned.activeSelf);
            var recycler = spawned.GetComponent<PoolObjectBoss>();
            typeof(PoolObjectBoss).GetMethod("DeSpawn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(recycler, null);
            Assert.Equal((false, 50), (spawned.activeSelf, bullets.InactiveInstances.Count()));
        }
    }
}
