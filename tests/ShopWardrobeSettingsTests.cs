using UnityEngine;
using Xunit;
using Hat = MainPlayerParameters.EHats;
using Dress = MainPlayerParameters.EDress;

// Shop, wardrobe and settings, and the rules they rest on.
public class ShopWardrobeSettingsTests : GameTest
{
    static MainPlayerParameters P => MainPlayerParameters.Instance;
    static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));
    static int HatsWorn => P.HatPoint.childCount;

    // Buys the 7500 coin pack through the money window's add-money button with billing paid.
    void BuyCoinPack()
    {
        IAP.SetPaidForTest(true);
        Do("click btn_add_money", "wait 1", "click btn_buy_7500_coins", "click btn_shop_back", "wait 1");
    }

    [Fact]
    public void ShopUpgradesABoosterAndSpendingCountsForTheSpendMission()
    {
        Boot(seed: 4); // seed 4 draws the Sailor's "spend 200 coins" mission
        string shop = Do("wait 3", "click btn_shop", "wait 1", "show");
        Assert.Contains("state: SHOP", shop);
        Assert.Contains("cost: 200", shop);
        Assert.DoesNotContain("7500 coins", shop);

        string after = Do("click btn_buy_magnet", "show");
        Assert.Contains("money: 0", after);
        Assert.Contains("cost: 400", after);
        Assert.Equal(1, P.Boosters[(int)EBoosterType.MAGNET].Level);
        Assert.Equal(0.2f, Find<ShopWindow>().BoosterProgress[0].value, 3);
        Assert.Equal(11, P.Crystal); // the spend mission completed: a crystal
        Assert.Contains("SpendMoney", MMissionsManager.Instance.CompleteMissions["Sailor"]);

        // The packs tab; billing answers unpaid, so nothing is added.
        string packs = Do("click btn_tab_coins", "click btn_buy_7500_coins", "show");
        Assert.Contains("btn_buy_7500_coins: 7500 coins", packs);
        Assert.DoesNotContain("cost: 400", packs);
        Assert.Contains("money: 0", packs);

        // The money window's add-money button opens the shop on the packs tab from the menu too.
        Do("click btn_tab_boosters", "click btn_shop_back", "wait 1");
        string fromMenu = Do("click btn_add_money", "wait 1", "show");
        Assert.Contains("state: SHOP", fromMenu);
        Assert.Contains("btn_buy_30000_coins", fromMenu);
    }

    [Fact]
    public void BoosterCostRisesByLevelUntilTheCapAndNeedsTheMoney()
    {
        Boot();
        Do("wait 3");
        BuyCoinPack();
        Assert.Equal(7700, P.Money);
        Do("click btn_shop", "wait 1", "click btn_tab_boosters");
        int money = P.Money;
        foreach (int cost in new[] { 200, 400, 600, 800, 1000 })
        {
            Do("click btn_buy_crasher");
            Assert.Equal(money -= cost, P.Money);
        }
        Assert.Equal(5, P.Boosters[(int)EBoosterType.CRASHER].Level);
        Assert.Equal(15f, P[EBoosterType.CRASHER]);
        Assert.Equal(1f, Find<ShopWindow>().BoosterProgress[1].value);
        Assert.Equal(4700, P.Money);
        Assert.Equal("btn_buy_crasher is not active", Do("click btn_buy_crasher"));

        // 4700 pays magnet levels 1-5 (3000) and multiplier 1-3 (1200); level 4 at 800 is refused.
        for (int i = 0; i < 5; i++) Do("click btn_buy_magnet");
        for (int i = 0; i < 4; i++) Do("click btn_buy_multiplier");
        Assert.Equal(500, P.Money);
        Assert.Equal(3, P.Boosters[(int)EBoosterType.INCREASER].Level);
        Assert.Contains("cost: 800", Do("show"));
    }

    [Fact]
    public void WardrobePreviewsBuysAndEquipsAndLeavingRestoresWhatIsWorn()
    {
        Boot();
        Do("wait 3");
        BuyCoinPack();

        // A preview without buying goes when the wardrobe is left.
        Do("click btn_customize", "wait 1", "click hat_CAP", "wait 1");
        Assert.Equal("CAP(Clone)", P.HatPoint.GetChild(0).name);
        Do("click btn_dress", "click dress_ARMY");
        Assert.Equal("ARMY", P.DressItem.mainTexture.name);
        Assert.Contains("state: MAIN_MENU", Do("click btn_customize_back", "wait 1", "show"));
        Assert.Equal(0, HatsWorn);
        Assert.Equal("STANDART", P.DressItem.mainTexture.name);
        Assert.Equal(Hat.NONE, P.ActiveHat);

        // Bought and worn: the entry's price goes, the coins are taken, and it is saved.
        Do("click btn_customize", "wait 1", "click btn_hats", "click hat_CAP", "click btn_buy_hat_CAP", "wait 1");
        Assert.Equal(Hat.CAP, P.ActiveHat);
        Assert.Equal(1, HatsWorn);
        Assert.Equal(2700, P.Money);
        Assert.Equal("btn_buy_hat_CAP is not active", Do("click btn_buy_hat_CAP"));
        Do("click btn_customize_back", "wait 1");
        Assert.Equal(Hat.CAP, P.ActiveHat);
        Assert.Equal(1, HatsWorn);

        Restart();
        Do("wait 3");
        Assert.Equal(Hat.CAP, P.ActiveHat);
        Assert.True(P.HavingHats[(int)Hat.CAP]);
        Assert.Equal("CAP(Clone)", P.HatPoint.GetChild(0).name);
        Assert.Equal(2700, P.Money);
    }

    [Fact]
    public void WardrobeBuyNeedsTheCoinsOnlyForWhatIsNotOwned()
    {
        Boot();
        Do("wait 3", "click btn_customize", "wait 1");
        // 200 coins: a 5000 hat or outfit is refused.
        Do("click btn_buy_hat_CAP", "click btn_dress", "click btn_buy_dress_ARMY");
        Assert.Equal(200, P.Money);
        Assert.Equal(Hat.NONE, P.ActiveHat);
        Assert.Equal(Dress.STANDART, P.ActiveDress);
        Assert.False(P.HavingHats[(int)Hat.CAP] || P.HavingDress[(int)Dress.ARMY]);
        Do("click btn_customize_back", "wait 1");

        BuyCoinPack();
        Do("click btn_customize", "wait 1", "click btn_hats", "click btn_buy_hat_CAP");
        Assert.Equal(2700, P.Money);
        // Owned hats and "no hat" are put on free, even with less than the price left.
        Do("click btn_buy_hat_NONE", "wait 1");
        Assert.Equal(Hat.NONE, P.ActiveHat);
        Assert.Equal(0, HatsWorn);
        Do("click btn_buy_hat_CAP", "wait 1");
        Assert.Equal(Hat.CAP, P.ActiveHat);
        Assert.Equal(2700, P.Money);
        Assert.Equal((int)Hat.CAP, SaveSystem.Get("ActiveHat", -1));
    }

    [Fact]
    public void SettingsSwitchSoundKeptBetweenStartsAndShowFacebookLogin()
    {
        Boot();
        string screen = Do("wait 3", "click btn_settings", "wait 1", "show");
        Assert.Contains("sound_text: Sound: ON", screen);
        Assert.Contains("facebook_text: Log in to Facebook", screen);

        Assert.Contains("sound_text: Sound: OFF", Do("click btn_sound", "show"));
        Assert.Equal(0f, Music.Instance.audio.volume);
        Assert.Contains("facebook_text: Log out of Facebook", Do("click btn_facebook", "wait 2", "show"));
        Assert.True(FacebookController.Instance.IsLogin);
        Assert.Contains("facebook_text: Log in to Facebook", Do("click btn_facebook", "show"));
        Do("click btn_settings_back", "wait 1");

        // The next start keeps the sound off: music and NGUI sounds muted.
        Restart();
        screen = Do("wait 3", "click btn_settings", "wait 1", "show");
        Assert.Contains("sound_text: Sound: OFF", screen);
        Assert.Equal(0f, Music.Instance.audio.volume);
        Assert.Equal(0f, NGUITools.soundVolume);
        Do("click btn_sound");
        Assert.Equal(1f, Music.Instance.audio.volume);
    }
}
