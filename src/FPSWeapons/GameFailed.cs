/*
 * Puts the message given to SetText into one serialized Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FPSWeapons
{
	public class GameFailed : MonoBehaviour 
	{
		[SerializeField] private Text messageText;

		public void SetText(string msg)
		{
			messageText.text = msg;
		}
	}
}
