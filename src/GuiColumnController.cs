/*
 * Keeps cells stacked top to bottom in a fixed array, packed from slot 0, with _positionIndex as
 * the next free slot. AddCell places each cell at -height times its slot. OnHiddenCell closes the
 * gap a hidden cell leaves by shifting the later cells up one row.
 */
using UnityEngine;

public class GuiColumnController : MonoBehaviour
{
	public const int _maxCellCount = 20;

	public float height;

	protected int _positionIndex;
	protected GuiColumnCell[] _cells = new GuiColumnCell[_maxCellCount];

	protected virtual void AddCell(GuiColumnCell _columnCell)
	{
		int _index = _positionIndex;
		float _posY = -height * _index;

		_columnCell.Init(_posY, _index);
		_cells[_positionIndex] = _columnCell;

		_positionIndex++;
	}

	public void RemoveCell(string _name)
	{
		Debug.Log(name + " RemoveAllCell " + _name);
		for (int i = 0; i < _maxCellCount; i++)
		{
			GuiColumnCell cell = _cells[i];
			if (cell != null && cell.name == _name)
			{
				cell.Hide();
				break;
			}
		}
	}

	public void RemoveAllCells(bool _isImmediate = false)
	{
		Debug.Log(name + " RemoveAllCells");
		for (int i = 0; i < _maxCellCount; i++)
		{
			if (_cells[i] != null)
			{
				if (_cells[i].isHiding == false)
				{
					if (_isImmediate)
					{
						_cells[i].HideImmediate();
					}
					else
					{
						_cells[i].Hide();
					}
				}
			}
			else break;
		}
		_positionIndex = 0;
	}

	protected virtual void OnHiddenCell(GameObject go)
	{
		Debug.Log(name + " OnHiddenCell");
		// Shifts each later cell into the slot before it. For example, with three cells and slot 0
		// hidden, cells 1 and 2 move to slots 0 and 1, each rises by height, and slot 2 is
		// cleared.
		if (_positionIndex > 1)
		{
			GuiColumnCell _hiddenCell = go.GetComponent<GuiColumnCell>();
			for (int i = _hiddenCell.index + 1; i < _maxCellCount; i++)
			{
				if (_cells[i] != null)
				{
					GuiColumnCell _cell = _cells[i];

					_cells[i - 1] = _cell;
					_cell.Move(height);
					_cell.index = i - 1;

					if (i == _positionIndex - 1)
					{
						_cells[i] = null;
					}

				}
				else break;
			}
		}

		if (_positionIndex > 0)
		{
			_positionIndex--;
		}
	}

}
