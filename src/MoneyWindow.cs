/*
 * Money and crystal counter bar. It shows both balances when enabled, plays a scale pulse on
 * either counter on request, and opens the shop on its second tab when the add-money button is
 * pressed. Instance is set only while the window is enabled.
 */
using UnityEngine;

public class MoneyWindow : IWindow
{
    public static MoneyWindow Instance;

    public UILabel moneyLabel;
    public UILabel crystalLabel;


    public TweenScale moneyTween;
    public TweenScale crystalTween;

    ShopWindow _shopWindow;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        _shopWindow = (ShopWindow)WindowsController.Instance.GetWindow( "Shop" );
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Instance = this;
        moneyLabel.text   = MainPlayerParameters.Instance.Money.ToString();
        crystalLabel.text = MainPlayerParameters.Instance.Crystal.ToString();
    }

    public void OnDisable()
    {
        Instance = null;
    }

    public void PlayAnimMoney()
    {
        // A pulse that is still enabled is left to finish, so repeated calls do not restart it.
        if ( !moneyTween.enabled )
        {
            moneyTween.ResetToBeginning();
            moneyTween.Play( true );
        }
    }

    public void PlayAnimCrystal()
    {
        if ( !crystalTween.enabled )
        {
            crystalTween.ResetToBeginning();
            crystalTween.Play( true );
        }
    }

    public void PressedAddMoney()
    {
        if( WindowsController.Instance.State == ScreenState.SHOP )
        {
            _shopWindow.SetTabIndex( 1 );
        }
        else{
            // Leaving the customize screen through its Escape first drops any unbought preview and
            // restores the equipped hat and dress.
            if ( WindowsController.Instance.State == ScreenState.CUSTOMIZE )
            {
                WindowsController.Instance._currentWindow.Escape();
            }
            // The tab index is set before the state change and applied again after it.
            _shopWindow.CurrentTabIndex = 1;
            WindowsController.Instance.State = ScreenState.SHOP;
            _shopWindow.SetTabIndex( 1 );
        }
    }
}
