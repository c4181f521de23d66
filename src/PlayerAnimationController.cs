/*
 * Drives the player's legacy Animation component from clips assigned in the inspector. Fly and die
 * play only when their clip is set. The main-menu idle starts either by a hard restart or by a
 * crossfade, and then schedules RandomPlayAnimInMenu after a random delay.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour {
	//-- Animation Name
	public Animation animation;
	public AnimationClip jumpClip;
    public AnimationClip walkClip;
    public AnimationClip glideClip;
    public AnimationClip dieClip;
    public AnimationClip flyClip;
    public AnimationClip idleInMainMenu;
    public AnimationClip Left;
    public AnimationClip Right;
    public AnimationClip[] clipsInMainMenu = null;
	public AnimationClip[] loopClipsInMainMenu = null;
	public AnimationClip[] endClipsInMainMenu = null;
	private AnimationClip _currentClipInMainMenu = null;
	private int			_currentClipIndex;
	
	private float		_playAnimTime			= 0f;
	private float		_playAnimDuration		= 0f;
	private int			_animationTypeIndex;

    void Awake()
    {
        // Glide plays 10% faster than authored. The state is looked up by clip name, so glideClip
        // must be assigned and present in the Animation.
        animation[glideClip.name].speed = 1.1f;
    }

    public void PlayFly()
    {
    	if(flyClip != null)
        	animation.CrossFade(flyClip.name, 0.4f);
    }

    public void PlayLeft()
    {
    }

    public void PlayRight()
    {
    }

    public void PlayJump()
    {
    }

    public void PlayRun()
    {
    }

    public void PlayGlide()
    {
    }

    public void PlayDie()
    {
    	if(dieClip != null)
    		animation.Play(dieClip.name);
    }

    public void StopAllAnim()
    {
        animation.Stop();
    }

    /// <summary>
    /// Returns true whenever the glide state is not playing, including before it has ever started.
    /// </summary>
    public bool IsStopedGlide()
    {
        if (!animation.IsPlaying(glideClip.name))
        {
            return true;
        }
        return false;
    }
    
    public void PlayIdleInMainMenu(bool _isCrossFade = false)
    {
    	// Without a crossfade, every running state is stopped so idle starts from its first frame.
    	// With a crossfade, the current state blends out over 0.2 s.
    	if(!_isCrossFade)
    		animation.Stop();
    	if(idleInMainMenu != null)
    	{
    		if(!_isCrossFade)
    			animation.Play(idleInMainMenu.name);
    		else
    			animation.CrossFade(idleInMainMenu.name, 0.2f);
    	
    		_animationTypeIndex		= 0;
   			_playAnimTime			= 0;
    		// Each time idle starts, the type index and timer reset and RandomPlayAnimInMenu is
    		// queued by name after 4 to 8 seconds.
    		Invoke("RandomPlayAnimInMenu", Random.Range(4f, 8f));
    	}
    }
    
    public void RandomPlayAnimInMenu()
    {
	}
	
	public void PlayLoopAnimInMenu()
	{
	}
	
	public void PlayEndAnimInMenu()
	{
	}
}
