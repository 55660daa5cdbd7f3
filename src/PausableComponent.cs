/// <summary>
/// Registers its owner with the PauseManager on creation, so the owner is told of every pause and
/// resume until Unregister is called.
/// </summary>
public class PausableComponent
{
	protected IPausable m_Owner;

	public PausableComponent(IPausable owner)
	{
		m_Owner = owner;
		PauseManager.Instance.Register(this);
	}

	public IPausable Owner
	{
		get { return m_Owner; }
	}

	public void Unregister()
	{
		PauseManager.Instance.Unregister(this);
	}
}
