/*
 * Spawns effect prefabs at chosen frames of a Spine animation. Play flattens every EffectData
 * frame that has a prefab into a fresh queue of timed actions, converting frames to seconds with
 * FPS. Play runs on enable when playOnEnable is set, and each time the animation state starts an
 * entry. Update compares the queued times with track 0's current time, then instantiates and
 * removes at most one due action per frame. UpdateEffect is an editor context-menu action that
 * prunes frames with no prefab and effects left without frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine.Unity;
using Spine;

public class PlayEffectByFrame : MonoBehaviour
{
    /// <summary>
    /// Turns authored frame numbers into seconds: at 60, frame 30 becomes 0.5.
    /// </summary>
    public static int FPS = 60;

    [Serializable]
    public class EffectData
    {
        public string EffectName = "Effect";
        public List<FrameData> frames;
        [SpineAnimation] public string clip;
    }
    [Serializable]
    public class FrameData
    {
        public int Frame;
        public GameObject FxObj;
        public Transform Parent;
        public bool SetEffectIsChild;
        public bool UsePool;
    }
    /// <summary>
    /// A runtime copy of one FrameData, tagged with its clip name and trigger time.
    /// </summary>
    public class QueueAction
    {
        [SpineAnimation] public string Clip;
        public float Time;
        public GameObject FxObj;
        public Transform Parent;
        public bool SetEffectIsChild;
        public bool UsePool;
        public bool IsCreated;
    }

    public delegate void OnSpawn(GameObject fx);

    public List<EffectData> effects;
    public SkeletonAnimation ani;
    public List<Spine.Animation> aniName;

    private List<QueueAction> _queue;
    private bool _isPlayEffect;
    public bool playOnEnable = true;

    void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }

    void Start()
    {
        aniName = ani.skeleton.data.Animations.Items.ToList();
        InitEvent();
    }

    public void InitEvent()
    {
        // Every new track entry rebuilds the queue, so the effects replay each time an animation
        // starts.
        ani.state.Start += (entry) =>
        {
            Play();
        };
    }

    public void Play()
    {
        _queue = new List<QueueAction>();
        for (int i = 0; i < effects.Count; i++)
        {
            for (int j = 0; j < effects[i].frames.Count; j++)
            {
                if (effects[i].frames[j].FxObj == null) continue;
                var item = new QueueAction();
                item.Clip = effects[i].clip;
                item.Time = effects[i].frames[j].Frame * 1f / PlayEffectByFrame.FPS;
                item.FxObj = effects[i].frames[j].FxObj;
                item.Parent = effects[i].frames[j].Parent;
                item.SetEffectIsChild = effects[i].frames[j].SetEffectIsChild;
                item.UsePool = effects[i].frames[j].UsePool;
                item.IsCreated = false;
                _queue.Add(item);
            }
        }
        // _queue stays null until Play runs, and this flag keeps Update from reading it before
        // then.
        _isPlayEffect = true;
    }

    void Update()
    {
        if (!_isPlayEffect) return;
        for (int i = 0; i < _queue.Count; i++)
        {
            var queued = _queue[i];
            // Matches by clip name against the animation currently set. GetCurrent(0) must return
            // an entry whenever a clip name matches.
            if (queued.Clip == ani.AnimationName && !queued.IsCreated && queued.Time <= ani.state.GetCurrent(0).TrackTime)
            {
                _queue.RemoveAt(i);
                i--;
                queued.IsCreated = true;
                var trans = Instantiate(queued.FxObj).transform;
                if (queued.SetEffectIsChild)
                {
                    trans.SetParent(queued.Parent);
                }
                // A negative world X scale on the parent means it is mirrored, so the effect is
                // turned 180 degrees about Y to face the same way.
                if (queued.Parent.lossyScale.x < 0)
                {
                    trans.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    trans.localEulerAngles = new Vector3(0, 0, 0);
                }
                // Parent is read even when SetEffectIsChild is false, because the effect is placed
                // at its world position.
                trans.position = queued.Parent.transform.position;
                trans.localScale = Vector3.one;
                // Breaking after one spawn limits output to one effect per frame, so other due
                // actions spawn on later frames.
                break;
            }
        }
    }

    [ContextMenu("Update Efffects")]
    public void UpdateEffect()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            for (int j = 0; j < effects[i].frames.Count; j++)
            {
                if (effects[i].frames[j].FxObj == null)
                {
                    effects[i].frames.Remove(effects[i].frames[j]);
                    // Stepping the index back after a removal keeps it on the element that has
                    // shifted into this slot.
                    j--;
                }
            }
            if (effects[i].frames.Count == 0)
            {
                effects.Remove(effects[i]);
                i--;
            }
        }
    }

    void OnDestroy()
    {
        // Stops Update and clears the prefab references held in the serialized frame data.
        _isPlayEffect = false;
        for (int i = 0; i < effects.Count; i++)
        {
            for (int j = 0; j < effects[i].frames.Count; j++)
            {
                effects[i].frames[j].FxObj = null;
            }
        }
    }
}
