using FPSWeapons;
using System.Collections.Generic;
using UnityEngine;

namespace SkyDiver
{
    /// <summary>
    /// The sky-diver intro's camera: falls to the ground target, then hands the view back to the
    /// objects it was given and starts the missions.
    /// </summary>
    public class SkyDiver : MonoBehaviour
    {
        private static SkyDiver _instance;
        public static SkyDiver Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<SkyDiver>();
                }
                return _instance;
            }
        }
        /*=====================================================INSTANCE VARIABLES:*/
        /// <summary>
        /// Shown again on landing.
        /// </summary>
        public List<GameObject> ActiveOrDeactiveObjs;
        /// <summary>
        /// Turned to the diver's heading on landing.
        /// </summary>
        public List<Transform> RotationObjects;
        /// <summary>
        /// Moved to the landing point.
        /// </summary>
        public List<Transform> PostionObjects;
        [SerializeField] private float fallSpeed = 10f;
        private GroundTarget groundTarget;

        private void Update()
        {
            if (!groundTarget)
            {
                groundTarget = FindObjectOfType<GroundTarget>();
            }
            transform.position = Vector3.MoveTowards(transform.position, groundTarget.target.position, fallSpeed * Time.deltaTime);
            if (transform.position.Equals(groundTarget.target.position))
            {
                Land();
            }
        }

        private void Land()
        {
            foreach (Transform obj in PostionObjects)
            {
                obj.position = transform.position;
            }
            foreach (Transform obj in RotationObjects)
            {
                obj.rotation = transform.rotation;
            }
            foreach (GameObject obj in ActiveOrDeactiveObjs)
            {
                obj.SetActive(true);
            }
            gameObject.SetActive(false);
            GameController.Instance.uiController.SetFPsHud();
            GameController.Instance.currentMissionHandler.StartMission();
        }
    }
}
