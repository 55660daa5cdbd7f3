/// <summary>
/// Receives the events of the subjects it is registered with; args is whatever the subject sent.
/// </summary>
public interface IObserver
{
	void OnNotify(ISubject subject, object args);
}
