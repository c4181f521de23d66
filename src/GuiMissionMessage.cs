/*
 * Copies a mission's text and icon name into a label and a sprite.
 */
using UnityEngine;

public class GuiMissionMessage : MonoBehaviour
{
    public UISprite iconSprite;

    public UILabel descText;

    public void UpdateView(AbstractMission mission)
    {
        descText.text = mission.Localize;
        iconSprite.spriteName = mission.iconSpriteName;
    }
}
