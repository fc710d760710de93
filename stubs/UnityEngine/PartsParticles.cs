// Part of the Unity engine stand-in (plain parts, particles): a particle system keeps its module
// settings; no particles are made. Modules are small views on the
// system, so `var main = ps.main; main.startSpeed = 2;` changes the system, as in the engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Local exists here; Unity's enum also has World and Custom.
    /// </summary>
    public enum ParticleSystemSimulationSpace { Local }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // Settings, read and written through the modules below.
        MinMaxCurve gravityModifier, startLifetime = 5f, startRotation, startSize = 1f, startSpeed = 5f;
        MinMaxGradient startColor = Color.white;
        ParticleSystemSimulationSpace simulationSpace;
        int maxParticles = 1000;
        MinMaxCurve rateOverTime = 10f, rateOverDistance;
        float shapeAngle = 25f, shapeRadius = 1f;
        MinMaxCurve velX, velY, velZ;
        ParticleSystemSimulationSpace velSpace;
        MinMaxGradient colColor = Color.white;
        MinMaxCurve sizeSize = 1f;
        bool rotEnabled, rotSeparateAxes;
        MinMaxCurve rotX, rotY, rotZ;
        float rotXMul = 1f, rotYMul = 1f, rotZMul = 1f;

        /// <summary>
        /// Play and Stop do nothing here, unlike Unity, where they start and stop emission; only
        /// the module settings are kept.
        /// </summary>
        public void Play() { }
        public void Stop() { }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }
        public RotationOverLifetimeModule rotationOverLifetime { get { return new RotationOverLifetimeModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public MinMaxCurve gravityModifier { get { return p.gravityModifier; } set { p.gravityModifier = value; } }
            public MinMaxCurve startLifetime { get { return p.startLifetime; } set { p.startLifetime = value; } }
            public MinMaxCurve startRotation { get { return p.startRotation; } set { p.startRotation = value; } }
            public MinMaxCurve startSize { get { return p.startSize; } set { p.startSize = value; } }
            public MinMaxCurve startSpeed { get { return p.startSpeed; } set { p.startSpeed = value; } }
            public MinMaxGradient startColor { get { return p.startColor; } set { p.startColor = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return p.simulationSpace; } set { p.simulationSpace = value; } }
            public int maxParticles { get { return p.maxParticles; } set { p.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem p) { this.p = p; }
            public MinMaxCurve rateOverTime { get { return p.rateOverTime; } set { p.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return p.rateOverDistance; } set { p.rateOverDistance = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem p;
            internal ShapeModule(ParticleSystem p) { this.p = p; }
            public float angle { get { return p.shapeAngle; } set { p.shapeAngle = value; } }
            public float radius { get { return p.shapeRadius; } set { p.shapeRadius = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem p;
            internal VelocityOverLifetimeModule(ParticleSystem p) { this.p = p; }
            public MinMaxCurve x { get { return p.velX; } set { p.velX = value; } }
            public MinMaxCurve y { get { return p.velY; } set { p.velY = value; } }
            public MinMaxCurve z { get { return p.velZ; } set { p.velZ = value; } }
            public ParticleSystemSimulationSpace space { get { return p.velSpace; } set { p.velSpace = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem p;
            internal ColorOverLifetimeModule(ParticleSystem p) { this.p = p; }
            public MinMaxGradient color { get { return p.colColor; } set { p.colColor = value; } }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem p;
            internal SizeOverLifetimeModule(ParticleSystem p) { this.p = p; }
            public MinMaxCurve size { get { return p.sizeSize; } set { p.sizeSize = value; } }
        }

        public struct RotationOverLifetimeModule
        {
            readonly ParticleSystem p;
            internal RotationOverLifetimeModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get { return p.rotEnabled; } set { p.rotEnabled = value; } }
            public bool separateAxes { get { return p.rotSeparateAxes; } set { p.rotSeparateAxes = value; } }
            public MinMaxCurve x { get { return p.rotX; } set { p.rotX = value; } }
            public MinMaxCurve y { get { return p.rotY; } set { p.rotY = value; } }
            public MinMaxCurve z { get { return p.rotZ; } set { p.rotZ = value; } }
            public float xMultiplier { get { return p.rotXMul; } set { p.rotXMul = value; } }
            public float yMultiplier { get { return p.rotYMul; } set { p.rotYMul = value; } }
            public float zMultiplier { get { return p.rotZMul; } set { p.rotZMul = value; } }
        }
    }
}
