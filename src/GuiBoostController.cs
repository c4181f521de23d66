/*
 * Shows boost timers as cells in a column, drawing from a fixed pool made of the children of root
 * rather than creating objects. AddBoostCell reveals a named cell and enables its progress bar;
 * when that bar runs out, its callback passes the cell name to the inherited RemoveCell. Hidden
 * cells are deactivated, and the start and the end of each run clear all cells.
 */
using System.Collections.Generic;

public class GuiBoostController : GuiColumnController
{
    public UnityEngine.GameObject root;

    private static GuiBoostController _instance;

    /// <summary>
    /// Holds every child of root in child order; lookups match on GameObject name.
    /// </summary>
    private List<GuiColumnCell> _cellPull = new List<GuiColumnCell>();

    public static GuiBoostController Instance
    {
        get
        {
            // Looked up in the scene on first access and cached; returns null while no controller
            // exists.
            if (_instance == null)
            {
                _instance = UnityEngine.Object.FindObjectOfType(typeof(GuiBoostController)) as GuiBoostController;
            }
            return _instance;
        }
    }

    private void Awake()
    {
        for (int i = 0; i < root.transform.childCount; ++i)
        {
            // Each child must carry both a GuiColumnCell and a GuiProgressBar. The cell name
            // stored in userString lets OnFinishedWork find the cell again.
            var cell = root.transform.GetChild(i).GetComponent<GuiColumnCell>();
            _cellPull.Add(cell);
            cell.OnHidden += OnHiddenCell;
            cell.gameObject.SetActive(false);

            var guiBoost = cell.GetComponent<GuiProgressBar>();
            guiBoost.OnFinishedCallback += OnFinishedWork;
            guiBoost.userString = cell.name;
        }

        // Both run events use one handler, so cells are cleared at the start and at the end of a
        // run.
        MainPlayer.OnEndRun += OnBeginRun;
        MainPlayer.OnStartRun += OnBeginRun;
    }

    private void OnDestroy()
    {
        // The run events are static, so a destroyed controller must leave them.
        MainPlayer.OnEndRun -= OnBeginRun;
        MainPlayer.OnStartRun -= OnBeginRun;
    }

    public void SetEnableUpdateCells(bool _enable)
    {
        foreach (var cell in _cellPull)
        {
            // Only visible cells are changed. Disabling a bar stops its Update, which freezes its
            // countdown.
            if (cell.gameObject.activeSelf)
            {
                var bar = cell.GetComponent<GuiProgressBar>();
                bar.enabled = _enable;
            }
        }
    }

    public GuiProgressBar AddBoostCell(string _name)
    {
        var cell = GetCell(_name);
        if (cell != null)
        {
            AddCell(cell);
        }

        var result = cell.GetComponent<GuiProgressBar>();
        result.enabled = true;

        return result;
    }

    protected virtual void AddCell(GuiColumnCell _columnCell)
    {
        var index = _positionIndex;
        var isActive = false;

        // A cell that is already shown keeps its own slot and is placed again at the same height.
        // A hidden cell resets its tweens and takes slot _positionIndex, which then advances.
        // Example: with height 40 and _positionIndex 2, positionY is -80, _cells[2] is set and
        // _positionIndex becomes 3.
        if (_columnCell.gameObject.activeSelf)
        {
            index = _columnCell.index;
            isActive = true;
        }
        else
        {
            _columnCell.ResetTweens();
        }

        float positionY = -height * index;
        _columnCell.Init(positionY, index);

        if (!isActive)
        {
            _cells[_positionIndex] = _columnCell;
            ++_positionIndex;
        }
    }

    protected override void OnHiddenCell(UnityEngine.GameObject go)
    {
        base.OnHiddenCell(go);
        // Deactivating makes activeSelf false, which AddCell reads to treat the cell as new the
        // next time it is added.
        go.SetActive(false);
    }

    public GuiColumnCell GetCell(string _name)
    {
        foreach (var item in _cellPull)
        {
            if (item.name == _name)
            {
                return item;
            }
        }
        return null;
    }

    private void OnFinishedWork(GuiProgressBar _bar)
    {
        RemoveCell(_bar.userString);
    }

    private void OnBeginRun()
    {
        RemoveAllCells(true);
        DestroyBoostControllers();
    }

    private void DestroyBoostControllers()
    {
    }
}
