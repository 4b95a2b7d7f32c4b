/*
 * Fades a full-screen Image in to fadeColor, holds it for fadeDelay seconds, then fades it back
 * out, all inside one coroutine. Fade switches the image on and restarts the sequence from
 * transparent. Instance finds the fader in the scene the first time it is asked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Generic
{
    public class ScreenFader : MonoBehaviour
    {
        private static ScreenFader _instance;
        public static ScreenFader Instance
        {
            get
            {
                // Unity's bool test on objects also treats a destroyed fader as missing, so a new
                // search runs after destruction.
                if (!_instance)
                {
                    _instance = FindObjectOfType<ScreenFader>();
                }
                return _instance;
            }
        }
        private Image fadeImage;
        private Coroutine fadeRoutine;
        [SerializeField] private Color fadeColor;
        [Range(0, 3)]
        [SerializeField] private float fadeDelay;
        [Range(10,0)]
        [SerializeField] private float fadeSpeed = 1;
        private void Awake()
        {
            fadeImage = GetComponent<Image>();
        }
        public void Fade()
        {
            fadeImage.gameObject.SetActive(true);
            // Stopping the earlier run keeps two coroutines from writing alpha on the same frame.
            if (fadeRoutine != null)
                StopCoroutine(fadeRoutine);
            fadeRoutine = StartCoroutine(ScreenFade());
        }
        IEnumerator ScreenFade()
        {
            // Alpha rises by deltaTime / fadeSpeed each frame, so each half takes about fadeSpeed
            // seconds; fadeSpeed 2 at 60 fps adds about 0.0083 per frame, about 240 frames.
            for (float i = 0; i <= 1; i += Time.deltaTime / fadeSpeed)
            {
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            yield return new WaitForSeconds(fadeDelay);

            for (float i = 1; i >= 0; i -= Time.deltaTime / fadeSpeed)
            {
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            StopCoroutine(ScreenFade());
        }
    }
}
