/*
 * One mission tile, which stores its number, shows either its title or a lock based on the
 * unlocked count, and passes clicks on to MissionSelection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDetail : MonoBehaviour
{
    public int no;
    public Sprite bgSprite;
    public Image iconImage;
    public Text titleText;
    public string title;
    public bool isLocked;

    public MissionSelection missionSelection;
    private void Start()
    {
        if (!iconImage) { }
        else
        {
            iconImage.sprite = bgSprite;
        }
    }

    public void SetMissionDetail(int unlockedMission)
    {
        // A tile is locked when its number exceeds the unlocked count. With 4 unlocked, tiles 1 to
        // 4 read "Mission :n" and tile 5 reads "Locked".
        if (no <= unlockedMission)
        {
            if (titleText)
            {
                titleText.text = "Mission :" + no.ToString();
            }

            isLocked = false;
        }
        else
        {
            isLocked = true;
            if (titleText)
            {
                titleText.text = "Locked";
            }
        }
    }
    public void OpenMission()
    {
        // With no MissionSelection assigned, a click does nothing.
        if (!missionSelection)
        {
            return;
        }
        missionSelection.ShowPopUp(this);

    }
}
