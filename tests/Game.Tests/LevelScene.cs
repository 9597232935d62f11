using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using SWS;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ZenveZa;
using static Game.Tests.GameTest;

namespace Game.Tests
{
    /// <summary>Counts the calls of an enemy action, as "index:|y|", y being where the enemy stood.</summary>
    public class Recorder : MonoBehaviour
    {
        public static readonly List<string> Calls = new List<string>();
        public void Record() => Calls.Add($"{GetComponent<BaseEnemy>().index}:{Math.Abs(Math.Round(transform.position.y, 1))}");
    }

    /// <summary>A level scene (by default "Level1") built as a scene load would: the four pools, the HUD, sound, a path of four waypoints 1 apart going down, and the level manager with the waves the test adds.</summary>
    public class LevelScene
    {
        public readonly PathManager path;
        public readonly UIManager uiManager;
        public readonly SoundBase sound;
        public readonly LevelManager level;

        public LevelScene(Action<LevelScene, Transform> waves = null, string scene = "Level1")
        {
            MenuScene.ResetStatics();
            Recorder.Calls.Clear();
            SceneManager.LoadScene(scene);
            Engine.Step();
            foreach (string pool in new[] { "EnemyPool", "PathPool", "ItemPool", "ExplosionPool" }) Make<SpawnPool>(pool, init: p => p.poolName = pool);
            uiManager = Make<UIManager>("UIManager");
            sound = Make<SoundBase>("SoundBase", init: s => { s.vacham = new AudioClip(); s.Explose = new AudioClip(); });
            path = Make<PathManager>("Path", init: p => { for (int i = 0; i < 4; i++) Make<Transform>("P" + i, p.transform, t => t.localPosition = new Vector3(0, -i, 0)); });
            level = Make<LevelManager>("LevelManager", init: l => waves?.Invoke(this, l.transform));
        }

        public static SpawnPool Pool(string name) => PoolManager.Pools[name];
        public static IEnumerable<Transform> Spawned(string pool, string name) => Pool(pool).transform.Cast<Transform>().Where(t => t.name == name && t.gameObject.activeSelf);
        public AudioClip LastSound => sound.GetComponent<AudioSource>().oneShots.LastOrDefault();

        /// <summary>An inactive enemy template: its hit box child, and one action "A" wired (persistently) to its Recorder.</summary>
        public static T Enemy<T>(string id, int hp = 10, int score = 7) where T : BaseEnemy => Make<T>(id, active: false, init: e =>
        {
            e.ID = id;
            e.maxHP = hp;
            e.score = score;
            e.dieExplosion = Hidden("Boom");
            Make<EnemyHit>("Hit", e.transform, h => { h.m_BaseEnemy = e; h.gameObject.AddComponent<BoxCollider2D>(); });
            var action = new UnityEvent();
            UnityEventTools.AddPersistentListener(action, e.gameObject.AddComponent<Recorder>().Record);
            e.m_Action = new List<EnemyAction> { new EnemyAction { displayName = "A", action = action } };
        });

        public static BaseEnemy1943 Enemy(string id, int hp = 10, int score = 7) => Enemy<BaseEnemy1943>(id, hp, score);

        public static PointAndAction Rule(string type, int x = 0, float y = 0, string action = "A") => new PointAndAction { type = type, x = x, y = y, actionName = action };

        /// <summary>A wave under parent; turns adds its turns before it wakes.</summary>
        public static WaveManager Wave(Transform parent, string name = "Wave", Action<Transform> turns = null) => Make<WaveManager>(name, parent, w => turns?.Invoke(w.transform));

        /// <summary>A MiniDesignEx1 turn of number enemies, one a second, on the scene's path.</summary>
        public MiniDesignEx1 Turn(Component wave, GameObject enemy, int number, int hp = 4, float speed = 1, params PointAndAction[] rules) => Make<MiniDesignEx1>("Turn", wave.transform, t =>
        {
            t.path = path;
            t.timeToNextEnemy = 1;
            t.listMiniTurn = new[] { new MiniTurnEx1 { enemyPrefab = enemy, number = number, ParamEx1 = new ParamTurnEx1 { speedTurn = speed, hpTurn = hp }, pointAndAction = rules } };
        });

        public static Collider2D Collider(string tag, Action<GameObject> init = null)
        {
            var o = new GameObject(tag) { tag = tag };
            init?.Invoke(o);
            return o.AddComponent<BoxCollider2D>();
        }

        /// <summary>A "PlayerBullet" collider with an SgkBullet of that power, exploding into "Spark".</summary>
        public static Collider2D Bullet(float power) => Collider("PlayerBullet", o => { var b = o.AddComponent<SgkBullet>(); b.power = power; b.explosionPrefab = Hidden("Spark"); });

        /// <summary>An enemy bullet of that power from the bullet pool (SgkBullet beside its UbhBullet), exploding into "Spark".</summary>
        public static SgkBullet EnemyBullet(float power)
        {
            var prefab = Hidden("EnemyBullet");
            prefab.AddComponent<BoxCollider2D>();
            var bullet = prefab.AddComponent<SgkBullet>();
            (bullet.power, bullet.explosionPrefab) = (power, Hidden("Spark"));
            return UbhObjectPool.instance.GetBullet(prefab, Vector3.zero).GetComponent<SgkBullet>();
        }

        public static void Hit(Component enemy, Collider2D collider) => enemy.GetComponentInChildren<EnemyHit>().SendMessage("OnTriggerEnter2D", collider);

        public static void KillAll()
        {
            foreach (BaseEnemy enemy in LevelManager.aliveEnemy.ToList()) enemy.Die();
        }
    }
}
