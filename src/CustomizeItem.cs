/*
 * Drives one shop entry for a hat or a dress. Every frame it sets its button label from the
 * player's ownership and equipped state. Clicking the entry previews it through CustomizeWindow,
 * and Buy charges money, marks the item owned, equips it and saves. An entry is a dress when
 * DressType is not NONE; otherwise it is a hat, and the NONE hat means wearing no hat. Drag events
 * are passed on so the list still scrolls when a drag starts on an entry.
 */
using UnityEngine;

public class CustomizeItem : MonoBehaviour
{
    public MainPlayerParameters.EHats HatType;
    public MainPlayerParameters.EDress DressType;

    public UILabel Label;
    public GameObject MoneyIcon;

    public int Cost;
    public int Level;

    public UIDragScrollView DragScroll;

    public void Update()
    {
        Refresh();
    }

    public void Refresh()
    {
        // The button is made visible first and is hidden again below only when this item is the
        // one equipped, so each call starts from a visible state.
        Label.transform.parent.gameObject.SetActive( true );
        if ( DressType == MainPlayerParameters.EDress.NONE )
        {
            // The NONE hat is never checked for ownership or sold, so it only offers Equip unless
            // it is already worn.
            if ( HatType == MainPlayerParameters.EHats.NONE )
            {
                if ( MainPlayerParameters.Instance.ActiveHat == HatType )
                {
                    Label.transform.parent.gameObject.SetActive( false );
                }
                else
                    Label.text = "Equip";
            }
            else
            {
                // HavingHats and HavingDress are indexed by the enum's integer value, so their
                // length must cover every value used here.
                if ( !MainPlayerParameters.Instance.HavingHats[(int)HatType] )
                    Label.text = "5000";
                else
                    if ( MainPlayerParameters.Instance.ActiveHat == HatType )
                    Label.transform.parent.gameObject.SetActive( false );
                else
                    Label.text = "Equip";
            }
        }
        else
        {
            if ( !MainPlayerParameters.Instance.HavingDress[(int)DressType] )
                Label.text = "5000";
            else
                if ( MainPlayerParameters.Instance.ActiveDress == DressType )
                Label.transform.parent.gameObject.SetActive( false );
            else
                Label.text = "Equip";
        }
    }

    public void OnClick()
    {
        CustomizeWindow.Instance.SetItem( this );
    }

    public void OnDrag( Vector2 _delta )
    {
        DragScroll.OnDrag( _delta );
    }

    public void Buy()
    {
        Debug.Log( "Buy button" );
        if ( DressType == MainPlayerParameters.EDress.NONE )
        {
            // Nothing happens when this hat is already worn, so a repeated press neither charges
            // money nor saves.
            if ( HatType != MainPlayerParameters.Instance.ActiveHat )
            {
                if ( HatType != MainPlayerParameters.EHats.NONE )
                    if ( !MainPlayerParameters.Instance.HavingHats[(int)HatType] )
                    {
                        // An unaffordable hat returns before any state changes, which also skips
                        // the Refresh and the save at the end.
                        if ( MainPlayerParameters.Instance.Money < Cost )
                            return;
                        MainPlayerParameters.Instance.HavingHats[(int)HatType] = true;
                        MainPlayerParameters.Instance.Money -= Cost;
                    }

                // The preview object spawned by CustomizeWindow.SetItem is removed before the real
                // hat is equipped.
                if ( CustomizeWindow.Instance.Item != null )
                    Destroy( CustomizeWindow.Instance.Item );

                MainPlayerParameters.Instance.SetHat( HatType );
            }
        }
        else
        {
            if ( !MainPlayerParameters.Instance.HavingDress[(int)DressType] )
            {
                if ( MainPlayerParameters.Instance.Money < Cost )
                {
                    Debug.Log( "Small cost: " + MainPlayerParameters.Instance.Money + " __ " + Cost );
                    return;
                }

                // An unowned dress that is already the active one is equipped without being
                // charged or marked as owned.
                if ( DressType != MainPlayerParameters.Instance.ActiveDress )
                {
                    Debug.Log( "dress" );
                    MainPlayerParameters.Instance.HavingDress[(int)DressType] = true;
                    MainPlayerParameters.Instance.Money -= Cost;
                }
            }
                MainPlayerParameters.Instance.SetDress( DressType );
        }

        // Refresh hides the button at once for the newly equipped item, and then the customize
        // state is saved.
        Refresh();
        MainPlayerParameters.Instance.SaveCustomize();
    }
}
