/*
 * Shows queued missions one at a time. Update takes the head of the queue, fills in its icon and
 * text, shows a "complete" label only if the mission is done, and starts the Showing coroutine.
 * IsPaused holds back Update until the animation ends; the coroutine then clears IsPaused and
 * drops the head of the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MMissionNotificator : MonoBehaviourSingleton<MMissionNotificator>
{
    public Animation Notificator;
    public UISprite IconSprite;
    public UILabel DescriptionText;
    public UILabel CompleteText;

    public List<MBaseMission> Missions;

    public bool IsPaused;

    public void StartShowMainMissions()
    {
        // Copies the player's current missions into a new list, so later removals do not change
        // the player's array.
        Missions = new List<MBaseMission>();
        Missions.AddRange(MonoBehaviourSingleton<MainPlayerParameters>.Instance.Missions);
        IsPaused = false;
    }

    public void AddNotifcation(MBaseMission _mission)
    {
        // A paused notifier with an empty queue is unpaused, so the next Update shows the mission
        // being added.
        if (IsPaused && Missions.Count == 0)
        {
            IsPaused = false;
        }
        Missions.Add(_mission);
    }

    public void Update()
    {
        if (IsPaused)
        {
            return;
        }

        if (Missions.Count > 0)
        {
            IsPaused = true;
            CompleteText.text = (Missions[0].IsComplete) ? Localization.Localize("complete") : string.Empty;
            IconSprite.spriteName = Missions[0].IconName;
            DescriptionText.text = Missions[0].Localize();
            StartCoroutine("Showing");
        }
    }

    private IEnumerator Showing()
    {
        Notificator.Play("MissionDescription");
        while (true)
        {
            // Polled once per frame; the loop ends on the first frame the clip is no longer
            // playing.
            if (!Notificator.IsPlaying("MissionDescription"))
                break;
            yield return null;
        }
        IsPaused = false;
        Missions.RemoveAt(0);
    }
}
