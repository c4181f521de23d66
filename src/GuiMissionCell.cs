/*
 * Holds a mission's names and mission link, and shows its progress as the sprite's fill fraction.
 */
using UnityEngine;

public class GuiMissionCell : MonoBehaviour
{
    public UISprite progressSprite;
    public string locationName;
    public string missionName;
    public AbstractMission activeMission;

    public void UpdateProgress(float _progress)
    {
        progressSprite.fillAmount = _progress;
    }
}
