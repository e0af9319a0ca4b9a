/*
 * Holds two lists of short-lived sprite particles: one drawn with no blending and one drawn
 * additively. End position, end angle and other final values are computed when a particle is
 * added. Draw then interpolates each one by curAge/maxAge rather than stepping velocity each
 * frame. Update ages every particle by one frame's duration and drops those past maxAge, so it is
 * meant to run once per frame alongside Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronobot
{
    class ParticleFX
    {
        public class Particle
        {
            public Texture2D tex;
            public Vector2 startPos, endPos;
            public Color startTint, endTint;
            public float startScale, endScale;
            public float startAngle, endAngle;
            public float curAge, maxAge;
        }

        /// <summary>
        /// Duration of one frame in seconds, which is the unit curAge and maxAge are measured in.
        /// </summary>
        private const float SEC_PER_FRAME = 1f / GameObject.FRAMES_PER_SECOND;

        private static Random rand = new Random();

        private List<Particle> particles = new List<Particle>();
        private List<Particle> particlesAdditive = new List<Particle>();

        public void addParticles(int numParticles, Texture2D[] texs, Vector2 pos, float posSpread, Vector2 velDir, float velSpread, Color startCol, Color endCol, float startScale, float startScaleSpread, float endScale, float endScaleSpread, float initRotation, float initRotSpread, float spinRate, float spinRateSpread, float maxAge, float ageSpread, bool additive)
        {
            // The first texs.Length particles get a random texture, and later ones cycle by index.
            // With 3 textures and 5 particles, particles 3 and 4 take textures 0 and 1. Each
            // spread is the full width of a uniform range centred on its base value, so a value
            // varies by plus or minus half the spread.
            for (int i = 0; i < numParticles; i++)
                this.addParticle(texs[i < texs.Length ? rand.Next(texs.Length) : i % texs.Length], pos + posSpread * new Vector2((float)rand.NextDouble() - 0.5f, (float)rand.NextDouble() - 0.5f), velDir + velSpread * new Vector2((float)rand.NextDouble() - 0.5f, (float)rand.NextDouble() - 0.5f), startCol, endCol, startScale + startScaleSpread * (float)(rand.NextDouble() - 0.5), endScale + endScaleSpread * (float)(rand.NextDouble() - 0.5), initRotation + initRotSpread * (float)(rand.NextDouble() - 0.5), spinRate + spinRateSpread * (float)(rand.NextDouble() - 0.5), maxAge + ageSpread * (float)(rand.NextDouble() - 0.5), additive);
        }
        public void addParticle(Texture2D tex, Vector2 pos, Vector2 vel, Color start, Color end, float startScale, float endScale, float initRotation, float spinRate, float maxAge, bool additive)
        {
            Particle p = new Particle();
            p.tex = tex;
            p.startPos = pos;
            // Velocity is per second of life: vel (10,0) with maxAge 2 ends 20 units to the right
            // of the start.
            p.endPos = pos + maxAge * vel;
            p.startTint = start;
            p.endTint = end;
            p.startScale = startScale;
            p.endScale = endScale;
            p.startAngle = initRotation;
            // Spin works the same way, giving total rotation = spinRate * maxAge radians.
            p.endAngle = initRotation + maxAge * spinRate;
            p.curAge = 0;
            p.maxAge = maxAge;
            this.addParticle(p, additive);
        }
        public void addParticle(Particle p, bool additive)
        {
            if (additive)
                particlesAdditive.Add(p);
            else
                particles.Add(p);
        }

        public void Update()
        {
            Update(particles);
            Update(particlesAdditive);
        }
        private static void Update(List<Particle> list)
        {
            // Dead particles are collected first and removed after the loop, because removing from
            // a list during foreach throws.
            List<Particle> deadParticles = new List<Particle>();
            foreach (Particle p in list)
            {
                p.curAge += SEC_PER_FRAME;
                // The test is strict, so a particle at exactly maxAge is still drawn once, with
                // lerp 1 and alpha 0.
                if (p.curAge > p.maxAge)
                {
                    deadParticles.Add(p);
                }
            }
            foreach (Particle p in deadParticles)
            {
                list.Remove(p);
            }
        }

        public void Draw(SpriteBatch sb)
        {
            // Blend mode is fixed per Begin, so each list needs its own batch.
            sb.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
            Draw(sb, particles);
            sb.End();

            sb.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
            Draw(sb, particlesAdditive);
            sb.End();
        }
        private static void Draw(SpriteBatch sb, List<Particle> list)
        {
                Color myColor = new Color();
                foreach (Particle p in list)
                {
                    // lerp runs from 0 at birth to 1 at maxAge. Alpha ignores the tints and fades
                    // from 255 to 0: halfway through, it is 127.
                    float lerp = p.curAge / p.maxAge;
                    float invLerp = 1 - lerp;
                    myColor.R = (byte)(invLerp * p.startTint.R + lerp * p.endTint.R);
                    myColor.G = (byte)(invLerp * p.startTint.G + lerp * p.endTint.G);
                    myColor.B = (byte)(invLerp * p.startTint.B + lerp * p.endTint.B);
                    myColor.A = (byte)(invLerp * (255f));
                    Vector2 myPos = invLerp * p.startPos + lerp * p.endPos;
                    // The origin is the texture centre, so rotation and scaling happen around the
                    // interpolated position.
                    sb.Draw(p.tex, myPos, null, myColor, invLerp * p.startAngle + lerp * p.endAngle, 0.5f * new Vector2(p.tex.Width, p.tex.Height), invLerp * p.startScale + lerp * p.endScale, SpriteEffects.None, 0);
                }
        }
    }
}
