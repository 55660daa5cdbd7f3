using UnityEngine;

namespace Host
{
	/// <summary>
	/// Stands in for the eating scene, which is not in this code. Its button goes back to the
	/// garden as Unity does: the garden scene is loaded anew, once the frame is done.
	/// </summary>
	public class EatingView : View
	{
		[SerializeField]
		private UIButton m_GardenButton;

		public override void OnNotify(ISubject subject, object args)
		{
			base.OnNotify(subject, args);

			if (m_GardenButton.IsFired(subject, args))
			{
				Invoke("LoadGarden", 0f);
			}
		}

		private void LoadGarden()
		{
			GardenScene.Reload(ViewKey);
		}
	}
}
