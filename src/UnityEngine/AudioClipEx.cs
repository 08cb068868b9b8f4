using UnityEngine;

namespace UnityEngine
{
	/// <summary>
	/// 
	/// AudioClip en Ex (qui contiennent plus d'information dont le nom)
	/// 
	/// </summary>
	public abstract class AudioClipEx
	{
		//creer des var de classe
		//privée
		private bool _loaded				;	//booleen que le clip est charge?	
		private string _name				;	//le nom
		private AudioClip _clip				;	//le clip audio unity


		//les fonctions suivantes pourraient (par exemple)
		//stoper et arreter les clips,avec fades,decrescando....
		public abstract void Play(float volume=1,float pitch =1,bool loop=false) ;
		public abstract void Stop() ;


		/// <summary>
		/// Hidden so every instance carries a name used as the Resources path.
		/// </summary>
		private AudioClipEx()
		{
		}


		public AudioClipEx(string pName)
		{
			_name = pName ;
			_loaded = false;
		}

		public string name
		{
			get
			{
				return _name ;
			}
		}

		/// <summary>
		/// Boolean qui est charge?
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		public bool isLoaded
		{
			get
			{
				return _loaded ;
			}
		}


		/// <summary>
		/// Boolean qui joue? true or false?
		/// </summary>
		/// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
		public bool isPlaying
		{
			get
			{
				return AudioPlayerEx.isThisSoundPlaying(this) ;
			}
		}

		/// <summary>
		/// Clip Unity, charge a la demande depuis Resources/Sfx
		/// </summary>
		public AudioClip clip
		{
			get
			{
				if(!_loaded)
				{
					// Loaded once on first access from Resources/Sfx/<name>; _loaded is set even
					// when the load returns null, so a missing clip is not retried until Release.
					_clip = (AudioClip)Resources.Load("Sfx/"+_name,typeof(AudioClip)) ;
					_loaded = true ;
				}
				return _clip ;
			}
		}

		/// <summary>
		/// Fonction Release
		/// libere le clip charge
		/// </summary>
		public void Release()
		{
			// Clearing _loaded lets the next clip access reload from Resources.
			if(_loaded)
			{
				_loaded = false ;
				_clip = null ;
				System.GC.Collect() ;
			}
		}

	}
}
