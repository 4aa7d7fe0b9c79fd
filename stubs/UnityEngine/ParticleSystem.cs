// Stand-in for Unity's (Shuriken, 4.x API) UnityEngine.ParticleSystem. Particles are only counted:
// while playing the system emits emissionRate particles a second (for duration seconds unless it
// loops), Emit adds particles at once, and each particle lives startLifetime seconds.
// The system catches up with Time.time whenever it is used; a playOnAwake system starts playing
// when its object becomes active (on Instantiate, AddComponent or SetActive(true)).
// Host: emittedCount counts every particle emitted (Emit and emission).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] bool psPlayOnAwake = true;
		[SerializeField] bool psLoop = true;
		[SerializeField] float psDuration = 5f;
		[SerializeField] float psEmissionRate = 10f;
		[SerializeField] float psStartLifetime = 5f;

		bool synced, playing, paused;
		float lastSync, systemTime, emitDebt;
		int emitted;
		List<float> lifetimes;

		List<float> Particles { get { return lifetimes ?? (lifetimes = new List<float>()); } }

		void Sync()
		{
			float now = Time.time;
			float dt = synced ? now - lastSync : 0f;
			synced = true;
			lastSync = now;
			if (dt > 0f) Step(dt);
		}

		void OnEnable()
		{
			Sync();
			if (psPlayOnAwake && !playing) Begin();
		}

		void Begin()
		{
			playing = true;
			paused = false;
			systemTime = 0f;
			emitDebt = 0f;
		}

		void Step(float dt)
		{
			List<float> ps = Particles;
			for (int i = ps.Count - 1; i >= 0; i--)
			{
				ps[i] -= dt;
				if (ps[i] <= 0f) ps.RemoveAt(i);
			}
			if (!playing || paused) return;
			float emitting = psLoop ? dt : Mathf.Max(0f, Mathf.Min(dt, psDuration - systemTime));
			systemTime += dt;
			emitDebt += psEmissionRate * emitting;
			int n = (int)emitDebt;
			emitDebt -= n;
			Add(n);
			if (!psLoop && systemTime >= psDuration) playing = false;
		}

		void Add(int n)
		{
			for (int i = 0; i < n; i++) Particles.Add(psStartLifetime);
			emitted += n;
		}

		List<ParticleSystem> Targets(bool withChildren)
		{
			var list = new List<ParticleSystem>();
			list.Add(this);
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this) list.Add(p);
			return list;
		}

		public bool playOnAwake { get { return psPlayOnAwake; } set { psPlayOnAwake = value; } }
		public bool loop { get { Sync(); return psLoop; } set { Sync(); psLoop = value; } }
		public float duration { get { return psDuration; } set { psDuration = value; } }
		public float emissionRate { get { Sync(); return psEmissionRate; } set { Sync(); psEmissionRate = value; } }
		public float startLifetime { get { return psStartLifetime; } set { psStartLifetime = value; } }

		public bool isPlaying { get { Sync(); return playing && !paused; } }
		public int particleCount { get { Sync(); return Particles.Count; } }
		public int emittedCount { get { Sync(); return emitted; } }

		// Resumes a paused system, starts a stopped one from its beginning.
		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.Sync();
				if (p.playing && p.paused) p.paused = false;
				else if (!p.playing) p.Begin();
			}
		}

		// Emission stops; live particles finish their lives.
		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.Sync();
				p.playing = false;
				p.paused = false;
			}
		}

		// Fast-forwards t seconds of playing (from the start with restart, clearing old particles) and
		// leaves the system paused.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.Sync();
				if (restart || !p.playing)
				{
					p.Particles.Clear();
					p.Begin();
				}
				p.paused = false;
				if (t > 0f) p.Step(t);
				p.paused = p.playing;
			}
		}

		// Adds count particles now, playing or not.
		public void Emit(int count)
		{
			Sync();
			if (count > 0) Add(count);
		}
	}
}
