/*
 * Singleton that stacks mission progress cards in a column. Each add spawns the MissionProgress
 * prefab, moves it under parent and places it at -height times the next free slot. Cards leave by
 * sliding out, after which OnMissionProgressHidden shifts later cards up a row, destroys the
 * hidden card and frees a slot. RemoveAllMissionProgress and DestroyAllMissionProgress empty the
 * array at once and restart the count at 0.
 */
using UnityEngine;

public class GuiMissionProgressController : MonoBehaviourSingleton<GuiMissionProgressController>
{
    public const int missionCount = 20;
    public float height;
    public Transform parent;

    private int _positionIndex;

    private GuiMissionProgress[] _guiMissionElements = new GuiMissionProgress[missionCount];

    void Update()
    {
    }

    public GuiMissionProgress AddMissionProgress(string _missionName, string _text)
    {
        // AddChild creates the card under the first UI root, taking that root's layer, before the
        // card is moved under parent.
        GameObject progressGameObject = NGUITools.AddChild(UIRoot.list[0].gameObject, (GameObject)Resources.Load("GuiElements/MissionProgress", typeof(GameObject)));
        GuiMissionProgress progress = progressGameObject.GetComponent<GuiMissionProgress>();
        progress.transform.parent = parent;
        // For example, with height 40 and two cards shown, the third card sits at y = -80.
        var _posY = -height * _positionIndex;

        progress.Init(_posY, _positionIndex, _missionName, _text);

        _guiMissionElements[_positionIndex] = progress;
        _positionIndex++;

        return progress;
    }

    /// <summary>
    /// Shows a finished mission: a full bar, then an automatic slide-out after 2.8 seconds, with
    /// OnHidden set so the column closes up and the card is destroyed.
    /// </summary>
    public GuiMissionProgress AddCompleteMission(string _missionName, string _text)
    {
        GameObject progressGameObject = NGUITools.AddChild(UIRoot.list[0].gameObject, (GameObject)Resources.Load("GuiElements/MissionProgress", typeof(GameObject)));
        GuiMissionProgress progress = progressGameObject.GetComponent<GuiMissionProgress>();
        progress.transform.parent = parent;
        var _posY = -height * _positionIndex;

        progress.Init(_posY, _positionIndex, _missionName);
        progress.UpdateProgress(1f);
        progress.HideDelay(2.8f);
        progress.OnHidden = OnMissionProgressHidden;

        _guiMissionElements[_positionIndex] = progress;
        _positionIndex++;

        return progress;
    }

    public void RemoveMissionProgress(string _name)
    {
        for (int i = 0; i < missionCount; i++)
        {
            GuiMissionProgress _cell = _guiMissionElements[i];
            if (_cell != null && _cell.missionName == _name)
            {
                // Cards from AddMissionProgress have no OnHidden yet, and setting it here makes
                // the hide end in compaction and destruction.
                _cell.OnHidden = OnMissionProgressHidden;
                _cell.Hide();
                break;
            }
        }
    }

    public void RemoveAllMissionProgress()
    {
        for (int i = 0; i < missionCount; i++)
        {
            if (_guiMissionElements[i] != null)
            {
                // Every card, one already hiding too, is only destroyed once hidden: its slot is
                // cleared at once, so the late callback leaves the slots of newer cards alone.
                _guiMissionElements[i].OnHidden = go => Destroy(go);
                if (_guiMissionElements[i].isHiding == false)
                {
                    _guiMissionElements[i].Hide();
                }
                _guiMissionElements[i] = null;
            }
            else break;
        }
        _positionIndex = 0;
        
    }

    public void DestroyAllMissionProgress()
    {
        for (int i = 0; i < missionCount; i++)
        {
            if (_guiMissionElements[i] != null)
            {
                // No slide-out plays here and OnHidden is not reached, but each card's OnDisable
                // still drops its mission subscription.
                Destroy(_guiMissionElements[i].gameObject);
                _guiMissionElements[i] = null;
            }
            else break;
        }
        _positionIndex = 0;

    }

    private void OnMissionProgressHidden(GameObject go)
    {
        // With two or more cards, each card after the hidden one moves into the slot before it and
        // rises by height. For example, with three cards, height 60 and slot 1 hidden, the card at
        // -120 moves to slot 1 and tweens to -60, and slot 2 is cleared. With one card or none,
        // slot 0 is simply cleared.
        if (_positionIndex > 1)
        {

            GuiMissionProgress hiddenMissionProgress = go.GetComponent<GuiMissionProgress>();
            for (int i = hiddenMissionProgress.index + 1; i < missionCount; i++)
            {
                if (_guiMissionElements[i] != null)
                {
                    GuiMissionProgress _progress = _guiMissionElements[i];

                    _guiMissionElements[i - 1] = _progress;
                    _progress.Move(height);
                    _progress.index = i - 1;

                    if (i == _positionIndex - 1)
                    {
                        _guiMissionElements[i] = null;
                    }

                }
                else break;
            }
        }
        else _guiMissionElements[0] = null;

        Destroy(go);

        if (_positionIndex > 0)
        {
            _positionIndex--;
        }
    }
}
