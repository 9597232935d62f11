/*
 * Builds the scene objects that player tests run against, on top of the level scene made by the
 * base class. The constructor creates them in order and keeps each in a read-only field. Plane and
 * Backup are static, so tests can make extra planes (for example as respawn prefabs) or a second
 * popup without a whole scene. Children created inactive hold objects that the code under test
 * switches on, such as the hit flash, the sweeper and the status lines.
 */
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using ZenveZa;
using static Game.Tests.GameTest;

namespace Game.Tests
{
    /// <summary>A level scene with the player: camera (size 8), music, a level that stays on its first wave, the plane, the HUD, the bomb effect, the sweep and the backup popup (inactive); prefabs wait under an inactive holder.</summary>
    public class PlayerScene : LevelScene
    {
        public readonly Transform prefabs;
        public readonly Camera cam;
        public readonly MusicBase music;
        public readonly PlayerState state;
        public readonly GameplayUI hud;
        public readonly GameEffect effect;
        public readonly PlayerSkill skill;
        public readonly CallForBackup backup;

        /// <summary>
        /// The level factory adds one NextWave whose private timeWait is 1000 seconds, longer than
        /// any test runs.
        /// </summary>
        public PlayerScene(string scene = "Level1") : base((s, level) => Make<NextWave>("Hold", level, w => Set(w, "timeWait", 1000f)), scene)
        {
            // Made first and inactive, so objects parented to it, like the wingman, do not run
            // until something spawns them.
            prefabs = Make<Transform>("Prefabs", active: false);
            // The MainCamera tag makes it Camera.main. Orthographic size 8 gives a view 16 units
            // tall, which sets the scale of the drag and clamp figures in the player tests.
            cam = Make<Camera>("Main Camera", init: c => { c.tag = "MainCamera"; c.orthographicSize = 8; c.transform.position = new Vector3(0, 0, -10); });
            // Three empty clips; the player tests check that the one playing is not the first.
            music = Make<MusicBase>("Music", init: m => m.music = new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            // The wingman is created under the inactive holder and handed to the plane as its
            // template.
            state = Plane("Plane", null, Make<Wingman>("Wingman", prefabs).gameObject);
            hud = Make<GameplayUI>("HUD", init: Hud);
            // nhay is the hit flash. It stays inactive until the plane's second hit turns it on.
            effect = Make<GameEffect>("Effect", init: e => e.nhay = Make<Transform>("Nhay", e.transform, active: false).gameObject);
            skill = Make<PlayerSkill>("Sweep", init: p =>
            {
                p.movingObject = Make<Transform>("Sweeper", p.transform, active: false);
                // Blast is the explosion spawned along the sweep; the sweep test counts them in
                // ExplosionPool.
                p.explosionPrefab = Hidden("Blast");
                // Private timings: damage every 0.5 s, an explosion every 0.1 s and a 0.5 s wait
                // before the drop.
                Set(p, "_timeDealDamageEach", 0.5f);
                Set(p, "_timeEachExplosion", 0.1f);
                Set(p, "_waitTimeDrop", 0.5f);
            });
            backup = Backup();
        }

        /// <summary>A plane tagged "Player": PlayerController, PlayerState, a PlayerAttack with one gun, the "BulletCheck" hit box (PlayerHealth) and the "ItemCheck" circle.</summary>
        public static PlayerState Plane(string name, Transform parent = null, GameObject wingman = null) => Make<PlayerState>(name, parent, s =>
        {
            s.tag = "Player";
            s.gameObject.AddComponent<PlayerController>();
            s.gameObject.AddComponent<PlayerAttack>();
            // One gun with a 0.2 s after-delay and an inactive bullet prefab.
            Make<WeaponSystem>("Gun", s.transform, w => w.gameObject.AddComponent<UbhShotCtrl>().m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 0.2f }));
            s.sprite = s.gameObject.AddComponent<SpriteRenderer>();
            // BulletCheck takes enemy hits and collects stars and items, while ItemCheck is the
            // circle that pulls items in.
            s.box = Make<BoxCollider2D>("BulletCheck", s.transform, b => b.gameObject.AddComponent<PlayerHealth>());
            s.boxImbibe = Make<CircleCollider2D>("ItemCheck", s.transform);
            s.fxItem = Make<Transform>("Fx", s.transform, active: false).gameObject;
            s.wingman = wingman;
        });

        /// <summary>
        /// Gives each HUD field its own named child of the HUD object. The local Hidden helper
        /// makes those children inactive.
        /// </summary>
        static void Hud(GameplayUI ui)
        {
            Transform t = ui.transform;
            Text Text(string name) => Make<Text>(name, t);
            GameObject Hidden(string name) => Make<Transform>(name, t, active: false).gameObject;
            (ui.starText, ui.textLevel, ui.itemTime, ui.introdemo1, ui.introdemo2, ui.specialItemCount) = (Text("Stars"), Text("Level"), Text("ItemTime"), Text("Intro1"), Text("Intro2"), Text("Special"));
            ui.skillButton = Make<Button>("Skill", t);
            ui.skillButtonRectTransform = ui.skillButton.GetComponent<RectTransform>();
            (ui.BarHp, ui.itemIcon, ui.timeCountDownItemIcon) = (Make<Image>("Hp", t), Make<Image>("ItemIcon", t), Make<Image>("Cooldown", t, active: false));
            // Five sprites named Icon0 to Icon4; a weapon item of level 2 is expected to show
            // Icon2.
            ui.listIcon = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Icon" + i }).ToArray();
            ui.StartLevel = Make<Transform>("Banner", t).gameObject;
            // Three star images; the HUD test checks which of them are enabled.
            ui.RateStar = Enumerable.Range(0, 3).Select(i => Make<Image>("Star" + i, t)).ToArray();
            ui.introdemo = new string[2];
            ui.ShowStartLevel = new[] { Hidden("Show0"), Hidden("Show1") };
            ui.specialItemUI = Hidden("SpecialItem");
            ui.Bosster = Make<Button>("Booster", t);
        }

        /// <summary>The backup popup (inactive): a slot for each aircraft in AirCraftKind order, the call button and the dog tag line.</summary>
        public static CallForBackup Backup() => Make<CallForBackup>("Backup", active: false, init: b =>
        {
            // Six slots, where slot i gets the AirCraftKind whose value is i, so slot order
            // follows the enum.
            b.items = Enumerable.Range(0, 6).Select(i => Make<AircraftBackupItem>("Slot" + i, b.transform, item =>
            {
                item.kind = (Elite.Data.AirCraftKind)i;
                item.statusText = Make<Text>("Status", item.transform, active: false);
                item.selected = Make<Transform>("Selected", item.transform, active: false).gameObject;
                (item.effectItem, item.effectAircaft) = (item.gameObject.AddComponent<UIEffect>(), Make<UIEffect>("Aircraft", item.transform));
            })).ToArray();
            b.backupButton = Make<Button>("Call", b.transform);
            // Stays inactive until the popup shows a dog tag count, as in the low-count case of
            // the backup test.
            b.currentDogtag = Make<Text>("DogTags", b.transform, active: false);
        });
    }
}
