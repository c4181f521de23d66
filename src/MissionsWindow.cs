/*
 * Lists active missions and goals as cells in two NGUI grids. AddCell creates a cell named by
 * location plus mission name and stores both names in a UserData. FindMissionCell, FindGoalCell,
 * RemoveCell and SkipMission later use that name to find the cell, and skip buttons call back into
 * PressedButtonSkip through UIButtonMessage. UpdateWindow re-lays both grids, refreshes each
 * cell's progress from MissionManager, and shows either the current goal's name or the
 * all-goals-completed label. The multiplier slider is filled by MainPlayerParameters on each
 * enable.
 */
using UnityEngine;

public class MissionsWindow : IWindow
{
    public UIGrid missionGrid;
    public GameObject missionCellPrefab;
    public UILabel completeText;

    public UIGrid goalGrid;
    public GameObject goalCellPrefab;

    public UISlider multiplierSlider;
    public UISprite multiplierSprite;
    public UILabel multiplierLabel;

    public MoneyWindow moneyWindow;
	
    public UILabel completedAllGoalsLabel;
    public UILabel goalNameLabel;
    public UILabel CompleteProgressText;


    float _sliderValueFactor;

    UIScrollView _missionDragPanel;
    /// <summary>
    /// The scroll view is looked up lazily from the grid's parent and cached; it is null if the
    /// parent has no UIScrollView.
    /// </summary>
    public UIScrollView missionDragPanel
    {
        get{
            if( _missionDragPanel == null )
                _missionDragPanel = missionGrid.transform.parent.GetComponent<UIScrollView>();
            return _missionDragPanel;
        }
    }


    /// <summary>
    /// This field is public and serialized, so an inspector value is used as is and the lookup only
    /// runs when the field is empty.
    /// </summary>
    public UIScrollView _goalDragPanel;
    public UIScrollView goalDragPanel
    {
        get{
            if( _goalDragPanel == null )
                _goalDragPanel = goalGrid.transform.parent.GetComponent<UIScrollView>();
            return _goalDragPanel;
        }
    }

    PauseWindow _pauseWindow;
    bool _isFirstOpen;



    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init ()
    {
        // Init sets _isFirstOpen, so the first UpdateWindow after it skips the mission grid
        // layout.
        _pauseWindow = WindowsController.Instance.GetWindow( "Pause" ) as PauseWindow;
        _isFirstOpen = true;
    }


    public virtual void LoadMissionCell( string _locationName ="" )
    {
        missionGrid.Reposition();
        missionDragPanel.ResetPosition();
        goalGrid.Reposition();
        goalDragPanel.ResetPosition();
    }


    public override void OnEnable()
    {
        base.OnEnable();
        UpdateWindow();
        UpdateProgressSlider();
    }

    public override void UpdateWindow()
    {
        // From the second call on, the mission grid is repositioned and its scroll view reset; the
        // goal grid is handled on every call.
        if ( !_isFirstOpen )
        {
            missionGrid.Reposition();
            missionDragPanel.ResetPosition();
        }
        else{
            
            _isFirstOpen = false;
        }
        goalGrid.Reposition();
        goalDragPanel.ResetPosition();
        UpdateProgressMission( goalGrid );
        UpdateProgressMission( missionGrid );

        completedAllGoalsLabel.gameObject.SetActive( MissionController.Instance.IsCompletedGoals );
        goalNameLabel.gameObject.SetActive( !MissionController.Instance.IsCompletedGoals );
    }

    protected virtual void UpdateProgressMission( UIGrid grid )
    {
        // Each child cell's UserData.strValue2 holds the mission name given in AddCell. Cells
        // whose mission MissionManager no longer returns keep their old progress.
        for( int childIndex = 0; childIndex < grid.transform.childCount; childIndex++ )
        {
            Transform child = grid.transform.GetChild( childIndex );
            GuiMissionCell missionCell  = child.GetComponent<GuiMissionCell>();
            float cellProgress          = SaveSystem.Get( child.name, 0f );
            UserData userdata           = missionCell.GetComponent<UserData>();
            AbstractMission mission     = MissionManager.Instance.GetCreatedMission( userdata.strValue2 );
            if ( mission != null )
            {
                missionCell.UpdateProgress( mission.Progress );
            }
        }
    }

    void OnEarnedNextMultiplier()
    {
        UpdateProgressSlider();
    }

    void OnEarnedExperience()
    {
        UpdateProgressSlider();
    }

    protected void UpdateProgressSlider()
    {
        MainPlayerParameters.Instance.SetMultiplierParameters( ref multiplierLabel, ref multiplierSlider, ref CompleteProgressText );
    }

    public override void Escape()
    {
        base.Escape();
        WindowsController.Instance.State = ScreenState.MAIN_MENU;
    }


    /// <summary>
    /// Every location counts as open.
    /// </summary>
    public bool IsLocationOpen( string _name )
    {
        return true;
    }


    public GameObject FindMissionCell( string _cellName )
    {
        // Linear search by the name built in AddCell: for example, location "Beach" and mission
        // "Jump10" give "BeachJump10". The first match wins.
        Transform panel = missionGrid.transform;
        for( int childIndex = 0; childIndex < panel.childCount; childIndex++ )
        {
            Transform child = panel.GetChild( childIndex );
            if ( child.name == _cellName ) {
                return child.gameObject;
            }
        }
        return null;
    }

    public GameObject FindGoalCell( string _cellName )
    {
        Transform panel = goalGrid.transform;
        for( int childIndex = 0; childIndex < panel.childCount; childIndex++ )
        {
            Transform child = panel.GetChild( childIndex );
            if ( child.name == _cellName ) {
                return child.gameObject;
            }
        }
        return null;
    }


    public void AddCell( string _locationName, AbstractMission _mission )
    {
        GameObject prefab = missionCellPrefab;
        UIScrollView panel = null;
        Transform gridT = null;
        // Goal cells use the goal prefab and grid, and the newest goal's localized name becomes
        // the goal title.
        if ( _mission.isGoal )
        {
            prefab = goalCellPrefab;
            panel = goalGrid.transform.parent.GetComponent<UIScrollView>();
            gridT = goalGrid.transform;
            goalNameLabel.text = _mission.Localize;
        }
        else{
            panel = missionGrid.transform.parent.GetComponent<UIScrollView>();
            gridT = missionGrid.transform;
        }

        GameObject cell = NGUITools.AddChild( gridT.gameObject, prefab );
        // The cell's local Z is zeroed after NGUITools.AddChild.
        cell.transform.SetZ( 0f, Space.Self );
        cell.name = _locationName + _mission.name;

        // Pointing the drag component at the grid's scroll view lets drags that start on the cell
        // scroll the list. The prefab must carry UIDragScrollView, GuiMissionCell and an icon
        // child.
        UIDragScrollView dragPanel = cell.GetComponent<UIDragScrollView>();
        dragPanel.scrollView = panel;

        UserData userData   = cell.AddComponent<UserData>();
        userData.strValue   = _locationName;
        userData.strValue2  = _mission.name;

        GameObject objectIcon = cell.GetChildByName( "icon", false, true );
        UISprite sprIcon = objectIcon.GetComponent<UISprite>();
        sprIcon.spriteName = _mission.iconSpriteName;

        GuiMissionCell missionCell = cell.GetComponent<GuiMissionCell>();
        missionCell.locationName = _locationName;
        missionCell.missionName = _mission.name;
        missionCell.UpdateProgress( _mission.Progress );
        if ( !_mission.isGoal )
        {
            UILabel missionNameLabel = cell.GetChildByName( "Name", false, true ).GetComponent<UILabel>();
            missionNameLabel.text = _mission.Localize;
            // A second UserData on the skip button holds the cell and both names, so
            // PressedButtonSkip can find the mission from the button alone.
            GameObject skipButton = cell.GetChildByName( "ibtn_skip", false, true );
            if ( skipButton != null )
            {
                UIButtonMessage btnMsg   = skipButton.GetComponent<UIButtonMessage>();
                btnMsg.target           = gameObject;
                btnMsg.functionName     = "PressedButtonSkip";
                userData            = skipButton.AddComponent<UserData>();
                userData.userObject = cell;
                userData.strValue   = _locationName;
                userData.strValue2  = _mission.name;
                userData.intValue   = 1;
            }
        }
    }

    public void PressedButtonSkip( GameObject _sender )
    {
        UserData ud = _sender.GetComponent<UserData>();
        // Only the two names stored by AddCell are read; the cell itself is looked up again by
        // name.
        SkipMission( ud.strValue, ud.strValue2 );
    }


    public void SkipMission( string _locationName, string _missionName, bool isUpdatePanel = true )
    {
        GameObject cell  = FindMissionCell( _locationName + _missionName );
        // Skipping needs a matching mission cell; goal cells are not searched, so a goal name does
        // nothing here.
        if ( cell != null )
        {
            MissionController.Instance.SkipMission( _missionName );
            // The panel is only rebuilt while the window is active, and callers can pass false to
            // batch several changes.
            if ( gameObject.activeSelf && isUpdatePanel )
            {
                UpdateWindow();
            }
        }
    }


    public void RemoveCell( string _locationName, AbstractMission _mission, bool isUpdateWindow = true )
    {
        GameObject cell = null;
        if ( _mission.isGoal )
        {
            cell = FindGoalCell( _locationName + _mission.name );
        }
        else{
            cell = FindMissionCell( _locationName + _mission.name );
        }
        if( cell != null )
        {
            // Destroy takes effect at the end of the frame, so the cell is detached and
            // deactivated first. This keeps the UpdateWindow that follows from laying it out or
            // reading its progress.
            cell.transform.parent = null;
            cell.SetActive( false );
            Destroy( cell );
            if ( gameObject.activeSelf && isUpdateWindow )
            {
                UpdateWindow();
            }
        }
    }

    void OnAddMission( AbstractMission _mission )
    {
    }

    void OnRemoveMission( AbstractMission _mission )
    {
    }
}
