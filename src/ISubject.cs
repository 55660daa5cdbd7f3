/// <summary>
/// Something that observers can watch: it tells each registered observer about its events.
/// </summary>
public interface ISubject
{
	void RegisterObserver(IObserver observer);
	void UnregisterObserver(IObserver observer);
	void NotifyObservers(object args = null);
}
