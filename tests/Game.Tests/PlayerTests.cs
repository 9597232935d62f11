/*
 * Exercises the player's plane and the objects around it in play: movement and controls, weapons
 * and skills, bullets, pickups, the HUD, the backup popup after death, and a few scene helpers.
 * Each test builds its own scene, usually a PlayerScene or a bare LevelScene. It then advances the
 * engine with Step for one update or Run for a span of seconds, and asserts on positions, hit
 * points, HUD texts and pool contents. The helpers at the top reach the plane through the static
 * Player, hold the pointer for one step, register enemies in the list that all-enemy attacks use,
 * and deliver an enemy bullet to the hit box.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using I2.Loc;
using TwoDLaserPack;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenveZa;
using ZenveZa.Demo;
using ZenveZa.QuickAccess;
using Xunit;
using static Game.Tests.LevelScene;

namespace Game.Tests
{
    public class PlayerTests : GameTest
    {
        static Vector3 PlanePosition => Player.transform.position;

        /// <summary>
        /// The button stays down between calls, so a run of Press calls reads as one drag until
        /// SetMouse(false) releases it.
        /// </summary>
        static void Press(float x, float y)
        {
            Engine.SetMouse(true, new Vector2(x, y));
            Engine.Step();
        }

        static BaseEnemy1943 AliveEnemy(int hp)
        {
            // Current and max HP are both set to hp. The enemy is added to
            // LevelManager.aliveEnemy, the list the skill, sweep and bomb tests expect their
            // damage to reach.
            var enemy = Make<BaseEnemy1943>("Enemy", init: e => e.currentHP = e.maxHP = hp);
            LevelManager.aliveEnemy.Add(enemy);
            return enemy;
        }

        /// <summary>
        /// Sends the enemy bullet's collider to BulletCheck as a trigger entry, the call a physics
        /// contact would make; power is the bullet's damage.
        /// </summary>
        static void HitPlane(float power) => Player.transform.Find("BulletCheck").SendMessage("OnTriggerEnter2D", EnemyBullet(power).GetComponent<Collider2D>());

        [Fact]
        public void DraggingMovesThePlaneByTheFingersMoveScaledBySensitivityWithinTheView()
        {
            new PlayerScene();
            Engine.Step();
            // The first press at screen centre only anchors the drag, and the plane stays at the
            // origin.
            Press(540, 960);
            Assert.Equal(Vector3.zero, PlanePosition);
            // A 135-pixel move right is expected to give 1.125 units times the default factor
            // 1.25.
            Press(675, 960);
            Assert.Equal(1.125f * 1.25f, PlanePosition.x, 4);
            // After sensitivity 4, the next 135 pixels add 1.125 × 2, so the total is 1.125 ×
            // (1.25 + 2) = 1.125 × 3.25.
            SettingHandler.Instance.ChangeSensivity(4);
            Press(810, 960);
            Assert.Equal(1.125f * 3.25f, PlanePosition.x, 4);
            // A drag far past the bottom-right corner leaves the plane at (4.5, -7.4), its limit
            // inside the view.
            Press(1080, 0);
            Assert.Equal((4.5f, -7.4f), ((float)System.Math.Round(PlanePosition.x, 3), (float)System.Math.Round(PlanePosition.y, 3)));
        }

        [Fact]
        public void TheDirectControlPutsThePlaneUnderTheFingerUnlessThePressBeganOverUI()
        {
            new PlayerScene();
            Engine.Step();
            // With Direct control the plane jumps to the finger's world point: a press at (540,
            // 1440) lands it at (0, 3, 0).
            SettingHandler.Instance.ChangeControlType(ControlType.Direct);
            Press(540, 1440);
            Assert.Equal(new Vector3(0, 3, 0), PlanePosition);

            Make<EventSystem>("EventSystem");
            // Releasing first makes the next press a new one. That press begins over UI, so it
            // must not pull the plane back to the centre.
            Engine.SetMouse(false, Vector2.zero);
            Engine.Step();
            Engine.SetPointerOverUI(true);
            Press(540, 960);
            Press(540, 960);
            Assert.Equal(new Vector3(0, 3, 0), PlanePosition);
        }

        [Fact]
        public void LockedMovementIgnoresDragsAndAutoMoveGetsThereLockedThenRestoresIt()
        {
            new PlayerScene();
            var text = Make<Text>("Speed");
            // The tester's buttons step the shown speed by 10, from 200 to 210 and back.
            var tester = Make<TestSpeedPlayer>("Tester", init: t => (t.text, t.btnIncrease, t.btnDecrease) = (text, Make<Button>("Plus"), Make<Button>("Minus")));
            Engine.Step();
            // While LockMove is set, drags leave the plane at the origin.
            Player.Move.LockMove = true;
            Press(540, 960);
            Press(1000, 960);
            Assert.Equal(Vector3.zero, PlanePosition);

            Player.Move.LockMove = false;
            // AutoMove sets the lock itself: clearing LockMove right after still finds it set half
            // a second later. A second AutoMove of 0.5 s ends with the plane at (2, 2) and the
            // lock released.
            Player.Move.AutoMove(new Vector2(2, 2), 1);
            Player.Move.LockMove = false;
            Engine.Run(0.5f);
            Assert.True(Player.Move.LockMove);
            Player.Move.AutoMove(new Vector2(2, 2), 0.5f);
            Engine.Run(0.55f);
            Assert.Equal((new Vector3(2, 2, 0), false), (PlanePosition, Player.Move.LockMove));

            tester.btnIncrease.onClick.Invoke();
            Assert.Equal("210", text.text);
            tester.btnDecrease.onClick.Invoke();
            Assert.Equal("200", text.text);
        }

        [Theory]
        [InlineData("Level1", 200)]
        [InlineData("Demo", 8)]
        public void TheLaserAttackOpensSlotsOneAndThreeAndItsSkillHitsEveryEnemy(string scene, int skillPower)
        {
            new LevelScene(scene: scene);
            var laser = Make<PlayerAttackLaser>("Laser", init: l => l.weaponSystem = Enumerable.Range(0, 5).Select(i => Make<Transform>("Slot" + i, l.transform).gameObject).ToArray());
            // At 2.9 s every slot is still on; 0.2 s later only slots 1 and 3 stay active.
            Engine.Run(2.9f);
            Assert.All(laser.weaponSystem, slot => Assert.True(slot.activeSelf));
            Engine.Run(0.2f);
            Assert.Equal(new[] { false, true, false, true, false }, laser.weaponSystem.Select(s => s.activeSelf));

            // The skill takes skillPower off the registered enemy (200 in Level1, 8 in Demo) and
            // clears the enemy bullet on screen.
            var enemy = AliveEnemy(1000);
            var bullet = EnemyBullet(1);
            laser.UseSkill();
            Assert.Equal((1000 - skillPower, false), (enemy.currentHP, bullet.gameObject.activeSelf));
        }

        [Fact]
        public void TheShootingLockReachesTheExtraGunTheWingmanAndTheGuns()
        {
            var scene = new PlayerScene();
            var extra = Make<GunExtra>("Extra", init: g => g.Gun = Make<Transform>("Gun", g.transform).gameObject);
            var wingman = Make<WingmanAttack>("WingmanGuns", init: w => w.weap1 = Make<WeaponSystem>("Gun1", w.transform, g => g.gameObject.AddComponent<UbhShotCtrl>()));
            // The extra gun starts off, and by 1.05 s it is on and the wingman is auto-firing.
            Assert.False(extra.Gun.activeSelf);
            Engine.Run(1.05f);
            Assert.Equal((true, true), (extra.Gun.activeSelf, wingman.weap1.autoFire));

            // LockShot stops the plane's own gun at once; the extra gun and the wingman follow
            // within a second.
            Player.Attack.LockShot = true;
            Assert.False(scene.state.GetComponentInChildren<UbhShotCtrl>().shooting);
            Engine.Run(1f);
            Assert.Equal((false, false), (extra.Gun.activeSelf, wingman.weap1.autoFire));
        }

        [Fact]
        public void PlayerBulletsStopAtTheWallAndEnemyBulletsAreListedUntilTheyExplode()
        {
            new LevelScene();
            var shot = Bullet(1);
            // The wall takes the player shot as a trigger entry and deactivates it.
            Make<DestroyBulletPlayer>("Wall").SendMessage("OnTriggerEnter2D", shot);
            Assert.False(shot.gameObject.activeSelf);

            var bullet = EnemyBullet(1);
            // Enemy bullets join onScreenBulletList when spawned and leave it when they explode,
            // which also spawns one Spark.
            Assert.Contains(bullet, PlayerAttack.onScreenBulletList);
            bullet.Explosion();
            Assert.Equal((false, 1), (bullet.gameObject.activeSelf, Spawned("ExplosionPool", "Spark").Count()));
            Assert.DoesNotContain(bullet, PlayerAttack.onScreenBulletList);
        }

        [Theory]
        [InlineData("Level1", 100 * 1.4f, 1.2f)]
        [InlineData("Demo", 12f, 1f)]
        [InlineData("Menu", 140f, 1.1f)]
        public void TheRocketBlastTakesItsPowerAndSizeFromTheUpgrades(string scene, float power, float scale)
        {
            // Rocket level 4 is saved before the scene loads. Power is 100 × 1.4 = 140 in Level1
            // and Menu but 12 in Demo. Scale is 1.2 in Level1 and 1 in Demo, and only in Menu does
            // it match the last value passed to OnChange, 1.1.
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Rocket, 4);
            SceneManager.LoadScene(scene);
            Engine.Step();
            var rocket = Make<RocketExplosion>("Rocket");
            PlayerAttackPreview.OnChange?.Invoke(1.3f);
            PlayerAttackPreview.OnChange?.Invoke(1.1f);
            // Floats are compared to within 1e-3 by the comparer at the end of the class.
            Assert.Equal((power, scale), (rocket.Power, rocket.transform.localScale.x), new ToleranceComparer());
        }

        [Fact]
        public void EveryLaserInTheSceneHitsTheEnemyUntilItIsDead()
        {
            new LevelScene();
            // Two lasers on one enemy with 12 HP: 0.3 s leaves 2 (10 lost) and another 0.25 s
            // leaves -3 (5 more). Once it is dead, resetting HP to 10 shows that no laser hits it
            // over the next second.
            var lasers = Enumerable.Range(0, 2).Select(i => Make<LineBasedLaser>("Laser" + i)).ToArray();
            var enemy = Make<BaseEnemy1943>("Enemy", init: e => e.currentHP = 12);
            Make<PlayerDameLaze>("Hit", enemy.transform, h => { h.m_BaseEnemy = enemy; h.gameObject.AddComponent<BoxCollider2D>(); });
            Engine.Run(0.3f);
            Assert.Equal(2, enemy.currentHP);
            Engine.Run(0.25f);
            Assert.Equal(-3, enemy.currentHP);
            Engine.Run(0.25f);
            enemy.currentHP = 10;
            Engine.Run(1f);
            Assert.Equal(10, enemy.currentHP);
        }

        [Fact]
        public void TheWeaponPreviewPlaysTheRanksPatternAndFollowsAnUpgrade()
        {
            SceneManager.LoadScene("Menu");
            Engine.Step();
            // Level 6 is saved before the preview exists. Single further down shows that none of
            // this setup raises OnChange.
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Rocket, 6);
            var radius = Listen(typeof(PlayerAttackPreview), nameof(PlayerAttackPreview.OnChange));
            var preview = Make<PlayerAttackPreview>("Preview", init: p =>
            {
                p.type = AdvancedKind.Rocket;
                p.fxItem = Make<Transform>("Fx", p.transform, active: false).gameObject;
                Set(p, "_controls", Enumerable.Range(0, 3).Select(i => Make<UbhShotCtrl>("Rank" + i, p.transform, c =>
                {
                    // Ranks do not start on Awake; the preview picks which one shoots.
                    c.m_startOnAwake = false;
                    c.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 1 });
                })).ToArray());
            });
            var controls = (UbhShotCtrl[])Get(preview, "_controls");
            Engine.Step();
            Engine.Step();
            // Rank 1 starts shooting only on the third step after creation.
            Assert.False(controls[1].shooting);
            Engine.Step();
            Assert.True(controls[1].shooting);

            // Moving to level 12 and calling UpgradeBullet hides rank 1, starts rank 2 and shows
            // the effect, which is gone within 0.5 s. OnChange fires once, with the level-12
            // rocket radius.
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Rocket, 12);
            preview.UpgradeBullet();
            Engine.Step();
            Engine.Step();
            Assert.Equal((false, true, true), (controls[1].gameObject.activeSelf, controls[2].shooting, preview.fxItem.activeSelf));
            Assert.Equal(RocketWeaponSheet.Get(12).radius, (float)radius.Single()[0]);
            Engine.Run(0.5f);
            Assert.False(preview.fxItem.activeSelf);
        }

        [Fact]
        public void StarsDriftFallHomeAndCountOnTheHitBox()
        {
            var scene = new PlayerScene();
            var prefab = Hidden("Star").AddComponent<Stars>();
            prefab.value = 3;
            Engine.Step();
            // Stars come from ItemPool at (0, 5, 0). In the first second they drift within 1.01 of
            // the spawn point, and in the next they fall about 0.5.
            Transform Spawn() => Pool("ItemPool").Spawn(prefab.gameObject, new Vector3(0, 5, 0), Quaternion.identity);
            var star = Spawn();
            Engine.Run(1f);
            Assert.True(Vector3.Distance(star.position, new Vector3(0, 5, 0)) <= 1.01f);
            Vector3 drifted = star.position;
            Engine.Run(1f);
            Assert.Equal(drifted.y - 0.5f, star.position.y, 1);

            // A stay inside ItemCheck pulls the star 3.2 to 3.35 units closer to the plane in 0.5
            // s.
            star.SendMessage("OnTriggerStay2D", Player.transform.Find("ItemCheck").GetComponent<Collider2D>());
            float before = Vector3.Distance(star.position, PlanePosition);
            Engine.Run(0.5f);
            Assert.InRange(before - Vector3.Distance(star.position, PlanePosition), 3.2f, 3.35f);

            // Touching BulletCheck counts the prefab's value 3 on the HUD and deactivates the
            // star, whose own value then reads 1.
            star.SendMessage("OnTriggerEnter2D", Player.transform.Find("BulletCheck").GetComponent<Collider2D>());
            Assert.Equal(("3", false, 1), (scene.hud.starText.text, star.gameObject.activeSelf, star.GetComponent<Stars>().value));
            var lost = Spawn();
            // A star lost to the DeadZone is deactivated without adding to the count.
            lost.SendMessage("OnTriggerEnter2D", Collider("DeadZone"));
            Assert.Equal((3, false), (Player.State.Star, lost.gameObject.activeSelf));
        }

        [Fact]
        public void TheItemBoxTurnsToTheNextItemAfterEnoughHitsAndGivesItOnTheHitBox()
        {
            new PlayerScene();
            // Fall speed 1, two bullets per change, and three gems worth 2, 5 and 7.
            var prefab = Hidden("Box").AddComponent<Item>();
            (prefab.speed, prefab.numberBulletToChangeItem, prefab.animator, prefab.vongtrong) = (1, 2, prefab.gameObject.AddComponent<Animator>(), prefab.gameObject.AddComponent<Image>());
            prefab.listItem = new[] { 2, 5, 7 }.Select(gem => Make<SgkItem>("Gem" + gem, prefab.transform, i => (i.itemType, i.value) = (ItemType.Gem, gem))).ToArray();
            Engine.Step();
            var box = Pool("ItemPool").Spawn(prefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent<Item>();
            // The starting index is read rather than assumed; the next one is (first + 1) % 3.
            int first = box.animator.GetInteger("Index");
            Engine.Run(1f);
            // Speed 1 for one second moves the box from y = 0 to y = -1.
            Assert.Equal(-1f, box.transform.position.y, 2);

            // Two hits fill the ring to 0.5. After a 0.15 s pause, a third hit fills it to 1 and
            // turns the box to the next gem.
            box.SendMessage("OnTriggerEnter2D", Bullet(1));
            box.SendMessage("OnTriggerEnter2D", Bullet(1));
            Assert.Equal(0.5f, box.vongtrong.fillAmount);
            Engine.Run(0.15f);
            box.SendMessage("OnTriggerEnter2D", Bullet(1));
            int next = (first + 1) % 3;
            Assert.Equal((next, 1f), (box.animator.GetInteger("Index"), box.vongtrong.fillAmount));
            // The hit box gives the current gem's value and removes the box.
            box.SendMessage("OnTriggerEnter2D", Player.transform.Find("BulletCheck").GetComponent<Collider2D>());
            Assert.Equal((new[] { 2, 5, 7 }[next], false), (Player.State.Gem, box.gameObject.activeSelf));

            var wingmanItem = Hidden("WingmanItem").AddComponent<ItemWingman>();
            (wingmanItem.itemType, wingmanItem.value) = (ItemType.Star, 4);
            var spawned = Pool("ItemPool").Spawn(wingmanItem.gameObject, Vector3.zero, Quaternion.identity);
            Engine.Step();
            // A wingman item is picked up on ItemCheck, not the hit box, and adds its 4 stars.
            spawned.SendMessage("OnTriggerEnter2D", Player.transform.Find("ItemCheck").GetComponent<Collider2D>());
            Assert.Equal((4, false), (Player.State.Star, spawned.gameObject.activeSelf));
        }

        [Fact]
        public void PickUpsAddStarsAndGemsHealAndArmTheWeaponTimer()
        {
            // Fuel upgrade 5 lifts max HP above 100, so healing 20 from 100 gives 130.
            UpgradePlayer.SaveUpgrade(0, UpgradeKind.Fuel, 5);
            var scene = new PlayerScene();
            Engine.Step();
            SgkItem Item(ItemType type, int value) => Make<SgkItem>(type.ToString(), init: i => (i.itemType, i.value) = (type, value));
            Player.State.PickUpItem(Item(ItemType.Star, 3));
            Player.State.PickUpItem(Item(ItemType.Gem, 2));
            Player.Health.CurrentHP = 100;
            Player.State.PickUpItem(Item(ItemType.PowerUp, 20));
            Assert.Equal((3, 2, 130, "3"), (Player.State.Star, Player.State.Gem, Player.Health.CurrentHP, scene.hud.starText.text));

            // A level 2 weapon item sets the bullet level, shows Icon2 and starts a 15 s timer
            // that reads 14.0 after one second.
            Player.State.PickUpItem(Item(ItemType.Weapon, 2));
            Assert.Equal((2, "Icon2", true), (Player.Attack.BulletLevel, scene.hud.itemIcon.sprite.name, scene.hud.itemTime.gameObject.activeSelf));
            Engine.Run(1f);
            Assert.Equal("14.0", scene.hud.itemTime.text);
            // The 5 s with movement locked do not count. 1 + 13.9 = 14.9 unlocked seconds keeps
            // level 2, and 0.2 s more passes 15, dropping the level to 0 and hiding the timer and
            // icon.
            Player.Move.LockMove = true;
            Engine.Run(5f);
            Player.Move.LockMove = false;
            Engine.Run(13.9f);
            Assert.Equal(2, Player.Attack.BulletLevel);
            Engine.Run(0.2f);
            Assert.Equal((0, false, false), (Player.Attack.BulletLevel, scene.hud.itemTime.gameObject.activeSelf, scene.hud.itemIcon.gameObject.activeSelf));
        }

        [Theory]
        [InlineData("Level1", true, 1)]
        [InlineData("Level1", false, 1)]
        [InlineData("Choithu", false, 0)]
        public void ThePlaneStartsAGameplayTrackCountsThePlayAndBringsItsWingman(string sceneName, bool wingmanUnlocked, int played)
        {
            // Choithu counts no played game and brings the wingman even when it is locked. Level1
            // brings it only when F38Lighting is unlocked.
            if (wingmanUnlocked) AirCraftHandler.Instance.UnlockWingmanKind(AirCraftKind.F38Lighting);
            var scene = new PlayerScene(sceneName);
            Engine.Step();
            var wingman = Object.FindObjectOfType<Wingman>();
            Assert.NotSame(scene.music.music[0], scene.music.GetComponent<AudioSource>().clip);
            Assert.Equal(played, AchievementHandler.Instance.achievements[(int)AchievementType.TotalPlayedTimes].numberCurrentOfAchievement);
            Assert.Equal(wingmanUnlocked || sceneName == "Choithu", wingman != null);
            // The ItemCheck radius is 2 in play and becomes 15 about a second after the level
            // ends.
            Assert.Equal(2f, scene.state.boxImbibe.radius);
            if (wingman != null)
            {
                // The wingman sits 2 units below the plane and follows it to the new offset within
                // a second.
                Assert.Equal(new Vector3(0, -2, 0), wingman.transform.position);
                Player.transform.position = new Vector3(1, 0, 0);
                Engine.Run(1f);
                Assert.Equal(new Vector3(1, -2, 0).ToString(), wingman.transform.position.ToString());
            }
            scene.level.EndLevel();
            Engine.Run(1.05f);
            Assert.Equal(15f, scene.state.boxImbibe.radius);
        }

        [Fact]
        public void TheDemoHidesAndLocksThePlaneTwentySecondsWhileTheIntroTypes()
        {
            var scene = new PlayerScene("Demo");
            Engine.Step();
            // In Demo the plane starts hidden, without its hit box, and locked for both moving and
            // shooting, with a skill cooldown maximum of 20.
            Assert.Equal((false, false, true, true), (scene.state.sprite.enabled, scene.state.box.enabled, Player.Move.LockMove, Player.Attack.LockShot));
            Assert.Equal((20f, true), ((float)Get(scene.hud, "timeCoolDownSkillMax"), scene.hud.ShowStartLevel[1].activeSelf));
            Engine.Run(2.05f);
            Assert.Equal(ScriptLocalization.ingame_introdemo_1, scene.hud.introdemo1.text);
            Engine.Run(6f);
            Assert.Equal((ScriptLocalization.ingame_introdeomo_2, true), (scene.hud.introdemo2.text, scene.hud.StartLevel.activeSelf));
            Engine.Run(0.5f);
            Assert.False(scene.hud.StartLevel.activeSelf);
            Engine.Run(11.5f);
            Assert.Equal((true, true, false, false), (scene.state.sprite.enabled, scene.state.box.enabled, Player.Move.LockMove, Player.Attack.LockShot));
            Assert.NotNull(Object.FindObjectOfType<Wingman>());
        }

        [Fact]
        public void HitsCostHpAndFlashFromTheSecondAndDeathOpensTheBackupPopup()
        {
            // With fuel 5 max HP is 150: a 30 hit leaves 120 and the bar at 120 / 150 = 0.8.
            UpgradePlayer.SaveUpgrade(0, UpgradeKind.Fuel, 5);
            AirCraftHandler.Instance.UnlockWingmanKind(AirCraftKind.F38Lighting);
            var scene = new PlayerScene();
            Engine.Step();
            HitPlane(30);
            // The first hit spawns one Spark but no flash; the second turns the flash on for about
            // a second.
            Assert.Equal((120, 0.8f, 1, false), (Player.Health.CurrentHP, scene.hud.BarHp.fillAmount, Spawned("ExplosionPool", "Spark").Count(), scene.effect.nhay.activeSelf));
            HitPlane(30);
            Assert.True(scene.effect.nhay.activeSelf);
            Engine.Run(1.05f);
            Assert.False(scene.effect.nhay.activeSelf);

            // A 200 hit kills the plane. The plane and the wingman are destroyed, the backup popup
            // opens, and no PlayerState handler stays on OnGameStateChange.
            HitPlane(200);
            Engine.Step();
            Assert.Null(Player.transform);
            Assert.Null(Object.FindObjectOfType<Wingman>());
            Assert.True(scene.backup.gameObject.activeSelf);
            Assert.DoesNotContain(scene.level.OnGameStateChange.GetInvocationList(), handler => handler.Target is PlayerState);
        }

        [Fact]
        public void TheBackupPopupOffersTheBestOtherAircraftAndCallsItIn()
        {
            // Two aircraft are unlocked and F100 is chosen. The popup then lists each slot's
            // status and leaves the locked and dead slots uninteractable.
            foreach (var kind in new[] { AirCraftKind.GrummanF4FWildcat, AirCraftKind.F100 }) AirCraftHandler.Instance.UnlockAirCraft(kind);
            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.F100);
            var scene = new PlayerScene();
            var dogTags = DogTagHandler.Instance;
            Engine.Step();
            dogTags.SetDogTag(12);
            // The respawn point at (0, -4, 0) holds a plane prefab under the inactive holder.
            Make<SpawnPlayer>("Respawn", init: r => { r.tag = "Respawn"; r.transform.position = new Vector3(0, -4, 0); r.planes = new[] { PlayerScene.Plane("Backup0", scene.prefabs).gameObject }; });
            var items = scene.backup.items;
            scene.backup.gameObject.SetActive(true);
            Engine.Step();
            string Status(int i) => items[i].statusText.gameObject.activeSelf ? items[i].statusText.text : "";
            Assert.Equal(new[] { "", "Selected", "Locked", "Dead", "Locked", "Locked" }, Enumerable.Range(0, 6).Select(Status));
            Assert.Equal((false, false, true, false), (items[2].GetComponent<Button>().interactable, items[3].GetComponent<Button>().interactable, scene.backup.backupButton.interactable, scene.backup.currentDogtag.gameObject.activeSelf));

            // Selecting slot 0 marks it and clears the mark on slot 1.
            items[0].SetSelected();
            scene.backup.TakeAction(0);
            Assert.Equal((true, false), (items[0].selected.activeSelf, items[1].selected.activeSelf));
            Object.Destroy(Player.transform.gameObject);
            Engine.Step();
            scene.backup.CallingBackup();
            // Calling backup spends 5 dog tags (12 to 7) and makes F38Lighting the chosen
            // aircraft. It also resets curPlayer and KeySavePlane to 0 and spawns a clone of
            // Backup0 at the respawn point.
            Assert.Equal((7, AirCraftKind.F38Lighting, 0, 0), (DogTagHandler.Instance.NumberOfDogTag, AirCraftHandler.Instance.GetChoosingAirCraft(), ShowPopUpChoose.curPlayer, ClientDataCache.KeySavePlane));
            Assert.Equal(("Backup0(Clone)", new Vector3(0, -4, 0)), (Player.transform.name, PlanePosition));
            // Stars on the new plane show on the HUD, so the HUD has moved to the replacement.
            Player.State.Star += 5;
            Assert.Equal("5", scene.hud.starText.text);

            // A second popup opened with only 3 dog tags shows the count and disables the call
            // button.
            DogTagHandler.Instance.SetDogTag(3);
            var poor = PlayerScene.Backup();
            poor.gameObject.SetActive(true);
            Engine.Step();
            Assert.Equal(("You have 3", false), (poor.currentDogtag.text, poor.backupButton.interactable));
        }

        [Fact]
        public void TheSkillButtonFiresTheSkillAndComesBackAfterTheCooldown()
        {
            DailyQuestHandler.Instance.OpenQuest(DailyQuestType.Skills);
            var scene = new PlayerScene();
            Engine.Step();
            var used = new List<int>();
            // onUseSkill reports the power used; the first UseSkill, made while movement is
            // locked, reports nothing.
            Player.Attack.onUseSkill += used.Add;
            Player.Move.LockMove = true;
            scene.hud.UseSkill();
            Assert.Empty(used);
            Player.Move.LockMove = false;
            scene.hud.UseSkill();
            Engine.Step();
            var icon = scene.hud.timeCountDownItemIcon;
            // The skill fires with 500, the button disables and the cooldown icon shows at 0.95.
            Assert.Equal((500, false, true, 0.95f), (used.Single(), scene.hud.skillButton.interactable, icon.gameObject.activeSelf, icon.fillAmount));
            // Locked seconds do not count. The fill drops from 0.95 to 0.85 over the 2 unlocked
            // seconds, 0.05 a second. The further 18.1 s take it past zero, when the button
            // returns and the icon hides.
            Player.Move.LockMove = true;
            Engine.Run(3f);
            Player.Move.LockMove = false;
            Engine.Run(2f);
            Assert.Equal(0.85f, icon.fillAmount, 3);
            Engine.Run(18.1f);
            Assert.Equal((true, false), (scene.hud.skillButton.interactable, icon.gameObject.activeSelf));
            // One use advances the Skills daily quest, opened at the start, and the ActiveSkills
            // achievement by 1.
            Assert.Equal(1, DailyQuestHandler.Instance.dailyQuestImps[(int)DailyQuestType.Skills].process);
            Assert.Equal(1, AchievementHandler.Instance.achievements[(int)AchievementType.ActiveSkills].numberCurrentOfAchievement);
        }

        [Fact]
        public void TheSweepRisesThroughTheViewHittingEveryEnemyForItsWindow()
        {
            var scene = new PlayerScene();
            Engine.Step();
            var enemy = AliveEnemy(10000);
            var bullet = EnemyBullet(1);
            var sweeper = scene.skill.movingObject;
            // The sweeper turns on at local y -11, the bottom of its path up through the view.
            Player.Attack.UseSkill(500);
            Assert.Equal((true, -11f), (sweeper.gameObject.activeSelf, sweeper.localPosition.y));
            Engine.Run(2f);
            // By 2 s the enemy bullet is cleared and more than five Blasts have spawned.
            Player.Attack.UseSkill(500);
            Assert.False(bullet.gameObject.activeSelf);
            Assert.True(Spawned("ExplosionPool", "Blast").Count() > 5);
            // At 5.45 s the sweeper is still up and the enemy has lost 4000, eight times the 500
            // passed in; by 5.55 s the sweeper is gone.
            Engine.Run(3.45f);
            Assert.Equal((true, 6000), (sweeper.gameObject.activeSelf, enemy.currentHP));
            Engine.Run(0.1f);
            Assert.False(sweeper.gameObject.activeSelf);
        }

        [Fact]
        public void TheBombClearsEnemyBulletsAndHitsEveryEnemyAMomentLater()
        {
            new PlayerScene();
            Engine.Step();
            var enemy = AliveEnemy(1000);
            var bullet = EnemyBullet(1);
            // The bomb clears enemy bullets at once but leaves HP alone; 0.2 s later the enemy has
            // lost 500.
            GameEffect.TakeDameAllEnemy();
            Assert.Equal((false, 1000), (bullet.gameObject.activeSelf, enemy.currentHP));
            Engine.Run(0.2f);
            Assert.Equal(500, enemy.currentHP);
        }

        [Fact]
        public void TheHudShowsTheLevelTheStarsTheSkillButtonAndTheBooster()
        {
            // Level 7 in mode 1 is expected to read "Level 7 - HARD", and with the level star
            // count at 110 only the third star image is enabled.
            ClientDataCache.LevelStarCountConst = 110;
            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.F100);
            var scene = new PlayerScene();
            (ShowPopUpChoose.openLevel, ShowPopUpChoose.modePlay) = (7, 1);
            var hud = scene.hud;
            Engine.Step();
            // The skill button sits at (-280, -250) by default and moves to (280, -250) when the
            // setting switches to Right.
            Assert.Equal(("Level 7 - HARD", new Vector3(-280, -250, 0)), (hud.textLevel.text, hud.skillButtonRectTransform.localPosition));
            Assert.Equal(new[] { false, false, true }, hud.RateStar.Select(s => s.enabled));
            SettingHandler.Instance.ChangeSkillPosition(SkillPosition.Right);
            Assert.Equal(new Vector3(280, -250, 0), hud.skillButtonRectTransform.localPosition);
            // With movement locked, the skill button hides by 0.2 s and the start banner is gone
            // by 2.6 s.
            Player.Move.LockMove = true;
            Engine.Run(0.2f);
            Assert.False(hud.skillButton.gameObject.activeSelf);
            Engine.Run(2.4f);
            Assert.False(hud.StartLevel.activeSelf);

            // PlayFX shows the special item panel with a count of 1. UseBosster raises the bullet
            // level to 1 and hides the booster button.
            Player.State.PlayFX();
            Assert.Equal((true, "1"), (hud.specialItemUI.activeSelf, hud.specialItemCount.text));
            hud.UseBosster();
            Assert.Equal((1, false), (Player.Attack.BulletLevel, hud.Bosster.gameObject.activeSelf));
        }

        [Fact]
        public void TheUndersideGunShootsEveryFiveSecondsUnlessLockedAndTurnsToThePlane()
        {
            new PlayerScene();
            var gun = Make<GunShoot>("Gun", init: g => g.Dan = Hidden("Dan"));
            var turret = Make<RotateGunPlane>("Turret", init: t => t.transform.position = new Vector3(-5, 0, 0));
            var spinner = Make<RotateGunPlane>("Spinner", init: t => (t.IsRotate, t.speedRotate, t.ubhshot) = (true, 1, t.gameObject.AddComponent<UbhShotCtrl>()));
            // Counts active pooled objects whose name starts with Dan, the gun's bullet prefab.
            int Shots() => UbhObjectPool.instance.transform.Cast<Transform>().Count(t => t.name.StartsWith("Dan") && t.gameObject.activeSelf);
            // The gun fires between 4.9 and 5.1 s, and with movement locked the next 5 s add no
            // shot.
            Engine.Run(4.9f);
            Assert.Equal(0, Shots());
            Engine.Run(0.2f);
            Assert.Equal(1, Shots());
            Player.Move.LockMove = true;
            Engine.Run(5f);
            Assert.Equal(1, Shots());
            // The turret at (-5, 0, 0) ends at 90 degrees, and the spinner with IsRotate set has
            // turned away from 0.
            Assert.Equal(90f, turret.transform.eulerAngles.z, 1);
            Assert.NotEqual(0f, spinner.transform.eulerAngles.z);
        }

        [Fact]
        public void TheFatherPlaneSendsFreeTurnsDropsGoldAndLeans()
        {
            // The level holds a FreeWave whose FreeTurn1 child is an inactive turn with one enemy.
            new LevelScene((s, level) =>
            {
                var free = Make<FreeWave>("FreeWave");
                s.Turn(free.transform, Enemy("F1").gameObject, 1).gameObject.name = "FreeTurn1";
                free.transform.Find("FreeTurn1").gameObject.SetActive(false);
            });
            Make<DropGoldHandler>("Gold", init: d => (d.goldPrefab, d.mode) = (Hidden("Coin"), new DropMode { minDropEach = 1, maxDropEach = 1 }));
            var father = Make<PlaneFather>("Father", init: f => f.anim = f.gameObject.AddComponent<Animator>());
            Engine.Step();
            // After SpawnEnemy, 6.1 s brings two clones of that turn.
            father.SpawnEnemy();
            Engine.Run(6.1f);
            Assert.Equal(2, SgkSingleton<FreeWave>.Instance.transform.Cast<Transform>().Count(t => t.name == "FreeTurn1(Clone)"));
            // One coin drops because min and max per drop are both 1, and the wreck spawns in
            // EnemyPool at (0.64, 0, 0).
            father.DropStar(null);
            father.SetObjectDie(Hidden("Wreck"));
            Assert.Equal((1, new Vector3(0.64f, 0, 0)), (Spawned("ItemPool", "Coin").Count(), Spawned("EnemyPool", "Wreck").Single().position));
            var states = new List<string>();
            // Moving right plays Right, moving back left plays Left, and standing still plays Fly.
            foreach (float x in new[] { 1f, 0f, 0f })
            {
                father.transform.position = new Vector3(x, 0, 0);
                Engine.Step();
                states.Add(father.anim.currentState);
            }
            Assert.Equal(new[] { "Right", "Left", "Fly" }, states);
        }

        [Fact]
        public void TheWingmanPanelPlacesTheDronesAndBobsThem()
        {
            // The drones are placed at (-180, -180) and (180, -180). The first drone's local y
            // holds at -180 for 0.42 s, rises above -175 by 0.92 s and is below -179 again by 1.42
            // s. Starting again snaps it back to -180.
            var panel = Make<SwitchControlPlane>("Panel", init: p => (p.drone1, p.drone2) = (Make<Transform>("Drone1", p.transform), Make<Transform>("Drone2", p.transform)));
            panel.StartControlPlane();
            Assert.Equal((new Vector2(-180, -180), new Vector2(180, -180)), (((RectTransform)panel.drone1).anchoredPosition, ((RectTransform)panel.drone2).anchoredPosition));
            Engine.Run(0.42f);
            Assert.Equal(-180f, panel.drone1.localPosition.y);
            Engine.Run(0.5f);
            Assert.True(panel.drone1.localPosition.y > -175f);
            Engine.Run(0.5f);
            Assert.True(panel.drone1.localPosition.y < -179f);
            panel.StartControlPlane();
            Assert.Equal(-180f, panel.drone1.localPosition.y);
        }

        [Fact]
        public void FrameRateSettingCounterAndSwipeLog()
        {
            // isInstance is reset so that the first ShowFPS made here counts as the instance and
            // the second destroys itself.
            Set(typeof(ShowFPS), "isInstance", false);
            Make<SetFameRate>("Rate", init: r => r.m_frameRate = 200);
            var fps = Make<ShowFPS>("Fps", init: f => f.text = Make<Text>("FpsText"));
            var copy = Make<ShowFPS>("Copy");
            Engine.Run(1.1f);
            // A requested 200 gives a target of 120, and the counter shows 60 after a second.
            Assert.Equal((120, "60", false), (Application.targetFrameRate, fps.text.text, copy != null));

            // ShowSwipe logs the first touch's position.
            var log = CaptureLog();
            Engine.SetTouches(new Touch { position = new Vector2(10, 20) });
            Make<SwipeDetection>("Swipe").ShowSwipe();
            Assert.Contains("Touch Position : (10.0, 20.0)", log.ToString());
        }

        [Fact]
        public void AnEventItemCountsOnlyWhileTheEventRuns()
        {
            // Event 0 runs from a day ago to a day ahead, so it is live while the scene is built.
            EventModeConfigSheet.GetDictionary()[0] = new EventModeConfigSheet { id = 0, startTime = System.DateTime.Now.AddDays(-1).ToString("O"), endTime = System.DateTime.Now.AddDays(1).ToString("O") };
            var scene = new PlayerScene();
            var prefab = Hidden("EventItem").AddComponent<EventItemInGame>();
            var live = Make<EventInit>("EventInit", init: e => e.eventItemPrefab = prefab.transform);
            Engine.Step();
            live.CurrentEventItem = 0;
            var hitBox = Player.transform.Find("BulletCheck").GetComponent<Collider2D>();
            // The dropped item counts on the hit box: the event count and the HUD go to 1 and no
            // stars are added.
            live.DropItem(Vector3.zero);
            Spawned("ItemPool", "EventItem").Single().SendMessage("OnTriggerEnter2D", hitBox);
            Assert.Equal((1, "1", 0), (live.CurrentEventItem, scene.hud.specialItemCount.text, Player.State.Star));

            // With the event config cleared and its EventInit destroyed, another item leaves the
            // HUD count at 1.
            EventModeConfigSheet.GetDictionary().Clear();
            Object.Destroy(live.gameObject);
            Engine.Step();
            Pool("ItemPool").Spawn(prefab.gameObject, Vector3.zero, Quaternion.identity).SendMessage("OnTriggerEnter2D", hitBox);
            Assert.Equal("1", scene.hud.specialItemCount.text);
        }

        /// <summary>Compares tuples of floats to 3 decimals.</summary>
        sealed class ToleranceComparer : IEqualityComparer<(float, float)>
        {
            public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-3 && System.Math.Abs(a.Item2 - b.Item2) < 1e-3;
            /// <summary>
            /// A constant hash sends every comparison to Equals, which tolerance equality needs
            /// because values within 1e-3 of each other can hash differently.
            /// </summary>
            public int GetHashCode((float, float) value) => 0;
        }
    }
}
