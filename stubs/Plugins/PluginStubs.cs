// Stand-ins for two plug-in namespaces the game imports but uses nothing from (P31RestKit of
// Prime31, AdvancedSidescroller of a sample kit): each holds one placeholder type so it exists.
// Also PluginEvents, the plug-ins' way to raise their static events, and PluginStubs.Reset, which
// the host or tests call with Engine.Reset to start again from clean plug-in state.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace P31RestKit { internal static class Placeholder { } }
namespace AdvancedSidescroller { internal static class Placeholder { } }

// Calls the handlers of a plug-in event, as the plug-in does.
internal static class PluginEvents
{
	public static void Raise(Delegate d, params object[] args)
	{
		try { d?.DynamicInvoke(args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}
}

public static class PluginStubs
{
	public static void Reset()
	{
		FingerGestures.Reset(); iTween.Reset(); Localization.Reset(); NGUITools.soundVolume = 1f;
		Prime31.FacebookManager.Reset(); GoogleIABManager.Reset(); AdBuddizManager.Reset(); ChartboostManager.Reset(); Nextpeer.Reset();
	}
}
