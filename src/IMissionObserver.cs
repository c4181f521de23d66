/// <summary>
/// Told by an IMissionNotifier when a mission is created, activated or completed.
/// </summary>
public interface IMissionObserver
{
	void OnCreated(AbstractMission mission);
	void OnActivated(AbstractMission mission);
	void OnCompleted(AbstractMission mission);
}
