/*
 * Exercises the game's effect components one behaviour per test, building each through Make so
 * fields set in init are in place before the object wakes, then advancing Engine time and
 * asserting on transforms, renderers, logs and animation names. Event-driven components report
 * through UnityEvents built by Logging, so one list captures both the order of calls and the game
 * time of each. The tests never check a frame rate directly; they assert states at chosen moments,
 * so timing limits are ranges or points safely before and after an expected change.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class EffectTests : GameTest
    {
        static UnityEvent Logging(List<string> log, string entry)
        {
            var e = new UnityEvent();
            e.AddListener(() => log.Add($"{entry}@{Time.time:0.0}"));
            return e;
        }

        [Fact]
        public void AnimationAndLoopEventsFireTheirEntries()
        {
            var log = new List<string>();
            // Two events share index 2; the assertion below expects only the first match, "B", to
            // fire, with "C" left silent.
            var events = Make<AnimationEvents>("Events", init: a => a.events = new[] { (1, "A"), (2, "B"), (2, "C") }.Select(e => new AnimationEvents.EventManager { index = e.Item1, eventFired = Logging(log, e.Item2) }).ToList());
            events.FireEventByIndex(2);
            // No event has index 9, so nothing is logged and the call must not throw.
            events.FireEventByIndex(9);
            events.TestDebug("quiet");
            Assert.Equal(new[] { "B@0.0" }, log);

            log.Clear();
            var loop = Make<LoopEvents>("Loop", init: l =>
            {
                (l.keyLoop, l.eventStartLoopData, l.eventKillLoopData) = (2, Logging(log, "start"), Logging(log, "kill"));
                // The delays add up: entry0 fires 1 s after the start and entry1 a further 2 s
                // later, at 3.0.
                l.loopDatas = new[] { 1f, 2f }.Select((d, i) => new LoopEvents.LoopData { delay = d, eventFired = Logging(log, "entry" + i) }).ToArray();
            });
            loop.StartLoopData();
            Engine.Run(5f);
            // Kill is logged before start, both at time 0, and with keyLoop 2 the 5 s run shows a
            // single pass of the two entries.
            Assert.Equal(new[] { "kill@0.0", "start@0.0", "entry0@1.0", "entry1@3.0" }, log);

            log.Clear();
            var forever = Make<LoopEvents>("Forever", init: l =>
            {
                (l.keyLoop, l.eventStartLoopData, l.eventKillLoopData) = (-1, new UnityEvent(), new UnityEvent());
                // keyLoop -1 keeps the single 0.5 s entry repeating until killed.
                l.loopDatas = new[] { new LoopEvents.LoopData { delay = 0.5f, eventFired = Logging(log, "tick") } };
            });
            forever.StartLoopData();
            Engine.Run(1.6f);
            forever.KillLoopData();
            Engine.Run(1f);
            // Ticks land at 0.5, 1.0 and 1.5 within the 1.6 s run; the second run after
            // KillLoopData must add none, leaving 3.
            Assert.Equal(3, log.Count);
        }

        [Fact]
        public void TimedObjectsLeaveAndDecorationsMoveOnceActive()
        {
            var doomed = Make<AutoDestroy>("Doomed", init: d => d.destroyTime = 0.5f);
            Engine.Run(0.4f);
            // Unity's overloaded == treats a destroyed object as null, so these checks show the
            // object alive at 0.4 s and gone by 0.55 s.
            Assert.True(doomed != null);
            Engine.Run(0.15f);
            Assert.True(doomed == null);

            var manager = Make<DecorationManager>("Decor", init: m => m.speed = 4);
            var decoration = Make<DecorationBehavior>("Island");
            var collider = decoration.gameObject.AddComponent<BoxCollider2D>();
            Engine.Run(0.5f);
            // The manager's speed is expected to reach the static DecorationBehavior.speed, while
            // the decoration stays at y 0 until it is activated.
            Assert.Equal((4f, 0f), (DecorationBehavior.speed, decoration.transform.position.y));
            manager.ActiveDecoration(collider);
            Engine.Run(0.5f);
            // Once active, it moves down at speed 4 for 0.5 s: 4 × 0.5 = 2, so y is -2.
            Assert.Equal(-2f, decoration.transform.position.y, 3);
            manager.DeactiveDecoration(collider);
            Engine.Step();
            // Deactivating through its collider is expected to destroy the decoration by the next
            // frame.
            Assert.True(decoration == null);
        }

        [Fact]
        public void MoversAndRotatorsTurnAtTheirSpeeds()
        {
            var mover = Make<AutoMove>("Mover", init: m => (m.translationSpeed, m.space) = (new Vector3(0, 2, 0), Space.World));
            var rotator = Make<AutoRotate>("Rotator", init: r => r.rotationSpeed = new Vector3(0, 0, 90));
            var spinner = Make<Rotate>("Spinner");
            for (int i = 0; i < 10; i++) Engine.Step();
            // The Spinner is made with default fields, so 330 degrees after ten steps comes from
            // its built-in rate.
            Assert.Equal(330f, spinner.transform.eulerAngles.z, 2);
            for (int i = 0; i < 20; i++) Engine.Step();
            Assert.Equal(1f, mover.transform.position.y, 3);
            for (int i = 0; i < 20; i++) Engine.Step();
            Assert.Equal(90f, rotator.transform.eulerAngles.z, 2);

            // Each turner asks for 6 rotations a minute; the random one may also draw up to a
            // maximum of 12.
            RotationScript Turning(bool enabled, bool random) => Make<RotationScript>("Turning", init: r => (r.rotationEnabled, r.rotationsPerMinute, r.randomRotationEnabled, r.rotationsPerMinuteMax) = (enabled, 6, random, 12));
            var steady = Turning(true, false);
            var random = Turning(true, true);
            var still = Turning(false, false);
            Engine.Step();
            // The first step draws the random rate; it is read here and must stay the same
            // afterwards.
            float drawn = random.rotationsPerMinute;
            Engine.Run(59f / 60f);
            // 6 rotations a minute is 36 degrees a second, so the steady turner is expected at 36
            // degrees after the step plus 59/60 s, while the disabled one stays at 0.
            Assert.Equal((36f, 0f, drawn), ((float)System.Math.Round(steady.transform.eulerAngles.z, 3), still.transform.eulerAngles.z, random.rotationsPerMinute));
            Assert.InRange(drawn, 6f, 12f);
        }

        [Fact]
        public void ScrollersMoveTheirTexturesAndWrapTheirBackgrounds()
        {
            var uv = Make<AutoScrollUV>("UV", init: u => { (u.speedX, u.speedY) = (30, 0.5f); u.gameObject.AddComponent<SpriteRenderer>(); });
            var texture = Make<Scrolling_texture>("Texture", init: t => t.gameObject.AddComponent<SpriteRenderer>());
            Engine.Step();
            // One step moves the offset by both speeds; the next step puts x back at 0 while y
            // keeps growing.
            Assert.Equal(new Vector2(0.6f, 0.01f), uv.GetComponent<Renderer>().material.mainTextureOffset);
            Engine.Step();
            Assert.Equal(new Vector2(0f, 0.02f), uv.GetComponent<Renderer>().material.mainTextureOffset);
            // Scrolling_texture's offset is tied to elapsed time, so the expected value is
            // computed from Time.time and not from a fixed number.
            Assert.Equal(new Vector2(0.9f * Time.time, -0.9f * Time.time), texture.GetComponent<Renderer>().material.mainTextureOffset);

            var repeating = Make<RepeatingBackground>("Repeating", init: r =>
            {
                (r.speed, r.saiso, r.groundCollider) = (2, 1.7f, r.gameObject.AddComponent<BoxCollider2D>());
                // The ground collider is 10 units tall, and that height and saiso both feed into
                // the wrap distance asserted below.
                r.groundCollider.size = new Vector2(1, 10);
                r.gameObject.AddComponent<Rigidbody2D>();
            });
            ScrollBackground Scroller(bool scroll) => Make<ScrollBackground>("Scroll", init: s =>
            {
                s.backgroundRenderer = s.gameObject.AddComponent<SpriteRenderer>();
                // A background renderer with fixed 10-unit bounds; creation is expected to move
                // the object from y 3 to y 10.
                s.backgroundRenderer.bounds = new Bounds(Vector3.zero, new Vector3(4, 10, 0));
                s.gameObject.AddComponent<Rigidbody2D>();
                (s.transform.position, s.allowScroll) = (new Vector3(0, 3, 0), scroll);
            });
            var scroll = Scroller(true);
            var idle = Scroller(false);
            Assert.Equal(10f, scroll.transform.position.y);
            Engine.Step();
            // The repeating background falls at its speed of 2, the scroller at 0.5, and the
            // scroller with scrolling off does not move.
            Assert.Equal((new Vector2(0, -2), new Vector2(0, -0.5f), Vector2.zero), (repeating.GetComponent<Rigidbody2D>().velocity, scroll.GetComponent<Rigidbody2D>().velocity, idle.GetComponent<Rigidbody2D>().velocity));
            repeating.transform.position = new Vector3(0, -17.5f, 0);
            scroll.transform.position = idle.transform.position = new Vector3(0, -10.5f, 0);
            Engine.Step();
            // Past their lower limits, the repeating background jumps up 34 (to 16.5) and the
            // scroller up 20 (to 9.5), while the idle one stays put.
            Assert.Equal((16.5f, 9.5f, -10.5f), (repeating.transform.position.y, scroll.transform.position.y, idle.transform.position.y));
            scroll.allowScroll = false;
            Engine.Step();
            // Turning allowScroll off on a moving scroller is expected to bring its velocity to
            // zero by the next step.
            Assert.Equal(Vector2.zero, scroll.GetComponent<Rigidbody2D>().velocity);
        }

        [Fact]
        public void RenderersRestoreTheirLineClearTheirTrailAndTakeTheirLayer()
        {
            var line = Make<RestartLineRenderer>("Line", init: l =>
            {
                var renderer = l.gameObject.AddComponent<LineRenderer>();
                renderer.SetPosition(0, new Vector3(1, 2, 0));
                // These positions exist when the component wakes; the test expects them to be
                // restored after the line is changed and the object is re-enabled.
                renderer.SetPosition(1, new Vector3(3, 4, 0));
            }).GetComponent<LineRenderer>();
            line.SetPosition(0, Vector3.zero);
            line.gameObject.SetActive(false);
            line.gameObject.SetActive(true);
            Assert.Equal((new Vector3(1, 2, 0), new Vector3(3, 4, 0)), (line.GetPosition(0), line.GetPosition(1)));

            var trail = Make<RestartTrail>("Trail", init: t => t.gameObject.AddComponent<TrailRenderer>()).GetComponent<TrailRenderer>();
            trail.AddPosition(Vector3.one);
            trail.gameObject.SetActive(false);
            trail.gameObject.SetActive(true);
            // Re-enabling the object is expected to empty the trail of the point added before.
            Assert.Equal(0, trail.positionCount);

            var particles = Make<SetRendererSortingLayer>("Particles", init: s => { (s.sortingLayerName, s.sortingLayerId) = ("FX", 7); s.gameObject.AddComponent<ParticleSystemRenderer>(); });
            Engine.Step();
            var renderer = particles.GetComponent<Renderer>();
            // The id given to the component is expected to end up as the renderer's sortingOrder,
            // next to the named layer.
            Assert.Equal(("FX", 7), (renderer.sortingLayerName, renderer.sortingOrder));
        }

        [Fact]
        public void ScreenTweensRunOnUnscaledTimeSetByTheShinyDemo()
        {
            Make<Demo_ShinyEffectForUGUI>("Shiny").SetTimeScale(0.5f);
            Assert.Equal(0.5f, Time.timeScale);
            // With timeScale at 0, scaled time stands still, so the screen tweens below can only
            // finish if they run on unscaled time.
            Time.timeScale = 0;
            var screen = Make<ScreenMgr.Dotween>("Screen", init: s => s.transform.localScale = Vector3.zero);
            screen.OnAnimationIn();
            Engine.Run(0.1f);
            // After 0.1 s the scale-in is partway, and by 0.16 s it has finished at one.
            Assert.InRange(screen.transform.localScale.x, 0.1f, 0.99f);
            Engine.Run(0.06f);
            Assert.Equal(Vector3.one, screen.transform.localScale);
            screen.OnAnimationOut();
            Engine.Run(0.12f);
            // The scale-out ends at zero within 0.12 s and also deactivates the object.
            Assert.Equal((Vector3.zero, false), (screen.transform.localScale, screen.gameObject.activeSelf));
        }

        [Fact]
        public void TheSteamEmitterPuffsForAWhileAndSkipsAnEmptySlot()
        {
            var emitter = Make<ParticleEmitter>("Steam");
            var steam = Make<DemoRandomSteamEmitter>("Emitter", init: e => e.emitters = new[] { emitter });
            // The log is captured before the emitter with the empty slot is made, so anything it
            // logs while waking or puffing is caught.
            var log = CaptureLog();
            Make<DemoRandomSteamEmitter>("Empty", init: e => e.emitters = new ParticleEmitter[1]);
            Engine.Run(0.13f);
            Assert.True(emitter.emit);
            // Cancelling its scheduled calls means no new puff starts, so the loop below times how
            // long the current puff lasts, up to 4 s.
            steam.CancelInvoke();
            while (emitter.emit && Time.time < 4f) Engine.Step();
            Assert.InRange(Time.time, 0.58f, 3.15f);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void EffectsSpawnOnTheirFrameAndSequencesPlayInOrder()
        {
            var parent = Make<Transform>("Parent", init: p => p.position = new Vector3(1, 2, 0));
            var flipped = Make<Transform>("Flipped", init: p => (p.position, p.localScale) = (new Vector3(-1, 0, 0), new Vector3(-1, 1, 1)));
            // Templates sit under an inactive parent, so only the copies placed under the targets
            // become active.
            var fx = Make<Transform>("Prefabs", active: false);
            var player = Make<PlayEffectByFrame>("Effects", init: p =>
            {
                p.ani = p.gameObject.AddComponent<SkeletonAnimation>();
                p.effects = new List<PlayEffectByFrame.EffectData> { new PlayEffectByFrame.EffectData { clip = "attack", frames = new[] { parent, flipped }.Select(t => new PlayEffectByFrame.FrameData { Frame = 30, FxObj = Make<Transform>("Spark", fx).gameObject, Parent = t, SetEffectIsChild = true }).ToList() } };
            });
            Engine.Step();
            player.ani.AnimationState.SetAnimation(0, "attack", false);
            Engine.Run(0.45f);
            // Frame 30 is not reached by 0.45 s but is by 0.55 s, when a copy appears under each
            // target.
            Assert.Equal(0, parent.childCount);
            Engine.Run(0.1f);
            var spark = parent.GetChild(0);
            Assert.Equal((new Vector3(1, 2, 0), Vector3.one, 0f), (spark.position, spark.localScale, spark.localEulerAngles.y));
            // Under the parent with x scale -1 the copy is expected to turn 180 degrees about y,
            // mirroring it back.
            Assert.Equal(180f, flipped.GetChild(0).localEulerAngles.y, 2);

            // Made inactive, so the first animation begins when the object is enabled below.
            var sequence = Make<SequenceAnim>("Sequence", active: false, init: s => { s.gameObject.AddComponent<SkeletonAnimation>(); (s.firstAnimationName, s.lastAnimationName) = ("appear", "idle"); });
            var skeleton = sequence.GetComponent<SkeletonAnimation>();
            sequence.gameObject.SetActive(true);
            Assert.Equal("appear", skeleton.AnimationName);
            Engine.Run(1.1f);
            Assert.Equal("idle", skeleton.AnimationName);
            Engine.Run(3f);
            // After moving to "idle", the sequence stays there rather than going back to "appear".
            Assert.Equal("idle", skeleton.AnimationName);
            sequence.gameObject.SetActive(false);
            sequence.gameObject.SetActive(true);
            // Enabling the object again restarts the sequence from its first animation.
            Assert.Equal("appear", skeleton.AnimationName);
        }
    }
}
