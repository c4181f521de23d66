/// <summary>
/// Tells its observers about the missions.
/// </summary>
public interface IMissionNotifier
{
	void AddObserver(IMissionObserver observer);
	void RemoveObserver(IMissionObserver observer);
	void NotifyCreate(AbstractMission mission);
	void NotifyActivate(AbstractMission mission);
	void NotifyComplete(AbstractMission mission);
}
