/*
 * Checks a collision-event propagation library and a GameObject pooler, along with their example
 * UI components. Record attaches to either a C# event or a UnityEvent property by reflection, so
 * one helper covers every propagator variant. Propagator types are looked up by name from a kind
 * and a variant suffix (N, U, N2D, U2D) and driven with SendMessage, as Unity would drive them.
 * Names turns the recorded raises into a space-separated list of event names for order checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalraRo.Auxiliary;
using DalraRo.Collisions;
using DalraRo.Collisions.Examples;
using DalraRo.ObjectPooling;
using DalraRo.ObjectPooling.Examples;
using DalraRo.Propagators;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LibraryTests : GameTest
    {
        /// <summary>Records each raise of target's C# event or UnityEvent property into calls, as [name, arguments...].</summary>
        static List<object[]> Record(object target, string name, List<object[]> calls = null)
        {
            // Passing one list to several Record calls keeps the order of raises across different
            // events.
            calls ??= new List<object[]>();
            // A real C# event is used when the type declares one under this name.
            System.Reflection.EventInfo e = target.GetType().GetEvent(name);
            if (e != null)
            {
                e.AddEventHandler(target, Recording(e.EventHandlerType, calls, name));
                return calls;
            }
            // Otherwise the name must be a property holding a UnityEvent. If neither exists,
            // GetProperty returns null and the call throws.
            object unityEvent = target.GetType().GetProperty(name).GetValue(target);
            // AddListener is found on the runtime type, and its parameter type gives the delegate
            // type for Recording, so UnityEvents of any arity work.
            MethodInfo add = unityEvent.GetType().GetMethod("AddListener");
            add.Invoke(unityEvent, new object[] { Recording(add.GetParameters()[0].ParameterType, calls, name) });
            return calls;
        }

        /// <summary>
        /// The first element of each record is the event name.
        /// </summary>
        static string Names(List<object[]> calls) => string.Join(" ", calls.Select(c => c[0]));
        static T Inside<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        /// <summary>
        /// Four kinds times four variants gives 16 cases.
        /// </summary>
        public static IEnumerable<object[]> SingleEventPropagators =>
            from kind in new[] { "CollisionEnter", "CollisionExit", "TriggerEnter", "TriggerExit" }
            from variant in new[] { "N", "U", "N2D", "U2D" }
            select new object[] { kind, variant };

        [Theory]
        [MemberData(nameof(SingleEventPropagators))]
        public void EachSingleEventPropagatorRaisesItsEventOnceWithTheCollider(string kind, string variant)
        {
            bool twoD = variant.EndsWith("2D");
            // For example, TriggerEnter with U2D resolves TriggerEnterPropagatorU2D from the
            // assembly holding CollisionHandler.
            var propagator = (Component)new GameObject("Propagator").AddComponent(typeof(CollisionHandler).Assembly.GetType("DalraRo.Collisions." + kind + "Propagator" + variant));
            Component collider = twoD ? Inside<BoxCollider2D>("Other") : Inside<Collider>("Other");
            // Trigger messages carry the collider itself; collision messages wrap it in a
            // Collision or Collision2D.
            object message = kind.StartsWith("Trigger") ? collider : twoD ? new Collision2D { collider = (Collider2D)collider } : new Collision { collider = (Collider)collider };
            var calls = Record(propagator, kind);
            // The message name gets a 2D suffix for 2D variants, as in OnTriggerEnter2D.
            propagator.SendMessage("On" + kind + (twoD ? "2D" : ""), message);
            // The event fires once, and its first argument after the name is the collider.
            Assert.Same(collider, calls.Single()[1]);
        }

        [Fact]
        public void TheFiltersKeepTheTagTheLayerAndTheFirstContactAndCanRemoveThePropagator()
        {
            // Builds a fresh propagator, applies one setting, sends the contacts, and returns how
            // many raises got through.
            int Count(System.Action<TriggerEnterPropagatorN2D> set, params Collider2D[] contacts)
            {
                var propagator = Inside<TriggerEnterPropagatorN2D>("Filter");
                set(propagator);
                var calls = Record(propagator, "TriggerEnter");
                foreach (var contact in contacts) propagator.SendMessage("OnTriggerEnter2D", contact);
                return calls.Count;
            }
            var plain = Inside<BoxCollider2D>("Plain");
            var enemy = Inside<BoxCollider2D>("Enemy");
            enemy.tag = "Enemy";
            var ui = Inside<BoxCollider2D>("UI");
            ui.gameObject.layer = 5;
            // The tag filter passes only the Enemy-tagged contact.
            Assert.Equal(1, Count(p => p.considerOnlyTag = "Enemy", plain, enemy));
            // A mask of 1 admits layer 0 only, so the UI collider on layer 5 is dropped and the
            // plain one passes.
            Assert.Equal(1, Count(p => (p.useLayerMask, p.layerMask) = (true, 1), ui, plain));
            // oneShot lets only the first of two contacts through.
            Assert.Equal(1, Count(p => p.oneShot = true, plain, enemy));
            TriggerEnterPropagatorN2D doomed = null;
            // With autoDestruction, one contact removes the propagator. After a step Unity's ==
            // reports it as null.
            Count(p => (doomed, p.autoDestruction) = (p, true), plain);
            Engine.Step();
            Assert.True(doomed == null);
        }

        public static IEnumerable<object[]> Trackers => new[] { "N", "U", "N2D", "U2D" }.Select(v => new object[] { v });

        [Theory]
        [MemberData(nameof(Trackers))]
        public void TriggerTrackersCountTheCollidersInsideAndReportTheLastExit(string variant)
        {
            bool twoD = variant.EndsWith("2D");
            var tracker = (Component)new GameObject("Tracker").AddComponent(typeof(CollisionHandler).Assembly.GetType("DalraRo.Collisions.TriggerEventPropagator" + variant));
            var calls = Record(tracker, "TriggerEnter");
            Record(tracker, "TriggerExit", calls);
            Record(tracker, "TriggerEmpty", calls);
            Component a = twoD ? Inside<BoxCollider2D>("A") : Inside<Collider>("A"), b = twoD ? Inside<BoxCollider2D>("B") : Inside<Collider>("B");
            // Others is read by reflection because each variant has a different type.
            int Inside() => ((IEnumerable<Component>)tracker.GetType().GetProperty("Others").GetValue(tracker)).Count();
            void Send(string message, Component other) => tracker.SendMessage(message + (twoD ? "2D" : ""), other);
            // b enters twice but is counted once, and only one TriggerEnter is raised for it.
            Send("OnTriggerEnter", a);
            Send("OnTriggerEnter", b);
            Send("OnTriggerEnter", b);
            Assert.Equal(2, Inside());
            Send("OnTriggerExit", a);
            Assert.Equal(1, Inside());
            // The last exit raises TriggerExit and then TriggerEmpty.
            Send("OnTriggerExit", b);
            Assert.Equal("TriggerEnter TriggerEnter TriggerExit TriggerExit TriggerEmpty", Names(calls));
        }

        [Fact]
        public void FilteringDropsCollidersThatLeftWithoutAnExit()
        {
            var tracker = Inside<TriggerEventPropagatorN>("Tracker");
            (tracker.useFiltering, tracker.checkDelay) = (true, 0.1f);
            var calls = Record(tracker, "TriggerExit");
            Record(tracker, "TriggerEmpty", calls);
            var hidden = Inside<Collider>("Hidden");
            var gone = Inside<Collider>("Gone");
            // Neither collider will send an exit message: one is deactivated and one destroyed.
            tracker.SendMessage("OnTriggerEnter", hidden);
            tracker.SendMessage("OnTriggerEnter", gone);
            Engine.Step();
            hidden.gameObject.SetActive(false);
            Object.Destroy(gone.gameObject);
            // 0.12 s passes the 0.1 s checkDelay, so filtering reports both exits and then empty.
            Engine.Run(0.12f);
            Assert.Equal("TriggerExit TriggerExit TriggerEmpty", Names(calls));
            Assert.True(tracker.IsEmpty);
        }

        [Fact]
        public void TheDisablePropagatorOptionReportsADeactivatedColliderAtOnce()
        {
            var tracker = Inside<TriggerEventPropagatorN>("Tracker");
            (tracker.useOnDisablePropagator, tracker.useFiltering) = (true, true);
            var calls = Record(tracker, "TriggerExit");
            var other = Inside<Collider>("Other");
            tracker.SendMessage("OnTriggerEnter", other);
            // After a step the entering collider carries an OnDisablePropagatorN, and filtering
            // has been switched off, since the two options exclude each other.
            Engine.Step();
            Assert.NotNull(other.GetComponent<OnDisablePropagatorN>());
            Assert.False(tracker.useFiltering);
            // Deactivating the collider raises TriggerExit at once, with no step.
            other.gameObject.SetActive(false);
            Assert.Same(other, calls.Single()[1]);
        }

        [Theory]
        [InlineData("N")]
        [InlineData("U")]
        public void LifecyclePropagatorsRaiseEnabledDisabledAndDestroyed(string variant)
        {
            var o = new GameObject("Life");
            // The object starts inactive, so the listeners are hooked before the first enable.
            o.SetActive(false);
            var calls = new List<object[]>();
            var propagators = new[] { "Enable", "Disable", "Destroy" }.Select(m => (Component)o.AddComponent(typeof(OnDisablePropagatorN).Assembly.GetType("DalraRo.Propagators.On" + m + "Propagator" + variant))).ToArray();
            for (int i = 0; i < 3; i++) Record(propagators[i], new[] { "Enabled", "Disabled", "Destroyed" }[i], calls);
            o.SetActive(true);
            o.SetActive(false);
            // Unity defers Destroy to the end of the frame, so a step is needed before Destroyed
            // is raised.
            Object.Destroy(o);
            Engine.Step();
            Assert.Equal("Enabled Disabled Destroyed", Names(calls));
            // The N variants pass the propagator itself as the argument.
            if (variant == "N") Assert.Equal(propagators, calls.Select(c => (Component)c[1]));
        }

        [Fact]
        public void AnAnimationClipEventIsPropagated()
        {
            var propagator = Inside<AnimationEventPropagatorU>("Clip");
            var calls = Record(propagator, "AnimationEventLaunched");
            // The AnimationEvent message's string is passed on unchanged.
            propagator.SendMessage("AnimationEvent", "hit");
            Assert.Equal("hit", calls.Single()[1]);
        }

        [Fact]
        public void ThePoolerPrefabricatesSpawnsRecyclesAndGrows()
        {
            var prefab = Hidden("Pooled");
            // Prefabricate fills a new pool with 3 inactive instances.
            GameObjectPooler.Prefabricate(prefab, 3);
            Assert.True(GameObjectPooler.TryGetPoolForPrefab(prefab, out GameObjectPool pool));
            Assert.Equal(3, pool.InactiveInstances.Count(i => !i.activeSelf));
            var parent = new GameObject("Parent").transform;
            // Four spawns use up the 3 prefabricated instances and make one more, all distinct,
            // active and under the parent.
            var spawned = Enumerable.Range(0, 4).Select(i => GameObjectPooler.Spawn(prefab, parent)).ToList();
            Assert.All(spawned, s => Assert.True(s.activeSelf && s.transform.parent == parent));
            Assert.Equal(4, spawned.Distinct().Count());
            // Recycling deactivates the instance, and it becomes the pool's only inactive one.
            GameObjectPooler.Recycle(spawned[0]);
            Assert.Equal((false, 1), (spawned[0].activeSelf, pool.InactiveInstances.Count()));

            var stranger = new GameObject("Stranger");
            // An object that came from no pool is destroyed instead, which takes effect after the
            // step.
            GameObjectPooler.Recycle(stranger);
            Engine.Step();
            Assert.True(stranger == null);
            var inactivated = new List<GameObject>();
            // Pop returns the recycled instance, and Inactivate hands it to the callback.
            GameObject popped = pool.Pop();
            pool.Inactivate(popped, inactivated.Add);
            Assert.Equal((spawned[0], spawned[0]), (popped, inactivated.Single()));
            // A prefab that was never pooled has no pool.
            Assert.False(GameObjectPooler.TryGetPoolForPrefab(Hidden("Unused"), out _));
        }

        [Fact]
        public void TheSpawnerSpawnsWhileEnabledAndAutoDestructionRecycles()
        {
            var prefab = Hidden("Spawned");
            var spawner = Make<PrefabSpawner>("Spawner", init: s => (s.prefabs, s.threshold, s.multiplier) = (new List<GameObject> { prefab }, 0.5f, 2));
            // 1.1 s spans two 0.5 s thresholds, and each spawns multiplier 2 instances, giving 4.
            Engine.Run(1.1f);
            GameObjectPooler.TryGetPoolForPrefab(prefab, out GameObjectPool pool);
            Assert.Equal(4, pool.ActiveInstances.Count());
            var toggle = Make<SpawnToggleExample>("Toggle", init: t => t.spawner = spawner).GetComponent<Toggle>();
            // Turning the toggle on and then off disables the spawner, so no more instances appear
            // over the next second.
            toggle.isOn = true;
            toggle.isOn = false;
            Engine.Run(1f);
            Assert.Equal((false, 4), (spawner.enabled, pool.ActiveInstances.Count()));
            toggle.isOn = true;
            Assert.True(spawner.enabled);

            var mortal = Hidden("Mortal");
            mortal.AddComponent<AutoDestruction>().lifeTime = 0.3f;
            var instance = GameObjectPooler.Spawn(mortal, null);
            // With a 0.3 s lifetime the instance is still active at 0.28 s and back in the pool by
            // 0.33 s.
            Engine.Run(0.28f);
            Assert.True(instance.activeSelf);
            Engine.Run(0.05f);
            GameObjectPooler.TryGetPoolForPrefab(mortal, out GameObjectPool mortals);
            Assert.Equal((false, instance), (instance.activeSelf, mortals.InactiveInstances.Single()));
        }

        [Fact]
        public void TheCounterExamplesShowHowManyAreInside()
        {
            var tracker = Inside<TriggerEventPropagatorN2D>("Tracker");
            // The text starts as a prefix, and the count is shown after it.
            var counter = Make<ColliderCounterExample2D>("Counter", init: c => { c.gameObject.AddComponent<Text>().text = "Inside: "; c.triggerEventPropagator = tracker; });
            var tracker3D = Inside<TriggerEventPropagatorN>("Tracker3D");
            var counter3D = Make<ColliderCounterExample>("Counter3D", init: c => { c.gameObject.AddComponent<Text>().text = "Inside: "; c.triggerEventPropagator = tracker3D; });
            Engine.Step();
            var a = Inside<BoxCollider2D>("A");
            tracker.SendMessage("OnTriggerEnter2D", a);
            tracker.SendMessage("OnTriggerEnter2D", Inside<BoxCollider2D>("B"));
            tracker3D.SendMessage("OnTriggerEnter", Inside<Collider>("C"));
            // The 2D counter sees A and B; the 3D counter sees C alone.
            Assert.Equal(("Inside: 2", "Inside: 1"), (counter.GetComponent<Text>().text, counter3D.GetComponent<Text>().text));
            // After A exits, the text is rebuilt from the prefix, not appended to.
            tracker.SendMessage("OnTriggerExit2D", a);
            Assert.Equal("Inside: 1", counter.GetComponent<Text>().text);
        }

        [Fact]
        public void TheFilterTogglesExcludeOneAnother()
        {
            var tracker = Inside<TriggerEventPropagatorN>("Tracker");
            // The filter toggle starts inactive so it can be wired to the other toggle before its
            // first enable.
            var filter = Make<FilterToggleExample>("Filter", active: false, init: f => f.propagator = tracker);
            var disable = Make<UseOnDisablePropagatorToggleExample>("Disable", init: d => (d.propagator, d.otherToggle) = (tracker, filter.GetComponent<Toggle>()));
            filter.otherToggle = disable.GetComponent<Toggle>();
            filter.gameObject.SetActive(true);
            filter.GetComponent<Toggle>().isOn = true;
            // Turning the disable option on turns the filter toggle off and sets the tracker to
            // match.
            disable.GetComponent<Toggle>().isOn = true;
            Assert.Equal((false, true, false), (filter.GetComponent<Toggle>().isOn, tracker.useOnDisablePropagator, tracker.useFiltering));
            // Turning the filter back on reverses this.
            filter.GetComponent<Toggle>().isOn = true;
            Assert.Equal((false, false, true), (disable.GetComponent<Toggle>().isOn, tracker.useOnDisablePropagator, tracker.useFiltering));
        }

        [Fact]
        public void TheSlidersShowAndSetTheSpawnersValues()
        {
            var spawner = Make<PrefabSpawner>("Spawner", init: s => (s.threshold, s.multiplier, s.enabled) = (0.4f, 1, false));
            Slider SliderOf(Component c) { var s = c.GetComponent<Slider>(); s.maxValue = 10; return s; }
            var multiplier = SliderOf(Make<SpawnMultiplierSlider>("Multiplier", init: m => m.spawner = spawner));
            var rate = SliderOf(Make<SpawnRateSlider>("Rate", init: r => r.spawner = spawner));
            Engine.Step();
            // Both sliders start at the spawner's values.
            Assert.Equal((1f, 0.4f), (multiplier.value, rate.value));
            multiplier.value = 2.9f;
            rate.value = 0.75f;
            // A multiplier of 2.9 becomes 2 on the spawner, so the fraction is dropped.
            Assert.Equal((2, 0.75f), (spawner.multiplier, spawner.threshold));

            var prefab = Hidden("Aging");
            prefab.AddComponent<AutoDestruction>();
            var example = Make<PoolerExample>("Pooler", init: p => p.prefabs = new List<GameObject> { prefab });
            // Setting the slider to 4 writes lifeTime 4 to the prefab.
            var life = Make<LifeTimeSlider>("Life", init: l => { l.poolerController = example; l.GetComponent<Slider>().maxValue = 10; l.GetComponent<Slider>().value = 4; });
            Assert.Equal(4f, prefab.GetComponent<AutoDestruction>().lifeTime);
            GameObjectPooler.Prefabricate(prefab, 1);
            var active = GameObjectPooler.Spawn(prefab, null);
            GameObjectPooler.Prefabricate(prefab, 1);
            // Moving the slider to 6 updates the prefab and every pooled instance, active or
            // inactive.
            life.GetComponent<Slider>().value = 6;
            GameObjectPooler.TryGetPoolForPrefab(prefab, out GameObjectPool pool);
            Assert.All(pool.InactiveInstances.Concat(pool.ActiveInstances).Append(prefab), o => Assert.Equal(6f, o.GetComponent<AutoDestruction>().lifeTime));
        }

        /// <summary>Counts the instances that woke.</summary>
        public class Awakes : MonoBehaviour
        {
            /// <summary>
            /// Static, so it counts wakes across every instance and is read as a before and after
            /// difference.
            /// </summary>
            public static int Count;
            void Awake() => Count++;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ThePerformanceExamplePoolsOrClonesEachFrame(bool pooling)
        {
            // The prefab sits under an inactive parent, so it doesn't wake itself.
            var prefab = Make<Awakes>("Load", Make<Transform>("Prefabs", active: false)).gameObject;
            var example = Make<PoolerPerformanceExample>("Performance", init: p =>
            {
                (p.prefab, p.objectsPerFrame, p.objectCountText, p.slider) = (prefab, 5, Make<Text>("Count", init: t => t.text = "Objects: "), Make<Slider>("Slider", init: s => s.maxValue = 100));
                p.toggle = Make<Toggle>("Toggle", init: t => t.isOn = pooling);
            });
            Engine.Step();
            // The count is taken after the first frame, so only the second frame's wakes are
            // compared.
            int woken = Awakes.Count;
            Engine.Step();
            // Pooling reuses instances, so none wake; cloning wakes 5 new ones. Either way the
            // text shows 5.
            Assert.Equal((pooling ? woken : woken + 5, "Objects: 5"), (Awakes.Count, example.objectCountText.text));
            // FindObjectsOfType skips inactive objects, so none of the frame's objects is left
            // active.
            Assert.Empty(Object.FindObjectsOfType<Awakes>());
        }

        [Fact]
        public void TheMoverExamplesRestoreGravityWhenTheMouseIsUp()
        {
            Make<Camera>("Main Camera", init: c => c.tag = "MainCamera");
            Make<UnityEngine.EventSystems.EventSystem>("Events");
            var circle = Make<CircleMoverExample>("Circle", init: c => { c.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0; c.normalGravityScale = 3; });
            var sphere = Make<SphereMoverExample>("Sphere", init: s => s.gameObject.AddComponent<Rigidbody>().useGravity = false);
            // Press at (500, 500) for one step, then release.
            Engine.SetMouse(true, new Vector2(500, 500));
            Engine.Step();
            Engine.SetMouse(false, Vector2.zero);
            Engine.Step();
            var (body2D, body) = (circle.GetComponent<Rigidbody2D>(), sphere.GetComponent<Rigidbody>());
            // On release the circle's gravity returns to normalGravityScale 3 with rotation
            // frozen, and the sphere's gravity comes back on with rotation frozen.
            Assert.Equal((3f, RigidbodyConstraints2D.FreezeRotation), (body2D.gravityScale, body2D.constraints));
            Assert.Equal((true, RigidbodyConstraints.FreezeRotation), (body.useGravity, body.constraints));
        }
    }
}
