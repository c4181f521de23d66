/*
 * Shows a countdown while the player is frozen, then resumes play on "GO!" and hides itself one
 * second later. The Counting coroutine measures real time, so it keeps ticking while the game is
 * paused.
 */
using UnityEngine;
using System.Collections;

public class CountingWindow : IWindow {

    public UILabel countLabel;

    private int _count;

    private void OnEnable()
    {
        Pause();
        MainPlayer.Instance.enabled = false;
        _count = 3;
        countLabel.text = _count.ToString();
        // Started by name so that StopCoroutine("Counting") in OnDisable can stop it, because
        // Unity's string-based stop only matches coroutines started by string.
        StartCoroutine("Counting");
    }

    private void OnDisable()
    {
        StopCoroutine("Counting");
    }
    
    public override void Escape()
    {
        isAutoHiding = true;
        WindowsController.Instance.State = ScreenState.QUIT;
    }

    public void Resume()
    {
        MainPlayer.Instance.enabled = true;
        MainPlayer.Instance.PlayerAnimator.SetBool("Pause", false);
        StopPause();
        isAutoHiding = false;
        WindowsController.Instance.State = ScreenState.GAME;
    }

    IEnumerator Counting()
    {

        float _time = Time.realtimeSinceStartup;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Time.realtimeSinceStartup - _time >= 1)
            {
                _time = Time.realtimeSinceStartup;
                _count--;
                // Trace from 3: after 1 s the label shows 2, after 2 s it shows 1, after 3 s it
                // shows "GO!" and play resumes, and after 4 s the window hides and the loop ends.
                if (_count <= 0)
                {
                    if (_count <= -1)
                    {
                        Hide();
                        break;
                    }
                    else {
                        countLabel.text = "GO!";
                        Resume();
                    }
                }
                else
                {
                    countLabel.text = _count.ToString();
                }
            }
        }
    }
}
