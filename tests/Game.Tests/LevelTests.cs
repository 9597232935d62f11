/*
 * Exercises the level flow of a Unity game. Each test builds a scene through LevelScene, usually
 * adding waves and turns in its constructor callback, then advances the clock with Engine.Run or
 * Engine.Step and checks the spawned enemies, pools, scores and events. Deaths, rule actions and
 * counters are read back through shared static state: LevelManager.aliveEnemy, the
 * LevelManagerCore tallies and Recorder.Calls. ShowPopUpChoose's static level and mode feed
 * difficulty and goals. The later tests check single behaviour components on a scene with no
 * waves, such as gold drops, level goals, enemy movers and scenery.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using SWS;
using UnityEngine;
using ZenveZa;
using ZenveZa.Demo;
using Xunit;
using static Game.Tests.LevelScene;

namespace Game.Tests
{
    /// <summary>
    /// Turns put their enemies out over time. After 1.1 s a two-enemy turn has only its first enemy
    /// in aliveEnemy, and several tests below rely on that timing.
    /// </summary>
    public class LevelTests : GameTest
    {
        [Theory]
        [InlineData(0, 0)]
        [InlineData(7, 1)]
        public void LevelStartSpawnsTheTurnOnItsOwnPathCopies(int openLevel, int modePlay)
        {
            MiniDesignEx1 turn = null;
            // The callback keeps the turn so its children can be read after the run. The prefab's
            // own 40 HP is set against the turn's hp of 4, to show which one wins at each level.
            var scene = new LevelScene((s, level) => turn = s.Turn(Wave(level), Enemy("E1", hp: 40).gameObject, 3, hp: 4, speed: 2));
            // These are set before anything runs. The expected hp below depends only on openLevel.
            ShowPopUpChoose.openLevel = openLevel;
            ShowPopUpChoose.modePlay = modePlay;
            var started = new List<int>();
            // started gets every wave index passed to OnStartWave, and Single below expects wave 0
            // to start exactly once.
            scene.level.OnStartWave += started.Add;
            // 3.1 s is enough for all three enemies to be out and for the first to move down its
            // path.
            Engine.Run(3.1f);

            var enemies = turn.GetComponentsInChildren<BaseEnemy>();
            // At level 0 the turn's hp of 4 is kept. Otherwise the prefab's 40 is scaled by
            // hardhpPower from upgrade sheet entry 1 and truncated; a factor of 1.5, for example,
            // would give 60.
            int hp = openLevel == 0 ? 4 : (int)(40 * EnemyUpgradeSheet.Get(1).hardhpPower);
            Assert.Equal((GameStateType.Playing, 0), (scene.level.GameState, started.Single()));
            // Children keep spawn order, and their index values run 0, 1, 2.
            Assert.Equal(new[] { 0, 1, 2 }, enemies.Select(e => e.index));
            // Each enemy takes the turn's speed, starts at full HP (max equal to current), and
            // rides a path container that is a live PathPool spawn.
            Assert.All(enemies, e => Assert.Equal((2f, hp, hp, true), (e.M_SplineMove.speed, e.maxHP, e.currentHP, Pool("PathPool").IsSpawned(e.M_SplineMove.pathContainer.transform))));
            // Three distinct containers: each enemy walks its own pooled copy of the path, not a
            // shared one.
            Assert.Equal(3, enemies.Select(e => e.M_SplineMove.pathContainer).Distinct().Count());
            Assert.True(enemies[0].transform.position.y < -2.9f, "the first enemy walked its path");
            // aliveEnemy holds the same enemies, in the same order, as the turn's children.
            Assert.Equal(enemies, LevelManager.aliveEnemy);
            Assert.Equal(3, LevelManagerCore.enemySpawned["E1"]);
        }

        [Fact]
        public void HitsCostHpTheKillingHitScoresOnceAndTheDeadZoneDoesNot()
        {
            MiniDesignEx1 turn = null;
            // Two 5 HP enemies worth 7 points each, with a rule that adds a Recorder call when the
            // player kills one.
            var scene = new LevelScene((s, level) => turn = s.Turn(Wave(level), Enemy("E1", score: 7).gameObject, 2, hp: 5, rules: Rule("Dead by player")));
            // After 1.1 s only the first enemy is out. The second appears during the later
            // one-second run.
            Engine.Run(1.1f);
            var enemy = turn.GetComponentInChildren<BaseEnemy>();
            // The path is kept before the kill so the test can check that death hands it back to
            // PathPool.
            var path = enemy.M_SplineMove.pathContainer.transform;

            // A 2.7 bullet leaves 3 of 5 HP, so it does 2 damage and the fraction is dropped. A
            // hit that doesn't kill plays vacham and spawns one Spark.
            Hit(enemy, Bullet(2.7f));
            Assert.Equal((3, scene.sound.vacham, 1), (enemy.currentHP, scene.LastSound, Spawned("ExplosionPool", "Spark").Count()));

            // The Rocket tag makes the hit count as a rocket. The asserts expect its Power to kill
            // the enemy from 3 HP.
            var rocket = Make<RocketExplosion>("Rocket", init: r => r.tag = "Rocket");
            Hit(enemy, rocket.GetComponent<Collider2D>());
            Assert.Equal((3 - (int)rocket.Power, scene.sound.Explose), (enemy.currentHP, scene.LastSound));
            Assert.False(enemy.gameObject.activeSelf);
            // Death parks the enemy under Const.EnemyPoolTransform, releases its path copy and
            // spawns one Boom.
            Assert.Equal((Const.EnemyPoolTransform, false, 1), (enemy.transform.parent, Pool("PathPool").IsSpawned(path), Spawned("ExplosionPool", "Boom").Count()));
            // One enemy is left in the turn, the score gains the prefab's 7, the kill is tallied
            // under E1 at the current Time.time, and the UI kill count reads 1.
            Assert.Equal((1, 7, 1, Time.time, 1), (turn.enemyRemain, LevelManagerCore.Score, LevelManagerCore.enemyKilled["E1"], LevelManagerCore.lastTimeEnemyDie, scene.uiManager.numberEnemy));
            Assert.Empty(LevelManager.aliveEnemy);
            // One rule call, for the single kill.
            Assert.Single(Recorder.Calls);

            // A second Die on a dead enemy must change nothing: no extra score, kill tally or
            // remaining-count drop.
            enemy.Die();
            Assert.Equal((1, 7, 1), (turn.enemyRemain, LevelManagerCore.Score, scene.uiManager.numberEnemy));

            // During this second the turn puts out its other enemy.
            Engine.Run(1f);
            var second = LevelManager.aliveEnemy.Single();
            // Leaving through the DeadZone deactivates the enemy, empties the turn and spawns a
            // second Boom.
            Hit(second, Collider("DeadZone"));
            Assert.Equal((false, 0, 2), (second.gameObject.activeSelf, turn.enemyRemain, Spawned("ExplosionPool", "Boom").Count()));
            // The DeadZone exit adds no score, no kill tally and no UI count.
            Assert.Equal((7, 1, 1), (LevelManagerCore.Score, LevelManagerCore.enemyKilled["E1"], scene.uiManager.numberEnemy));
            // No rule call either, because the enemy was not killed by the player.
            Assert.Single(Recorder.Calls);
        }

        [Fact]
        public void WavesFollowOneAnotherToASingleVictory()
        {
            WaveManager first = null, added = null;
            var scene = new LevelScene((s, level) =>
            {
                // Wave 0 holds one E1. The NextWave object placed under level counts as a wave of
                // its own that just waits timeWait, 1 s, so it becomes index 1.
                first = Wave(level);
                s.Turn(first, Enemy("E1").gameObject, 1);
                Make<NextWave>("Pause", level, w => GameTest.Set(w, "timeWait", 1f));
            });
            // The added wave is built with no parent. AddWave is expected to reparent it under
            // level as index 2.
            scene.level.AddWave(added = Wave(null, "Added", w => scene.Turn(w, Enemy("E2").gameObject, 1)));
            var started = new List<int>();
            var states = new List<GameStateType>();
            IWaveManager current = null;
            // current is set only at the first start, so it should hold wave 0.
            scene.level.OnStartWave += w => { started.Add(w); current ??= scene.level.GetCurrentWave(); };
            scene.level.OnGameStateChange += states.Add;

            Engine.Run(1.1f);
            Assert.Equal((first, added.transform.parent, added), (current, scene.level.transform, scene.level.GetWave(2)));
            // Killing wave 0's only enemy starts the pause wave within 0.9 s.
            KillAll();
            Engine.Run(0.9f);
            Assert.Equal(new[] { 0, 1 }, started);
            // Wave 2 starts only once the pause's 1 s wait is over, reached here at 1.1 s.
            Engine.Run(0.2f);
            Assert.Equal(new[] { 0, 1, 2 }, started);
            // 1.1 s lets wave 2 put out its E2. Killing it ends the last wave, and 0.1 s later the
            // level is in Victory.
            Engine.Run(1.1f);
            KillAll();
            Engine.Run(0.1f);
            Assert.Equal(("0 1 2", GameStateType.Victory), (string.Join(" ", started), scene.level.GameState));
            // The state-change event fires once, only for Victory.
            Assert.Equal(new[] { GameStateType.Victory }, states);
        }

        /// <summary>
        /// Each row gives a rule type, its X and Y, and the sorted calls expected as
        /// enemyIndex:value. With X = 1, Point mod X = 0 fires at points 1, 2 and 3 for both
        /// enemies; with X = 0 it never fires. Point = Index + X puts enemy 1 one point later.
        /// LastPoint - Index + X with X = 0 gives 3 and 2, so the path's last point is 3. After X
        /// Millisecond with 500 records 0.5.
        /// </summary>
        [Theory]
        [InlineData("Point = X", 2, 0, "0:2 1:2")]
        [InlineData("Started", 0, 0, "0:0 1:0")]
        [InlineData("Dead by player", 0, 0, "0:3 1:3")]
        [InlineData("Point mod X = 0, Point != 0", 1, 0, "0:1 0:2 0:3 1:1 1:2 1:3")]
        [InlineData("Point mod X = 0, Point != 0", 0, 0, "")]
        [InlineData("Point = Index + X", 1, 0, "0:1 1:2")]
        [InlineData("Point = LastPoint - Index + X", 0, 0, "0:3 1:2")]
        [InlineData("Time Out", 0, 0, "0:3 1:3")]
        [InlineData("After X Millisecond", 500, 0, "0:0.5 1:0.5")]
        [InlineData("Point = X and After Y seconds", 1, 0.5f, "0:1.5 1:1.5")]
        public void EachPointAndActionRuleRunsTheActionAtItsMoment(string type, int x, float y, string expected)
        {
            // Two enemies, each carrying the single rule under test.
            new LevelScene((s, level) => s.Turn(Wave(level), Enemy("E1").gameObject, 2, rules: Rule(type, x, y)));
            // Six seconds let both enemies play out their rules.
            Engine.Run(6f);
            // The list is copied first because dying enemies leave aliveEnemy, which would break
            // enumeration of the live list.
            foreach (BaseEnemy enemy in LevelManager.aliveEnemy.ToList())
            {
                // This cleanup runs for every row before the calls are read.
                enemy.ForceRemove();
                Assert.True(enemy.isRemoved);
                enemy.Die();
            }
            // The calls are sorted as strings, so the order in which the two enemies fired does
            // not matter.
            Assert.Equal(expected, string.Join(" ", Recorder.Calls.OrderBy(c => c)));
        }

        [Fact]
        public void AnUnknownActionIsSkippedAndLoadActionListsTheTemplatesActions()
        {
            MiniTurn miniTurn = null;
            // Two Started rules: the first names an action Fly, the second keeps the default
            // action.
            new LevelScene((s, level) => miniTurn = s.Turn(Wave(level), Enemy("E1").gameObject, 1, rules: new[] { Rule("Started", action: "Fly"), Rule("Started") }).listMiniTurn[0]);
            Engine.Run(1.1f);
            miniTurn.LoadAction();

            // Only the default action ran, once at the start (0:0); the unknown Fly is skipped
            // without an exception.
            Assert.Equal(new[] { "0:0" }, Recorder.Calls);
            // After LoadAction every rule lists just A, the one that named Fly included.
            Assert.All(miniTurn.pointAndAction, rule => Assert.Equal(new[] { "A" }, rule.listAcitonName));
        }

        [Fact]
        public void APooledEnemySpawnedAgainStartsAfresh()
        {
            MiniDesignEx1 turn = null;
            // The turn's hp of 0 leaves the respawned enemy at 5 HP below.
            new LevelScene((s, level) => turn = s.Turn(Wave(level), Enemy("E1").gameObject, 2, hp: 0, rules: Rule("Dead by player")));
            Engine.Run(1.1f);
            var enemy = LevelManager.aliveEnemy.Single();
            // HP is set to 1 before dying, to show that reuse resets it.
            enemy.currentHP = 1;
            enemy.Die();
            // During this second the turn puts out its second enemy, and it reuses the pooled
            // instance of the first.
            Engine.Run(1f);

            Assert.Same(enemy, LevelManager.aliveEnemy.Single());
            // The reused enemy is back at 5 HP, the spawn tally reaches 2, and the removal flag is
            // cleared.
            Assert.Equal((5, 2, false), (enemy.currentHP, LevelManagerCore.enemySpawned["E1"], enemy.isRemoved));
            enemy.Die();
            // The Dead by player rule fires once per life, so two calls.
            Assert.Equal(2, Recorder.Calls.Count);
        }

        [Fact]
        public void DesignEx2SpawnsOneEnemyPerOffset()
        {
            new LevelScene((s, level) => Make<MiniDesignEx2>("Turn", Wave(level).transform, t =>
            {
                t.path = s.path;
                // One mini-turn with two start offsets and an empty, non-null rule array.
                t.listMiniTurn = new[] { new MiniTurnEx2 { enemyPrefab = Enemy("E1").gameObject, startPosition = new List<Vector2> { new Vector2(1, 0), new Vector2(2, 0) }, ParamEx2 = new ParamTurnEx2(), pointAndAction = new PointAndAction[0] } };
            }));
            Engine.Run(2.1f);
            // After 2.1 s one enemy stands at each offset's x, 1 and 2.
            Assert.Equal(new[] { 1f, 2f }, LevelManager.aliveEnemy.Select(e => e.transform.position.x));
        }

        [Fact]
        public void DesignExBombWarnsAtThePlayersXThenSendsTheEnemyThere()
        {
            new LevelScene((s, level) => Make<MiniDesignExBomb>("Turn", Wave(level).transform, t =>
            {
                // A Player-tagged transform at x 2, which is where the bomb is sent.
                Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(2, -4, 0); });
                // The warning template starts inactive, with an Animator whose warningbomb flag is
                // read below.
                var warning = Make<WarningBomb>("Warning", active: false, init: w => w.anim = w.gameObject.AddComponent<Animator>());
                t.path = s.path;
                // The turn sits at y 6, the height the enemy is found at below.
                t.transform.position = new Vector3(0, 6, 0);
                GameTest.Set(t, "Warning", warning.gameObject);
                // Two mini-turns, E1 then E2, with one enemy each.
                t.listMiniTurn = new[] { "E1", "E2" }.Select(id => new MiniTurnExBomb { enemyPrefab = Enemy(id).gameObject, number = 1, ParamEx1 = new ParamTurnEx1(), pointAndAction = new PointAndAction[0] }).ToArray();
            }));
            // By 1.05 s a warning marker has come from ItemPool at the y checked next.
            Engine.Run(1.05f);
            var marker = Spawned("ItemPool", "Warning").Single();
            Assert.Equal(7.13f, marker.position.y, 3);
            // At 3.15 s the marker has moved to the player's x of 2, but its warningbomb flag is
            // still off.
            Engine.Run(2.1f);
            Assert.Equal((2f, false), (marker.position.x, marker.GetComponent<Animator>().GetBool("warningbomb")));
            // At 4.15 s the flag is on.
            Engine.Run(1f);
            Assert.True(marker.GetComponent<Animator>().GetBool("warningbomb"));
            // At 6.05 s the enemy has reached x 2 at about y 6, and the marker is still shown.
            Engine.Run(1.9f);
            var enemy = LevelManager.aliveEnemy.Single().transform.position;
            Assert.Equal((2f, 6f, true), (enemy.x, (float)System.Math.Round(enemy.y), marker.gameObject.activeSelf));
            // By 6.25 s the marker is hidden.
            Engine.Run(0.2f);
            Assert.False(marker.gameObject.activeSelf);
            // By 7.25 s E2's enemy has joined E1's.
            Engine.Run(1f);
            Assert.Equal("E1 E2", string.Join(" ", LevelManager.aliveEnemy.Select(e => e.ID)));
        }

        [Fact]
        public void RandomBossFightSpawnsOneBossAndItsWaveEndsAfterIt()
        {
            WaveManager wave = null;
            var scene = new LevelScene((s, level) =>
            {
                wave = Wave(level);
                // Two turns with one boss each; RandomBossFight chooses among them.
                var bosses = new TurnManager[] { s.Turn(wave, Enemy("B1").gameObject, 1), s.Turn(wave, Enemy("B2").gameObject, 1) };
                Make<RandomBossFight>("Random", level, r => { r.wave = wave; r.listBosses = bosses; });
            });
            Engine.Run(1.1f);

            // One turn remains and one enemy ID is tallied, so a single boss came out.
            Assert.Equal((1, 1), (wave.TurnRemain, LevelManagerCore.enemySpawned.Count));
            // Killing that boss ends the wave, and with it the level.
            KillAll();
            Engine.Run(0.1f);
            Assert.Equal(GameStateType.Victory, scene.level.GameState);
        }

        [Fact]
        public void EndlessAppendsAWaveAtEachStartAndScalesItsEnemies()
        {
            var scene = new LevelScene();
            // Builds an unparented wave template named Wave1 or Wave2, holding one enemy E1 or E2
            // with hp 10 or 20.
            GameObject Template(int hardLevel, int hp) => Wave(null, "Wave" + hardLevel, w => scene.Turn(w, Enemy("E" + hardLevel).gameObject, 1, hp)).gameObject;
            Make<WaveCacheManager>("Endless", init: c =>
            {
                c.levelManager = scene.level;
                // Three zigzag entries: "1,2" with coeff 1, "2" with coeff 2, and "1" with coeff
                // 3.
                c.zigZags = new[] { new ZigZag { zigzag = "1,2", coeff = 1 }, new ZigZag { zigzag = "2", coeff = 2 }, new ZigZag { zigzag = "1", coeff = 3 } };
                c.wavePrefabos = new[] { new GOContainer { hardLevel = 1, gos = new[] { Template(1, 10) } }, new GOContainer { hardLevel = 2, gos = new[] { Template(2, 20) } } };
            });
            var hp = new List<int>();
            // Each round waits 1.1 s for the wave's single enemy, records its max HP and kills it
            // so the next wave can start.
            for (int wave = 0; wave < 3; wave++)
            {
                Engine.Run(1.1f);
                hp.Add(LevelManager.aliveEnemy.Single().maxHP);
                KillAll();
            }
            Engine.Step();

            // The (Clone) suffix is stripped so instance names compare with template names.
            var names = Enumerable.Range(0, 6).Select(i => scene.level.GetWave(i).name.Replace("(Clone)", ""));
            // Six waves exist by now, in template order 1, 2, 2, 1, 1, 1.
            Assert.Equal(new[] { "Wave1", "Wave2", "Wave2", "Wave1", "Wave1", "Wave1" }, names);
            // The first two waves keep base HP 10 and 20. The third is a Wave2 with base 20,
            // expected at 60.
            Assert.Equal(new[] { 10, 20, 60 }, hp);
        }

        [Fact]
        public void FreeTurnsStartCopiesThatCountAndScoreOutsideTheWaves()
        {
            FreeWave free = null;
            var scene = new LevelScene((s, level) =>
            {
                // Wave 0 holds one E0, so the level starts a normal wave beside the free turns.
                s.Turn(Wave(level), Enemy("E0").gameObject, 1);
                free = Make<FreeWave>("FreeWave");
                // Free turn templates for F1 and F2, each worth 3, named FreeTurn1 and FreeTurn2.
                foreach (int i in new[] { 1, 2 }) s.Turn(free.transform, Enemy("F" + i, score: 3).gameObject, 1).gameObject.name = "FreeTurn" + i;
                // The templates are deactivated. Copies counts their clones, named with (Clone),
                // among the FreeWave's children.
                free.GetComponentsInChildren<TurnManager>().ToList().ForEach(t => t.gameObject.SetActive(false));
            });
            var started = new List<int>();
            scene.level.OnStartWave += started.Add;
            // The spawner sits at x 3, waits 1 s and spawns every 2 s.
            Make<SpawnEnemy>("Spawner", init: s => { s.timeWait = 1; s.timeSpawn = 2; s.transform.position = new Vector3(3, 0, 0); });
            var spat = Make<SpatEnemy>("Spat", init: s => { s.timeDelay = 1; s.LookAtPlayer = false; s.battleshipBody = Make<BattleShip>("Ship", active: false); });
            // SpawnEnemy2 is started directly on the SpatEnemy, which has a 1 s delay.
            spat.SpawnEnemy2();
            int Copies(string name) => free.transform.Cast<Transform>().Count(t => t.name == name + "(Clone)");

            // At 2.9 s there are no FreeTurn1 copies yet but two FreeTurn2 copies.
            Engine.Run(2.9f);
            Assert.Equal((0, 2), (Copies("FreeTurn1"), Copies("FreeTurn2")));
            // By 4.1 s one FreeTurn1 copy exists, and its F1 enemy stands at the spawner's x of 3.
            Engine.Run(1.2f);
            Assert.Equal(1, Copies("FreeTurn1"));
            var freeEnemy = LevelManager.aliveEnemy.First(e => e.ID == "F1");
            Assert.Equal(3f, freeEnemy.transform.position.x);
            // Killing it scores its 3 points. A second later there are two FreeTurn1 copies, F1 is
            // tallied as spawned once, and FreeTurn2 is at five copies.
            freeEnemy.Die();
            Engine.Run(1f);
            Assert.Equal((2, 1, 3, 5), (Copies("FreeTurn1"), LevelManagerCore.enemySpawned["F1"], LevelManagerCore.Score, Copies("FreeTurn2")));
            // Only wave 0 started, because free turns never raise OnStartWave.
            Assert.Equal(new[] { 0 }, started);
        }

        [Fact]
        public void GoldDropsPerEnemyAndBossCoinsStopAtTheCapUntilTheNextWindow()
        {
            new LevelScene();
            Make<DropGoldHandler>("Gold", init: d =>
            {
                d.goldPrefab = Hidden("Coin");
                // Fixed drops: 2 coins per enemy, 5 per boss, a cap of 8 per round, and a 5 s
                // window.
                d.mode = new DropMode { minDropEach = 2, maxDropEach = 2, minBossDrop = 5, maxBossDrop = 5, maxInRound = 8, secondToRecyle = 5 };
            });
            var purble = Make<EnemyPurble>("Purble");
            Engine.Step();
            // Counts coin spawns in ItemPool.
            int Coins() => Spawned("ItemPool", "Coin").Count();
            void Boss() => DropGoldHandler.Instance.DropGold(Vector3.zero, DropGoldHandler.ObjectDropper.Boss);

            // The enemy drop gives exactly 2 coins.
            purble.DropStar(null);
            Assert.Equal(2, Coins());
            // Three boss drops of 5 add only 8, the maxInRound value, taking the count from 2 to
            // 10.
            Boss(); Boss(); Boss();
            Assert.Equal(10, Coins());
            // 2.1 s later one boss drop adds its full 5, reaching 15.
            Engine.Run(2.1f);
            Boss();
            Assert.Equal(15, Coins());
            // After Exit, two boss drops, a 10 s wait and one more drop, the count is 23, which is
            // 8 above 15.
            DropGoldHandler.Instance.Exit();
            Boss(); Boss();
            Engine.Run(10f);
            Boss();
            Assert.Equal(23, Coins());
        }

        [Fact]
        public void LevelGoalSetsTheModesThresholdsAndTexts()
        {
            // The goal stays inactive until each mode has been set.
            var goal = Make<LevelGoal>("Goal", active: false, init: g => { g.completeMissionText = Make<UnityEngine.UI.Text>("C"); g.hpGoalText = Make<UnityEngine.UI.Text>("H"); g.killedGoalText = Make<UnityEngine.UI.Text>("K"); });
            var seen = new List<string>();
            // Each pass sets the mode and enables the goal so it applies that mode. It records the
            // two percents and three texts, then disables the goal so the next enable applies
            // again.
            foreach (int mode in new[] { 0, 1, 2, 3 })
            {
                ShowPopUpChoose.modePlay = mode;
                goal.gameObject.SetActive(true);
                seen.Add($"{LevelGoal.HpPercent}/{LevelGoal.KilledPercent} {goal.completeMissionText.text}; {goal.hpGoalText.text}; {goal.killedGoalText.text}");
                goal.gameObject.SetActive(false);
            }
            Assert.Equal("0.5/0.8 Mission complete; Finish with 50% HP remaining; Destroy 80% of the enemies", seen[0]);
            // Modes 1, 2 and 3 give 0.7/0.9, 0.8/0.95 and 0.8/0.95; modes 2 and 3 share
            // thresholds.
            Assert.Equal(new[] { "0.7/0.9", "0.8/0.95", "0.8/0.95" }, seen.Skip(1).Select(s => s.Split(' ')[0]));
            Assert.EndsWith("Destroy 95% of the enemies", seen[3]);
        }

        [Fact]
        public void LevelLoadedConfigSetsTheLevelModeAndRevive()
        {
            // The statics are checked right after creation, with no engine step between.
            Make<LevelLoadedConfig>("Config", init: c => { c.level = 7; c.modePlay = 2; c.canReviveNow = true; });
            Assert.Equal((7, 2, true), (ShowPopUpChoose.openLevel, ShowPopUpChoose.modePlay, LevelLoadedConfig.CanReviveThroughAds));
            // A boss config with level 9 and no canReviveNow is expected to leave openLevel at 0,
            // not 9, and revive off.
            Make<LevelLoadedConfig>("Boss", init: c => { c.level = 9; c.isFightBoss = true; });
            Assert.Equal((0, false), (ShowPopUpChoose.openLevel, LevelLoadedConfig.CanReviveThroughAds));
        }

        [Fact]
        public void EnemyPurbleHooksHomeWarnAndLean()
        {
            var scene = new LevelScene();
            Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(5, 0, 0); });
            // Each Purble gets an Animator, a Rigidbody2D and 5 HP.
            EnemyPurble Purble(string name) => Make<EnemyPurble>(name, init: e => { e.anim = e.gameObject.AddComponent<Animator>(); e.gameObject.AddComponent<Rigidbody2D>(); e.maxHP = e.currentHP = 5; });
            var homing = Purble("Homing");
            homing.M_SplineMove.speed = 2;
            homing.M_SplineMove.SetPath(scene.path);
            Engine.Step();
            homing.EnemyPurbleFL();
            float y0 = homing.transform.position.y;
            Engine.Run(0.5f);
            var body = homing.GetComponent<Rigidbody2D>();
            // The expected velocity is 3 units along the enemy's down axis. Both sides are
            // compared as strings, where Unity's Vector2.ToString rounds, so tiny float
            // differences don't count.
            Assert.Equal(((Vector2)(homing.transform.up * -3f)).ToString(), body.velocity.ToString());
            // A rotation.z above 0.05 means it has turned towards the player at x 5.
            Assert.True(homing.transform.rotation.z > 0.05f, "turned towards the player");
            // Homing moves the body's velocity, and the transform's y is expected to stay put.
            Assert.Equal(y0, homing.transform.position.y);
            // With HP at 0 and the velocity cleared, the velocity stays at zero, so homing stops
            // once the enemy is dead.
            homing.currentHP = 0;
            body.velocity = Vector2.zero;
            Engine.Run(0.5f);
            Assert.Equal(Vector2.zero, body.velocity);

            var warner = Purble("Warner");
            warner.M_SplineMove.SetPath(scene.path);
            Engine.Step();
            warner.WarningEnemy(Hidden("Mark"));
            // The mark is placed at the enemy's x and at the fixed y shown.
            Assert.Equal(new Vector3(warner.transform.position.x, 7.13f, 0), Spawned("ItemPool", "Mark").Single().position);
            float y = warner.transform.position.y;
            // The enemy stays still for 2.9 s and is lower by 3.2 s.
            Engine.Run(2.9f);
            Assert.Equal(y, warner.transform.position.y);
            Engine.Run(0.3f);
            Assert.True(warner.transform.position.y < y);

            var leaner = Purble("Leaner");
            Engine.Step();
            leaner.EnemySub0Down();
            var states = new List<string>();
            // x moves 0 to 1, then 1 to 0.5, then stays at 0.5. The state follows each step:
            // Right, Left, then Fly when x doesn't change.
            foreach (float x in new[] { 1f, 0.5f, 0.5f })
            {
                leaner.transform.position = new Vector3(x, 0, 0);
                Engine.Step();
                states.Add(leaner.anim.currentState);
            }
            Assert.Equal(new[] { "Right", "Left", "Fly" }, states);
        }

        [Fact]
        public void InvisibleSub0SwitchesItsBoxShotsAndSortingOrders()
        {
            new LevelScene();
            var sub = Make<InvisibleSub0>("Sub", init: s =>
            {
                s.box = s.gameObject.AddComponent<PolygonCollider2D>();
                s.sprite = s.gameObject.AddComponent<SpriteRenderer>();
                s.spriteGun = Enumerable.Range(0, 3).Select(i => Make<SpriteRenderer>("Gun" + i, s.transform)).ToArray();
                GameTest.Set(s, "gun", true);
                s.shotController = s.gameObject.AddComponent<UbhShotCtrl>();
                s.shotController.m_startOnAwake = false;
                s.shotController.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 1 });
                s.animShowOffGun = s.gameObject.AddComponent<Animator>();
            });
            // Reads collider enabled, shooting, body sorting order and the three gun sorting
            // orders.
            string State() => $"{sub.box.enabled} {sub.shotController.shooting} {sub.sprite.sortingOrder} " + string.Join(",", sub.spriteGun.Select(g => g.sortingOrder));

            // ShowBox gives orders 15 and 16, HideBox 9 and 9, ShowBoxExtend 14 with guns 15, 16,
            // 15, and HideBoxExtend 8 and 9.
            sub.ShowBox();
            Assert.Equal("True True 15 16,16,16", State());
            sub.HideBox();
            Assert.Equal("False False 9 9,9,9", State());
            sub.ShowBoxExtend();
            Assert.Equal("True True 14 15,16,15", State());
            sub.HideBoxExtend();
            Assert.Equal("False False 8 9,9,9", State());
            // ShowOffGun lifts only the guns, to 15, 16, 16; it leaves the box and shots off and
            // the body at 8, and plays Showing.
            sub.ShowOffGun();
            Assert.Equal(("False False 8 15,16,16", "Showing"), (State(), sub.animShowOffGun.currentState));
        }

        [Fact]
        public void TauNgamTakesHitsForItsShipOnceTheGunsAreGone()
        {
            var scene = new LevelScene();
            // A TauNgam ship with no guns and 100 HP.
            var ship = Make<BattleShip>("Ship", init: b => { GameTest.Set(b, "isTauNgam", true); b.allGun = new List<GunShip>(); b.currentHP = 100; });
            var gun = Make<GunShip>("Gun", active: false, init: g => { g.battleshipBody = ship; g.LookAtPlayer = false; });
            var tau = Make<TauNgam>("Tau", init: t => { t.battleShip = ship; t.box = t.gameObject.AddComponent<BoxCollider2D>(); t.anim = t.gameObject.AddComponent<Animator>(); });
            Engine.Step();
            // Re-enabling the Tau leaves its box off.
            tau.gameObject.SetActive(false);
            tau.gameObject.SetActive(true);
            Assert.False(tau.box.enabled);

            // With the gun list empty, CheckDie turns the Tau's box on so it can take hits.
            ship.CheckDie();
            Assert.True(tau.box.enabled);
            // A 2.9 bullet on the Tau costs the ship 2 HP, from 100 to 98, and spawns one Spark.
            tau.SendMessage("OnTriggerEnter2D", Bullet(2.9f));
            Assert.Equal((98, 1), (ship.currentHP, Spawned("ExplosionPool", "Spark").Count()));

            ship.allGun.Add(gun);
            // With a gun added, troilen is on by 1.5 s, but the gun only shows between 1.5 s and
            // 1.7 s.
            tau.SetActionTroiLen();
            Engine.Run(1.5f);
            Assert.Equal((true, false), (tau.anim.GetBool("troilen"), gun.gameObject.activeSelf));
            Engine.Run(0.2f);
            Assert.True(gun.gameObject.activeSelf);

            ship.M_SplineMove.SetPath(scene.path);
            Engine.Run(0.5f);
            // After StopPatch the ship's y holds still.
            tau.StopPatch();
            float y = ship.transform.position.y;
            Engine.Run(0.5f);
            Assert.Equal(y, ship.transform.position.y);
        }

        [Fact]
        public void MoveLeftRightTurnsAtTheMarkersAndExplodesOnADeadEnemy()
        {
            new LevelScene();
            var enemy = Make<BaseEnemy1943>("Enemy");
            var mover = Make<MoveLeftRight>("Mover", init: m => { m.baseEnemy = enemy; m.isMoveHorizontal = true; m.explosionPrefab = Hidden("Blast"); m.pointExplosion = Make<Transform>("Point", m.transform); });
            // The mover starts going left: x is -1 after 1 s.
            Engine.Run(1f);
            Assert.Equal(-1f, mover.transform.position.x, 2);
            // The CheckRayCang marker reverses it, and 2 s later it has gone from -1 to 1.
            mover.SendMessage("OnTriggerEnter2D", Collider("CheckRayCang"));
            Engine.Run(2f);
            Assert.Equal(1f, mover.transform.position.x, 2);
            // Moving vertically with isLeft false, y reaches 1 in 1 s.
            mover.isMoveHorizontal = false;
            mover.isLeft = false;
            Engine.Run(1f);
            Assert.Equal(1f, mover.transform.position.y, 2);

            // A bullet does nothing while the enemy has HP left. Once HP is 0 it spawns the Blast
            // at pointExplosion.
            enemy.currentHP = 1;
            mover.SendMessage("OnTriggerEnter2D", Bullet(1));
            Assert.Empty(Spawned("ExplosionPool", "Blast"));
            enemy.currentHP = 0;
            mover.SendMessage("OnTriggerEnter2D", Bullet(1));
            Assert.Equal(mover.pointExplosion.position, Spawned("ExplosionPool", "Blast").Single().position);
        }

        [Fact]
        public void PathLoopActionMovesOntoALoopPathOnceAndWalksItForEver()
        {
            var scene = new LevelScene();
            // A loop path at (0, 5) with local points (0,0), (1,0) and (1,1).
            var loop = Make<PathManager>("Loop", init: p =>
            {
                p.transform.position = new Vector3(0, 5, 0);
                foreach (var point in new[] { Vector3.zero, Vector3.right, new Vector3(1, 1, 0) }) Make<Transform>("P", p.transform, t => t.localPosition = point);
            });
            PathLoopAction Looper(string name, params PathManager[] paths) => Make<PathLoopAction>(name, init: l => { l.gameObject.AddComponent<BaseEnemy1943>(); l.pathLoops = paths; });
            var looper = Looper("Looper", loop);
            // After 0.9 s the looper is at y 4.5, still heading for the loop's first point at y 5.
            looper.SetLoopPath();
            Engine.Run(0.9f);
            Assert.Equal(4.5f, looper.transform.position.y, 1);
            // By 1.05 s it is on the loop: looping, closed, and on a PathPool copy.
            Engine.Run(0.15f);
            var move = looper.GetComponent<splineMove>();
            Assert.Equal((splineMove.LoopType.loop, true, true), (move.loopType, move.closeLoop, Pool("PathPool").IsSpawned(move.pathContainer.transform)));
            // A second SetLoopPath doesn't spawn another copy, and 10 s later the looper is still
            // moving.
            looper.SetLoopPath();
            Engine.Run(10f);
            Vector3 position = looper.transform.position;
            Engine.Step();
            Assert.Equal((1, true), (Spawned("PathPool", "Loop").Count(), position != looper.transform.position));

            var instant = Looper("Instant", loop);
            // The instant variant sets the loop at once, with no transfer time.
            instant.SetLoopPathInstanly();
            Assert.Equal((splineMove.LoopType.loop, 0f), (instant.GetComponent<splineMove>().loopType, instant.timeTransformPath));

            var log = CaptureLog();
            // With no paths, SetLoopPath logs this message.
            Looper("None").SetLoopPath();
            Assert.Contains("Paths was not found", log.ToString());
        }

        [Fact]
        public void SceneryScrollsAndLeaves()
        {
            new LevelScene();
            var island = Make<IsLand>("Island");
            var water = Make<Water2DScript>("Water", init: w => w.gameObject.AddComponent<SpriteRenderer>());
            var warning = Pool("ItemPool").Spawn(Hidden("Warning").AddComponent<DestroyWarning>().gameObject, Vector3.zero, Quaternion.identity);
            // In 1 s the island moves down 0.3 and the water's texture offset moves 0.01 along x.
            Engine.Run(1f);
            Assert.Equal(-0.3f, island.transform.position.y, 3);
            Assert.Equal(0.01f, water.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
            // The DeadZone hides the island, and Destroy returns the warning to ItemPool.
            island.SendMessage("OnTriggerEnter2D", Collider("DeadZone"));
            warning.GetComponent<DestroyWarning>().Destroy();
            Assert.Equal((false, false), (island.gameObject.activeSelf, Pool("ItemPool").IsSpawned(warning)));
        }
    }
}
