// Stand-in for the engine assets and value types that SaveGamePro's custom types save: shaders
// (Find answers one shader a name), animator controllers, joint limits and a particle module.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();

        public int maximumLOD { get; set; } = -1;

        /// <summary>
        /// Unity's Shader.Find returns null for a name it cannot find, but this stub never does: an
        /// unknown name gets a new Shader of that name. That shader is reused until it is
        /// destroyed, and after that the next call makes a replacement.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!loaded.TryGetValue(name, out Shader shader) || !shader) loaded[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class RuntimeAnimatorController : Object { }

    [Serializable]
    public struct SoftJointLimit
    {
        public float limit, bounciness, contactDistance;
    }

    [Serializable]
    public struct SoftJointLimitSpring
    {
        public float spring, damper;
    }

    public enum ParticleSystemInheritVelocityMode { Initial, Current }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    /// <summary>Emits nothing: Play and Stop set isPlaying.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;

        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
        }

        [Serializable]
        public struct InheritVelocityModule
        {
            public bool enabled;
            public ParticleSystemInheritVelocityMode mode;
            public MinMaxCurve curve;
            public float curveMultiplier;
        }
    }
}
