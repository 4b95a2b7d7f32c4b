/*
 * Pause panel. On enable it copies music, sound and sensitivity from SoundController into the
 * sliders and sets the time scale to 0. Each button restores the time scale, saves the slider
 * values back and plays a click, then resumes, loads scene 0 or reloads the level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FPSWeapons
{
	public class Paused : MonoBehaviour 
	{
		[SerializeField] private Slider musicSlider;
		[SerializeField] private Slider soundSlider;
		[SerializeField] private Slider sensitivitySlider;
		private void OnEnable()
		{
			if(SoundController.Instance)
			{
				musicSlider.value = SoundController.Instance.musicVolume;
				soundSlider.value = SoundController.Instance.soundVolume;
				sensitivitySlider.value = SoundController.Instance.getSensitivity ();
			}
			Time.timeScale = 0;
		}

		private void SetSliderValue()
		{
			if(SoundController.Instance)
			{
				SoundController.Instance.SetSoundVolume (soundSlider.value);
				SoundController.Instance.SetMusicVolume (musicSlider.value);
				SoundController.Instance.SetSensitivity (sensitivitySlider.value);
			}
		}
		public void OnResumeButtonClick()
		{
			// The time scale is set back to 1 before leaving, because Unity keeps it across scene
			// loads.
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			GameController.Instance.uiController.SetScreen(UIController.MenuScreen.Type.Pause,false);
		}

		public void OnHomeButtonClick()
		{
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			AdsManager.Instance.OnHomeButton ();
			GameController.Instance.uiController.LoadLevel(0);
		}

		public void OnReplayButtonClick()
		{
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			AdsManager.Instance.OnReplayButton ();
			GameController.Instance.OnLoadLevelAditive();
		}
	}
}
