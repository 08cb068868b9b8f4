using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	/// <summary>
	/// Plays the Musics and Sounds on AudioSources added to one object: each music has a source of
	/// its own, and sounds take any sound source that has finished.
	/// </summary>
	public static class AudioPlayerEx
	{
		static GameObject holder;
		static Dictionary<Music, AudioSource> musics = new Dictionary<Music, AudioSource>();
		static Dictionary<AudioSource, Sound> sounds = new Dictionary<AudioSource, Sound>();
		static float appliedMax = -1;

		/// <summary>
		/// Forgets the sources of an earlier object.
		/// </summary>
		public static void Initialize(GameObject pHolder)
		{
			holder = pHolder;
			musics.Clear();
			sounds.Clear();
			appliedMax = -1;
		}

		/// <summary>
		/// Plays looping from pTime; a music played again reuses its source.
		/// </summary>
		public static AudioSource playMusic(Music pMusic, float pTime, float pVolume)
		{
			AudioSource source;
			if (!musics.TryGetValue(pMusic, out source))
			{
				source = holder.AddComponent<AudioSource>();
				musics[pMusic] = source;
			}
			source.clip = pMusic.clip;
			source.loop = true;
			source.volume = pVolume;
			source.Play();
			source.time = pTime;
			return source;
		}

		public static void stopMusic(Music pMusic)
		{
			AudioSource source;
			if (musics.TryGetValue(pMusic, out source))
				source.Stop();
		}

		/// <summary>
		/// Starts silent and fades in over pFade seconds.
		/// </summary>
		public static void playFade2Music(Music pMusic, float pFade)
		{
			pMusic.Play(0);
			pMusic.StartUnMute(pFade);
		}

		/// <summary>
		/// Muting and unMuting make sure FixedUpdate runs the fade that has begun.
		/// </summary>
		public static void Muting(Music pMusic)
		{
			musics[pMusic] = pMusic.ac;
		}

		public static void unMuting(Music pMusic)
		{
			musics[pMusic] = pMusic.ac;
		}

		public static void FixedUpdate()
		{
			foreach (Music music in musics.Keys)
				music.FixedUpdate();
		}

		/// <summary>
		/// The volume is capped at SoundManager's MaxSoundLevel, as Music.Play caps it.
		/// </summary>
		public static void playSound(Sound pSound, float pVolume, float pPitch, bool pLoop)
		{
			if (pVolume > SoundManager.ins.MaxSoundLevel)
				pVolume = SoundManager.ins.MaxSoundLevel;

			AudioSource source = null;
			foreach (AudioSource free in sounds.Keys)
			{
				if (!free.isPlaying)
				{
					source = free;
					break;
				}
			}
			if (source == null)
				source = holder.AddComponent<AudioSource>();
			sounds[source] = pSound;

			source.clip = pSound.clip;
			source.volume = pVolume;
			source.pitch = pPitch;
			source.loop = pLoop;
			source.Play();
		}

		public static void stopSound(Sound pSound)
		{
			foreach (KeyValuePair<AudioSource, Sound> playing in sounds)
			{
				if (playing.Value == pSound)
					playing.Key.Stop();
			}
		}

		public static bool isThisSoundPlaying(AudioClipEx pClip)
		{
			Music music = pClip as Music;
			if (music != null)
				return musics.ContainsKey(music) && musics[music].isPlaying;
			foreach (KeyValuePair<AudioSource, Sound> playing in sounds)
			{
				if (playing.Value == pClip && playing.Key.isPlaying)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Rescales the volumes from the old maximum to the new one: at 0.5 of a maximum of 1, a new
		/// maximum of 0.6 gives 0.3. From a maximum of 0 the musics that are not muted take the new
		/// maximum.
		/// </summary>
		public static void SetMaxVolumeTest(float v, float before)
		{
			// A sound slider moves its twin, which calls this again with the same old maximum: scale
			// from the maximum applied last, so the volumes are scaled once.
			if (appliedMax >= 0)
				before = appliedMax;
			appliedMax = v;
			foreach (KeyValuePair<Music, AudioSource> music in musics)
				music.Value.volume = before > 0 ? music.Value.volume * v / before : (music.Key.muted ? 0 : v);
			if (before <= 0)
				return;
			foreach (AudioSource source in sounds.Keys)
				source.volume = source.volume * v / before;
		}
	}
}
