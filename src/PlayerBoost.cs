/*
 * Tracks the upgrade level of one named boost and maps that level to a power value through the
 * powers array. The level is saved and loaded through SaveSystem under boostName. Upgrade and
 * LoadSave both set the index and then refresh power.
 */
using UnityEngine;

public class PlayerBoost : MonoBehaviour
{

	
	public string boostName;
	public int maxUpgradeIndex;
	public int upgradeIndex;
	
	public int[] costs;
	public float[] powers;
	
	public float power = 1;
	
	public bool IsFullUpgraded
	{
		get
		{
			if(upgradeIndex >= maxUpgradeIndex)
				return true;
			else
				return false;
		}
	}
	
	public float GetValue()
	{
		if(upgradeIndex == 0)
			return 0;
		
		// For example, index 2 of a maximum of 4 gives 0.5. The early return also avoids dividing
		// zero by a zero maximum.
		return ((float)upgradeIndex / maxUpgradeIndex);
	}
	
	void Awake()
	{
		upgradeIndex = 0;
		power = powers[upgradeIndex];
	}
	
	public void Upgrade(int _amount)
	{
		upgradeIndex += _amount;
		
		// The clamp keeps powers[upgradeIndex] in range as long as powers holds at least
		// maxUpgradeIndex + 1 entries.
		if(upgradeIndex >= maxUpgradeIndex)
			upgradeIndex = maxUpgradeIndex;
		
		
		UpdateUpgrade();
	}
	
	public void Save()
	{
		SaveSystem.Set(boostName,upgradeIndex);		
	}
	
	public void LoadSave()
	{
		upgradeIndex = SaveSystem.Get(boostName,0);
		UpdateUpgrade();
	}
	
	
	void UpdateUpgrade()
	{
		power = powers[upgradeIndex];
	}
	
	
}
