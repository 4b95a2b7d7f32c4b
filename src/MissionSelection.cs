/*
 * Runs the mission select screen. Start reads the current and unlocked mission numbers from
 * PlayerPrefs, sets each tile's lock state and fills the progress texts for two sets of 15
 * missions. Clicking a tile opens a pop-up that moves from the tile to its own resting place while
 * growing from zero scale. Play saves the chosen mission and hands it to MainMenuController to
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionSelection : MonoBehaviour
{
    [System.Serializable]
    public class MissionPopUp
    {
        public GameObject PopUp;
        public Text titleText;
        public Text cashText;
        public Text goldText;
        public Text timeText;
        public Image bgImage;
        public GameObject playButton;
        [HideInInspector]
        public Vector3 startPosition;
        [HideInInspector]
        public Vector3 endPosition;
        [HideInInspector]
        public Vector3 startScale;
        [Header("Animation")]
        [Range(1, 10)]
        public float speed = 1;
    }

    public List<MissionDetail> missions;
    public MissionPopUp missionPopUp;
    public int currentMission;
    public int unlockedMission;
    [SerializeField]
    private Text missionOneText;
    [SerializeField]
    private Text missionTwoText;
    [SerializeField]
    private GameObject missionOneObj;
    [SerializeField]
    private GameObject missionTwoObj;
    [SerializeField]
    private GameObject missionMode;

    /// <summary>
    /// Animation progress from 0 to 1. It resets for each pop-up and grows every frame.
    /// </summary>
    private float lerpTime;

    private void Start()
    {
        MainMenuController.Instance.missionSelection = this;
        currentMission = PlayerPrefs.GetInt("CurrentMission", 1);
        unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i])
            {
                missions[i].SetMissionDetail(unlockedMission);
            }
        }
        // The pop-up's placed position becomes the animation target, read before any animation
        // moves it.
        missionPopUp.endPosition = missionPopUp.PopUp.transform.position;
        // For example, 18 unlocked shows "15/15" and "03/15", while 7 unlocked shows "07/15" and
        // "Locked". "00" pads to two digits.
        if (unlockedMission > 15)
        {
            missionOneText.text = "15/15";
            missionTwoText.text = (unlockedMission - 15).ToString("00") + "/15";
        }
        else
        {
            missionTwoText.text = "Locked";
            missionOneText.text = unlockedMission.ToString("00") + "/15";
        }
    }
    private void OnEnable()
    {
        // Each time the screen is shown it returns to the mode chooser, with the pop-up and both
        // mission lists hidden.
        missionPopUp.PopUp.SetActive(false);

        missionOneObj.SetActive(false);
        missionTwoObj.SetActive(false);
        missionMode.SetActive(true);
    }
    public void OnPlayButtonClick()
    {
        PlayerPrefs.SetInt("CurrentMission", currentMission);
        MainMenuController.Instance.OnLoadLevelAditive(currentMission);


    }

    public void ShowPopUp(MissionDetail detail)
    {
        // Set even for a locked tile, but the play button is hidden then, so a locked mission
        // cannot be started.
        currentMission = detail.no;
        if (detail.isLocked)
        {
            missionPopUp.playButton.SetActive(false);
            missionPopUp.titleText.text = "LOCKED";
        }
        else
        {
            missionPopUp.playButton.SetActive(true);
            missionPopUp.titleText.text = "MISSION :" + currentMission.ToString();
        }
        // Integer Random.Range excludes its maximum, so cash is 300 to 999, gold 1 to 19 and time
        // 120 to 299. New values are drawn on each opening and nothing stores them.
        missionPopUp.cashText.text = "$ " + Random.Range(300, 1000).ToString();
        missionPopUp.goldText.text = Random.Range(1, 20).ToString();
        missionPopUp.timeText.text = Random.Range(120, 300).ToString() + " sec";
        missionPopUp.PopUp.SetActive(true);
        missionPopUp.bgImage.sprite = detail.bgSprite;
        missionPopUp.startScale = Vector3.zero;
        // The animation starts at the clicked tile, at zero scale.
        missionPopUp.startPosition = detail.transform.position;
        lerpTime = 0;
        PlayPopUpAnimation();

    }

    private void PlayPopUpAnimation()
    {
        // Started by name so that a new opening stops the running animation.
        StopCoroutine("_PlayPopUpAnimation");
        StartCoroutine("_PlayPopUpAnimation");
    }

    IEnumerator _PlayPopUpAnimation()
    {
        // At speed 1 the end is reached after about one second of frames; at speed 4, after about
        // a quarter second.
        lerpTime += Time.deltaTime * missionPopUp.speed;

        missionPopUp.PopUp.transform.position = Vector3.Lerp(missionPopUp.startPosition, missionPopUp.endPosition, lerpTime);
        missionPopUp.PopUp.transform.localScale = Vector3.Lerp(missionPopUp.startScale, Vector3.one, lerpTime);
        yield return null;
        // Restarts itself every frame until lerpTime reaches 1, where Lerp clamps; the position
        // read back then can still miss the end by rounding, so it is not compared.
        if (lerpTime < 1)
        {
            StopCoroutine("_PlayPopUpAnimation");
            StartCoroutine("_PlayPopUpAnimation");
        }
        else
        {
            StopCoroutine("_PlayPopUpAnimation");
        }
    }


}
