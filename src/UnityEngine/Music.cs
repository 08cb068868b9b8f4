/*
 * Plays a named clip through AudioPlayerEx and keeps the returned AudioSource in ac. Every volume
 * set here is capped at SoundManager.ins.MaxSoundLevel. StartMute and StartUnMute only set a fade
 * state, and FixedUpdate, which is a plain method on this class and needs a caller, moves
 * ac.volume along it linearly. Play has to run first, because it sets playing and ac.
 */
using UnityEngine;

namespace UnityEngine
{
	/// <summary>
	/// Wrapper em cima de AudioPlayer
	/// </summary>
	public class Music : AudioClipEx
	{
		public bool muted ;
		public AudioSource ac ;
		bool playing;


		public Music(string pName)
			:base(pName)
		{

			// Alert tracks resync to music_alert1 when unmuted, the others to music_highdrum1.
			if( pName.Contains("music_alert") )
			{
				isAlert = true ;
			}

		}

		public override void Play(float volume = 1, float pitch = 1, bool loop = false)
		{

			if ( volume > SoundManager.ins.MaxSoundLevel )
			{
				volume = SoundManager.ins.MaxSoundLevel ;
			}

			// Marking a zero-volume start as muted keeps a later StartUnMute from being skipped.
			if(volume==0)
				muted = true ;
			playing = true ;
			ac = AudioPlayerEx.playMusic(this,0,volume) ;
		}

		public override void Stop()
		{
			AudioPlayerEx.stopMusic(this);
		}

		public void PlayFade(float pFade)
		{
			AudioPlayerEx.playFade2Music(this,pFade) ;
		}


		public void ForceMute()
		{
			ac.volume = 0 ;
		}

		float muteDuration ;
		float muteFrom ;
		float timeCur ;
		bool muting ;
		bool unmuting ;
		bool isAlert ;

		public void StartMute(float duration)
		{
			// A second StartMute keeps the running fade instead of restarting it from a lower
			// volume.
			if(muted)
			{
				return ;
			}
			muted = true ;
			timeCur = 0 ;
			muteFrom = ac.volume ;
			muteDuration = duration;
			muting = true ;
			unmuting = false ;
			AudioPlayerEx.Muting(this);
		}

		float unmuteDest ;
		public void StartUnMute(float duration,float toVolume=1)
		{
			if(!muted && ac.volume>0)
			{
				return ;
			}
			float lastStop ;
			// Taking the reference track's playback time keeps this track in step with it.
			if(isAlert==false)
			{
				lastStop = Musics.music_highdrum1.ac.time ;
			}else
				lastStop = Musics.music_alert1.ac.time ;

			if(lastStop<0)
			{
				lastStop =0 ;
			}
			ac.time = lastStop ;

			timeCur=0;

			muteDuration = duration ;
			unmuting = true ;
			muting = false ;
			muted = false ;
			AudioPlayerEx.unMuting(this);
			unmuteDest = toVolume;
		}

		public void FixedUpdate()
		{
			if(!playing)
			{
				return ;
			}

			if(muting)
			{
				float value ;
				timeCur+=Time.fixedDeltaTime;
				if(timeCur>muteDuration)
				{
					// Past the duration the volume lands exactly on 0 and muting stops.
					value = 1 ;
					muting = false ;

				}else{
					// Linear fade from the volume the mute started at: with muteDuration 2 and
					// timeCur 0.5, value is 0.25 and volume 0.75 of it, still capped by MaxSoundLevel.
					value = (timeCur/muteDuration);
				}

				float toPass = (1-value)*muteFrom ;

				if ( toPass > SoundManager.ins.MaxSoundLevel )
				{
					toPass = SoundManager.ins.MaxSoundLevel ;
				}

				ac.volume = toPass ;
			}

			if(unmuting)
			{
				float value ;
				timeCur+=Time.fixedDeltaTime;
				if(timeCur>muteDuration)
				{
					value = unmuteDest ;
					unmuting = false ;
				}else{
					// Example: unmuteDest 0.8, duration 2 and timeCur 1 give 0.4.
					value = (timeCur/muteDuration)*unmuteDest;
				}

				float toPass = (value) ;
				if ( toPass > SoundManager.ins.MaxSoundLevel )
				{
					toPass = SoundManager.ins.MaxSoundLevel ;
				}


				ac.volume = toPass;

			}
		}
	}
}
