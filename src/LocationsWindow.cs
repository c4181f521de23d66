/*
 * Location picker. Start marks the saved location cell as selected and the rest as unselected.
 * OnEnable scrolls the list back to its start, and Escape returns to the main menu.
 */
using UnityEngine;

public class LocationsWindow : IWindow
{
    public GuiLocationCell[] locationCells;
    public int defaultOpenLocationIndex;
    public UIScrollView locationPanel;
    void Start()
    {
        // With no saved openLocId, defaultOpenLocationIndex is selected; an index outside the
        // array selects no cell.
        int lastOpenedLocId = SaveSystem.Get( "openLocId", defaultOpenLocationIndex );
        for( int i = 0; i < locationCells.Length; i++ )
        {
            GuiLocationCell loc = locationCells[i];
            if( i == lastOpenedLocId )
                loc.Select();
            else
                loc.Unselect();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        locationPanel.ResetPosition();
    }

    public override void Escape()
    {
        base.Escape();
        WindowsController.Instance.State = ScreenState.MAIN_MENU;
    }
}
