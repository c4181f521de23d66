/*
 * Boot object that persists across scene loads. It sets up in-app billing, the ad networks and the
 * Nextpeer tournament service, can wipe PlayerPrefs, and then loads MainMenu asynchronously. When
 * a tournament starts, it derives obstacle set indexes from the shared seed and sends the player's
 * position to the other players every 0.1 s until the tournament ends. Ads are chained: closing
 * one network's ad shows the other network's, and each handler removes itself after one use.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class Preloader : MonoBehaviour 
	{
        private string _publicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        private string[] products = new string[]
            {
                "com.minecraft.creeper.run.7500.coins",
                "com.minecraft.creeper.run.15000.coins",
                "com.minecraft.creeper.run.30000.coins",
                "com.minecraft.creeper.run.100.crystal",
                "com.minecraft.creeper.run.500.crystal"
            };

		public AsyncOperation async;

        /// <summary>
        /// This is static, so any code can set it before Start runs. When it is true, all
        /// PlayerPrefs are deleted once and the flag is reset.
        /// </summary>
        public static bool clearAll = false;
		
		// Use this for initialization
		IEnumerator Start () 
		{
			// Kept alive across scene loads so the coroutine and the event handlers outlive the
			// switch to MainMenu.
			DontDestroyOnLoad(gameObject);
			
            GoogleIABManager.billingSupportedEvent += SuccesInitIAP;
            GoogleIABManager.queryInventoryFailedEvent +=
                (string _error) => { Debug.Log("Error query : " + _error); };
            IAP.init(_publicKey);

            AdBuddizManager.didFailToShowAd += (string _message) =>
            {
                Debug.Log("AdBuddiz Error: " + _message);
            };

            AdBuddizManager.didShowAd += () => { Debug.Log("AdBuddiz show AD"); };

            AdBuddizManager.didClick += () => { Debug.Log("AdBuddiz click"); };
            AdBuddizBinding.init();
            AdBuddizBinding.cacheAds();
            // The first ad is shown one second after caching begins.
            Invoke("ShowAdBuddiz", 1);

            InitNextPeer();
            
            if(clearAll)
            {
                PlayerPrefs.DeleteAll();
                clearAll = false;
            }

            // Start is a coroutine so it can wait until the MainMenu load finishes.
            async = Application.LoadLevelAsync("MainMenu");
			yield return async;
		}

        private void InitNextPeer()
        {
            // Get in touch with the NextPeers service
            var settings = new NPGameSettings()
            {
                RankingDisplayAlignment =
                    NPRankingDisplayAlignment.RANKING_DISPLAY_LEFT,
                NotificationPosition =
                    NPNotificationPosition.NP_NOTIFICATION_POSITION_TOP,
            };
            Nextpeer.Init("YOUR_NEXTPEER_GAME_KEY", settings);

            Nextpeer.DashboardWillAppear += DashboardWillAppear;
            Nextpeer.DashboardDidAppear += DashboardDidAppear;
            Nextpeer.DashboardWillDisappear += DashboardWillDisappear;
            Nextpeer.DashboardDidDisappear += DashboardDidDisappear;

            Nextpeer.DidTournamentStartWithDetails +=
                DidTournamentStartWithDetails;

            Nextpeer.DashboardDidReturnToGame +=
                DashboardDidReturnToGame;

            Nextpeer.DidReceiveTournamentCustomMessage +=
                DidReceiveTournamentCustomMessage;

            Nextpeer.DidTournamentEnd += DidTournamentEnd;


        }

        private void DashboardWillAppear()
        {
            Debug.Log("Dashboard will appear");
        }

        private void DashboardDidReturnToGame()
        {
            Debug.Log("Dashboard will return to game");
        }

        private void DashboardDidAppear()
        {
            Debug.Log("Dashboard did appear");
        }

        private void DashboardWillDisappear()
        {
            Debug.Log("Dashboard will disappear");
        }

        private void DashboardDidDisappear()
        {
            Debug.Log("Dashboard did disappear");
        }

        private void DidTournamentStartWithDetails(NPTournamentStartDataContainer _details)
        {
            Debug.Log("Tournament is Start with seed: " + _details.TournamentRandomSeed);

            uint seed = _details.TournamentRandomSeed;
            List<int> setIndexes = new List<int>();
            // Twenty indexes come from the seed, shifted right one bit per step, so every player
            // with the same seed gets the same sequence. For example, seed 13 with 4 sets gives 1,
            // 2, 3, 1, 0 and then zeros. With zero sets, the modulo throws.
            for (int i = 0; i < 20; ++i)
            {
                setIndexes.Add((int)(seed % MonoBehaviourSingleton<ObtacleManager>.Instance.Sets.Count));
                seed >>= 1;
            }

            setIndexes.logObject();

            // The sets are stored before PrepareGame is called, and position streaming starts only
            // after that.
            MonoBehaviourSingleton<ObtacleManager>.Instance.SetPregenerate(setIndexes);

            MonoBehaviourSingleton<WindowsController>.Instance.PrepareGame();

            // Started by name so that DidTournamentEnd can stop it with the string overload of
            // StopCoroutine.
            StartCoroutine("UpdatePlayer");
        }

        private void DidReceiveTournamentCustomMessage(NPTournamentCustomMessageContainer _message)
        {
            MonoBehaviourSingleton<NextPeerPlayersController>.Instance.ReceiveMessage(_message);
        }

        private void DidTournamentEnd()
        {
            Debug.Log("Tournament is End");
            StopCoroutine("UpdatePlayer");
            MonoBehaviourSingleton<NextPeerPlayersController>.Instance.Restore();
        }

        IEnumerator UpdatePlayer()
        {
            while (true)
            {
                // Each tick serializes only the current position into bytes and sends it, ten
                // times a second.
                UnitySerializer _serializer = new UnitySerializer();
                _serializer.Serialize(MonoBehaviourSingleton<MainPlayer>.CachedTransform.position);

                Nextpeer.PushDataToOtherPlayers(_serializer.ByteArray);

                yield return new WaitForSeconds(0.1f);
            }
        }

	void SuccesInitIAP()
	{
		Debug.Log("Success init IAP");
	}

	public void ShowAdBuddiz()
	{
        Debug.Log("Show ad");
        // The handler is added just before the ad shows and removes itself when it runs, so one
        // hidden ad triggers exactly one Chartboost interstitial.
        AdBuddizManager.didHideAd += HideAdAndShowChartboost;
        AdBuddizBinding.showAd();
    }

    public void HideAdAndShowChartboost()
    {
        Debug.Log("Hide Ad And Show Chartboost");
        AdBuddizManager.didHideAd -= HideAdAndShowChartboost;
        Chartboost.ShowInterstitial();
    }

    public void ShowChartboost()
    {
        Debug.Log("Show chartboost");
        // Mirrors ShowAdBuddiz: one close of the interstitial leads to one AdBuddiz ad, after
        // which the handler detaches.
        ChartboostManager.didCloseInterstitialEvent += HideChartboostAndShowAd;
        Chartboost.ShowInterstitial();
    }

    public void HideChartboostAndShowAd(string _message)
    {
        Debug.Log("Hide Chartboost And Show Ad");
        ChartboostManager.didCloseInterstitialEvent -= HideChartboostAndShowAd;
        AdBuddizBinding.showAd();
    }
}
