/*
 * A column cell that shows one mission's name and progress bar. When isShowProgress is set, it
 * follows the related mission's progress events and enables the mission once the slide-in ends. It
 * unsubscribes from those events when disabled.
 */
using System;
using UnityEngine;

public class GuiMissionProgress : GuiColumnCell
{
    public UILabel countLabel;
    public UILabel textLebel;
    public UISprite iconSprite;
    public UISprite progressSprite;

    public string missionName;
    public bool isShowProgress;

    private AbstractMission _relatedMission;

    public void Init(float _posY, int _index, string _missionName, string _labelText)
    {
        // Resolves to the base two-argument Init, which plays the slide-in and sets the row.
        Init(_posY, _index);

        missionName = _missionName;
        textLebel.text = _labelText;
    }

    public void Init(float _posY, int _index, string _missionName)
    {
        Init(_posY, _index);

        missionName = _missionName;
    }

    public void RelateMission(AbstractMission _mission)
    {
        // Without isShowProgress, this card neither tracks nor enables the mission.
        if (isShowProgress)
        {
            _relatedMission = _mission;
            _relatedMission.OnChangeProgress += OnChangeProgress;
            UpdateProgress(_mission.Progress);
        }
        
    }

    public override void ShowAnimFinished()
    {
        if (_relatedMission != null)
        {
            _relatedMission.enabled = true;
        }
    }

    void OnDisable()
    {
        if (_relatedMission != null)
        {
            _relatedMission.OnChangeProgress -= OnChangeProgress;
        }
    }

    public void UpdateProgress(float _progress)
    {
        progressSprite.fillAmount = _progress;
    }

    public void OnChangeProgress(float _progress)
    {
        UpdateProgress(_progress);
    }

    public void HideDelay(float _delay)
    {
        // Invoke calls Hide by name after _delay seconds, so the card slides out on its own.
        Invoke("Hide", _delay);
    }
}
