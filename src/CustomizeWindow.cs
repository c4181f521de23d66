/*
 * Customization screen that previews the item picked in a CustomizeItem list and restores the
 * equipped look when the screen is left. SetItem swaps the hat object under the player's hat point
 * or swaps the dress texture. Escape undoes any preview by destroying it and reapplying the active
 * hat and dress. SetHat and SetDress switch which list is visible, and the static Instance is set
 * in Awake so the items can reach the window.
 */
using UnityEngine;

public class CustomizeWindow : IWindow
{
    public static CustomizeWindow Instance;

    [SerializeField]
    private CustomizeItem ActiveItem;
    public GameObject Item;
    public GameObject HatList;
    public GameObject DressList;

    public bool isDress;
    public UIToggle Dress;
    public UIToggle Hat;


    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void SetHat()
    {
        HatList.SetActive( true );
        DressList.SetActive( false );
    }

    public void SetDress()
    {
        DressList.SetActive( true );
        HatList.SetActive( false );
        // With no item picked yet, opening the dress list shows the STANDART dress texture, loaded
        // from Resources under Dress/.
        if( ActiveItem == null )
            MainPlayerParameters.Instance.DressItem.SetTexture( "_MainTex", (Texture)Resources.Load( "Dress/" + MainPlayerParameters.EDress.STANDART.ToString(), typeof(Texture) ) );
    }

    public void OnEnable()
    {
        Debug.Log( "dress: " + Dress.value + "; Hat: " + Hat.value );
    }

    public void OnDisable()
    {
        // Clearing the selection on close makes the next SetDress fall back to the standard
        // texture.
        ActiveItem = null;
    }

    public override void Escape()
    {
        base.Escape();
        if ( Item != null )
            Destroy( Item );
        // SetItem destroys the equipped hat object, so it is recreated here only when it is
        // missing.
        if ( MainPlayerParameters.Instance.HatItem == null )
            MainPlayerParameters.Instance.SetHat( MainPlayerParameters.Instance.ActiveHat );
        MainPlayerParameters.Instance.SetDress( MainPlayerParameters.Instance.ActiveDress );
        WindowsController.Instance.State = ScreenState.MAIN_MENU;
    }

    public void SetItem( CustomizeItem _item )
    {
        ActiveItem = _item;
        if ( _item.DressType == MainPlayerParameters.EDress.NONE )
        {
            Debug.Log( "Set item" );
            if ( Item != null )
                Destroy( Item );
            // The worn hat is also destroyed so only the preview sits on the hat point; Escape
            // brings the worn hat back.
            if ( MainPlayerParameters.Instance.HatItem != null )
                Destroy( MainPlayerParameters.Instance.HatItem );
            if ( _item.HatType != MainPlayerParameters.EHats.NONE )
            {
                Item = (GameObject)Instantiate( Resources.Load( "Hats/" + _item.HatType.ToString(), typeof(GameObject) ) );
                // Parenting the prefab, then zeroing its local rotation and position and setting
                // unit scale, snaps it onto the hat point.
                Item.transform.parent = MainPlayerParameters.Instance.HatPoint;
                Item.transform.localEulerAngles = Vector3.zero;
                Item.transform.localPosition = Vector3.zero;
                Item.transform.localScale = Vector3.one;
            }
        }
        else
            MainPlayerParameters.Instance.DressItem.SetTexture( "_MainTex", (Texture)Resources.Load( "Dress/" + _item.DressType.ToString(), typeof(Texture) ) );
    }

    public void OnClick()
    {
        Escape();
    }
}
