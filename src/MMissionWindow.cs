/*
 * Mission panel. Each time it is enabled, MainPlayerParameters fills in the icon, progress sprite
 * and description for the goal and two missions, plus the multiplier text, slider and done label.
 * The skip buttons skip mission 1 or 2 and then call OnEnable again so the rows show the new
 * missions at once.
 */
using UnityEngine;

public class MMissionWindow : MonoBehaviour
{
    public UISprite[] Progress;
    public UISprite[] Icons;
    public UILabel[] Descriptions;

    public UILabel MultiplierText;
    public UISlider MultiplierProgress;
    public UILabel DoneText;

    public void OnEnable()
    {
        // Each array needs at least three entries, with index 0 used for the goal row.
        MainPlayerParameters.Instance.SetMissionParameters( EMissionType.GOAL, ref Icons[0], ref Progress[0], ref Descriptions[0] );
        MainPlayerParameters.Instance.SetMissionParameters( EMissionType.MISSION_1, ref Icons[1], ref Progress[1], ref Descriptions[1] );
        MainPlayerParameters.Instance.SetMissionParameters( EMissionType.MISSION_2, ref Icons[2], ref Progress[2], ref Descriptions[2] );
        MainPlayerParameters.Instance.SetMultiplierParameters( ref MultiplierText, ref MultiplierProgress, ref DoneText );
    }

    public void SkipFirstMission()
    {
        MainPlayerParameters.Instance.SkipMission( 1 );
        OnEnable();
    }

    public void SkipSecondMission()
    {
        MainPlayerParameters.Instance.SkipMission( 2 );
        OnEnable();
    }
}
