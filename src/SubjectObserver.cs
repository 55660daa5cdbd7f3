/// <summary>
/// A subject that also observes other subjects.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
	protected virtual void Start()
	{
	}

	public virtual void OnNotify(ISubject subject, object args)
	{
	}
}
