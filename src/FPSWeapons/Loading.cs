using UnityEngine;
using UnityEngine.SceneManagement;

namespace FPSWeapons
{
	/// <summary>
	/// Loading screen, shown while the next scene loads.
	/// </summary>
	public class Loading : MonoBehaviour 
	{
		public void Level(int index)
		{
			SceneManager.LoadScene(index);
		}
	}
}
