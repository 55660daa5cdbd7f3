/// <summary>
/// Something told when the game pauses and resumes (through a PausableComponent).
/// </summary>
public interface IPausable
{
	void OnPause();
	void OnResume();
}
