using UnityEngine;
using System.Collections.Generic;

namespace FPSWeapons
{
	/// <summary>
	/// One for the whole game: made in the menu scene and kept across scene loads. The volumes and the
	/// look sensitivity are stored in PlayerPrefs.
	/// </summary>
	public class SoundController : MonoBehaviour 
	{
		public enum SoundType {Click,MainMenu,GamePlay};

		private static SoundController _instance;
		public static SoundController Instance
		{
			get
			{
				if(!_instance)
				{
					_instance = FindObjectOfType<SoundController>();
				}
				return _instance;
			}
		}
		[SerializeField] private AudioSource musicSource;
		[SerializeField] private AudioSource soundSource;
		/// <summary>
		/// One clip per SoundType, in the enum's order.
		/// </summary>
		[SerializeField] private List<AudioClip> clips;
		[HideInInspector] public float musicVolume = 1f;
		[HideInInspector] public float soundVolume = 1f;

		#region UNITY CALLBACKS
		/// <summary>
		/// A second copy, made when the menu scene loads again, removes itself.
		/// </summary>
		private void Awake()
		{
			if(Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
			musicVolume = PlayerPrefs.GetFloat("MusicVolume",1f);
			soundVolume = PlayerPrefs.GetFloat("SoundVolume",1f);
		}
		#endregion

		public void SetMusicVolume(float volume)
		{
			musicVolume = volume;
			musicSource.volume = volume;
			PlayerPrefs.SetFloat("MusicVolume", volume);
		}

		public void SetSoundVolume(float volume)
		{
			soundVolume = volume;
			PlayerPrefs.SetFloat("SoundVolume", volume);
		}

		public void SetSensitivity(float sensitivity)
		{
			PlayerPrefs.SetFloat("Sensitivity", sensitivity);
		}

		public float getSensitivity()
		{
			return PlayerPrefs.GetFloat("Sensitivity",0.5f);
		}

		public void PlaySound(SoundType type)
		{
			soundSource.PlayOneShot(clips[(int)type], soundVolume);
		}

		public void PlayMusic(SoundType type)
		{
			musicSource.clip = clips[(int)type];
			musicSource.loop = true;
			musicSource.volume = musicVolume;
			musicSource.Play();
		}

		/// <summary>
		/// Stops the sounds still playing from an earlier scene.
		/// </summary>
		public void ClearSoundList()
		{
			soundSource.Stop();
		}
	}
}
