/*
 * Runs a sequence of tutorials, using the saved count of completed tutorials as the index of the
 * current one, so each completion moves on to the next. It forwards focus, resume and UI requests
 * to that tutorial and moves a teacher panel between a left and a right anchor. Panel moves chain
 * their callbacks through the panel's animation-complete hook. After the last tutorial it restores
 * the garden UI and destroys itself. InitController has to run first, because it sets the garden
 * view and the teacher portrait.
 */
using UnityEngine;
using System.Collections.Generic;

public class FTUXController : SingletonComponent<FTUXController>
{
	[SerializeField] protected List<FTUXTutorial> m_Tutorials;

	[SerializeField] protected UIPanel m_TeacherPanel;
	
	[SerializeField] protected Transform m_LeftAnchor;
	[SerializeField] protected Transform m_LeftHiddenPosition;
	[SerializeField] protected Transform m_RightAnchor;
	[SerializeField] protected Transform m_RightHiddenPosition;

	protected CharacterPortrait m_TeacherSprite;

	protected GardenView m_UI;
	public GardenView UI
	{
		get { return m_UI; }
	}

	public int NumTutorials
	{
		get { return m_Tutorials.Count; }
	}

	/// <summary>
	/// Null when the saved count is past the end of the list, as is Reward below.
	/// </summary>
	public SeedData SeedData
	{
		get
		{
			FTUXTutorial currentTutorial = GetCurrentTutorial();

			if(null != currentTutorial)
			{
				return currentTutorial.WishSeedData;
			}

			return null;
		}
	}

	public GameEnums.DecorativeItemType? Reward
	{
		get
		{
			FTUXTutorial currentTutorial = GetCurrentTutorial();

			if(null != currentTutorial)
			{
				return currentTutorial.Reward;
			}

			return null;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// A null state ID makes the current tutorial restart at its start state. The portrait is the
	/// first CharacterPortrait under this object, inactive ones included, and SetTeacherCharacter
	/// relies on it being set.
	/// </summary>
	public void InitController(GardenView gardenView)
	{
		m_UI = gardenView;

		FTUXTutorial currentTutorial = GetCurrentTutorial();

		if(null != currentTutorial)
		{
			currentTutorial.SetCurrentState(null);
		}

		if(null == m_TeacherSprite)
		{
			m_TeacherSprite = this.GetComponentsInChildren<CharacterPortrait>(true)[0];
		}
	}

	public void SetTeacherCharacter(GameEnums.eCharacter character)
	{
		m_TeacherSprite.Character = character;
	}

	public void OnFocusGain()
	{
        FTUXTutorial currentTutorial = GetCurrentTutorial();

		if(null == currentTutorial)
		{
			return;
		}

		currentTutorial.Resume();
	}

	public void OnFocusLost()
	{
		HideTeacher();
	}

	/// <summary>
	/// Incrementing the count moves GetCurrentTutorial on. With three tutorials, finishing index 2
	/// gives a count of 3, which returns null, so the garden UI comes back and this object is
	/// destroyed.
	/// </summary>
	public void OnTutorialComplete()
	{
    	SaveManager.Instance.FTUXTutorialsCompleted++;

    	FTUXTutorial currentTutorial = GetCurrentTutorial();

    	if(null != currentTutorial)
    	{
    		currentTutorial.Resume();
    	}
    	else
    	{
    		m_UI.ShowUI();

    		Clear();

    		Destroy(this.gameObject);
    	}
	}

	/// <summary>
	/// Assigning PanelAnimationComplete replaces any earlier handler, so only the latest callback
	/// runs.
	/// </summary>
	public void HideTeacher(System.Action callback=null)
	{
		m_TeacherPanel.PanelAnimationComplete = (bool isHidden)=>
			{
				TeacherPanelCallback(callback);
			};

		m_TeacherPanel.Hide(true, true);
	}

	/// <summary>
	/// There are three cases. If the panel is already on the right, it shows it if needed. If it is
	/// visible on the other side, it hides it and then calls itself again, which reaches the third
	/// case. If it is hidden elsewhere, it reparents the panel to the right anchor.
	/// </summary>
	public void ShowTeacherOnRight(System.Action callback=null)
	{
		if(m_TeacherPanel.transform.parent == m_RightAnchor)
		{
			if(m_TeacherPanel.IsHidden)
			{
				m_TeacherPanel.PanelAnimationComplete = (bool isHidden)=>
					{
						TeacherPanelCallback(callback);
					};

				m_TeacherPanel.Show(true, true);
			}
			else
			{
				// Already shown on this side: nothing to animate, so the callback runs at once.
				TeacherPanelCallback(callback);
			}
		}
		else if(false == m_TeacherPanel.IsHidden)
		{
			HideTeacher(
					() =>
					{
						ShowTeacherOnRight(callback);
					}
				);
		}
		else
		{
			m_TeacherPanel.PanelAnimationComplete = (bool isHidden)=>
				{
					TeacherPanelCallback(callback);
				};

			m_TeacherPanel.transform.parent = m_RightAnchor;
			m_TeacherPanel.transform.localPosition = Vector3.zero;
			m_TeacherPanel.transform.localScale = Vector3.one;

			// The hidden offset is the world-space gap from the anchor to its hidden marker. It is
			// mirrored in x when the anchor's scale is flipped.
			m_TeacherPanel.m_HiddenPositionDiff = m_RightHiddenPosition.position - m_RightAnchor.position;

			if(m_RightAnchor.transform.localScale.x < 0.0f)
			{
				m_TeacherPanel.m_HiddenPositionDiff.x *= -1.0f;
			}

			// Snapping to hidden with zero time makes the show below slide in from this side's
			// hidden position.
			m_TeacherPanel.Hide(0.0f, true, true);
			m_TeacherPanel.Show(true, true);
		}
	}

	/// <summary>
	/// Works the same way as ShowTeacherOnRight, but uses the left anchor and hidden marker.
	/// </summary>
	public void ShowTeacherOnLeft(System.Action callback=null)
	{
		if(m_TeacherPanel.transform.parent == m_LeftAnchor)
		{
			if(m_TeacherPanel.IsHidden)
			{
				m_TeacherPanel.PanelAnimationComplete = (bool isHidden)=>
					{
						TeacherPanelCallback(callback);
					};

				m_TeacherPanel.Show(true, true);
			}
			else
			{
				// Already shown on this side: nothing to animate, so the callback runs at once.
				TeacherPanelCallback(callback);
			}
		}
		else if(false == m_TeacherPanel.IsHidden)
		{
			HideTeacher(
					() =>
					{
						ShowTeacherOnLeft(callback);
					}
				);
		}
		else
		{
			m_TeacherPanel.PanelAnimationComplete = (bool isHidden)=>
				{
					TeacherPanelCallback(callback);
				};

			m_TeacherPanel.transform.parent = m_LeftAnchor;
			m_TeacherPanel.transform.localPosition = Vector3.zero;
			m_TeacherPanel.transform.localScale = Vector3.one;

			m_TeacherPanel.m_HiddenPositionDiff = m_LeftHiddenPosition.position - m_LeftAnchor.position;

			if(m_LeftAnchor.transform.localScale.x < 0.0f)
			{
				m_TeacherPanel.m_HiddenPositionDiff.x *= -1.0f;
			}

			m_TeacherPanel.Hide(0.0f, true, true);
			m_TeacherPanel.Show(true, true);
		}
	}

	/// <summary>
	/// Falls back to the garden view only after every tutorial is done.
	/// </summary>
	public void ShowUI()
	{
		FTUXTutorial currentTutorial = GetCurrentTutorial();

		if(null != currentTutorial)
		{
			currentTutorial.ShowUI();
		}
		else if(null != m_UI)
		{
			m_UI.ShowUI();
		}
	}

	protected void TeacherPanelCallback(System.Action action)
	{
		if(null != action)
		{
			action();
		}
	}

	/// <summary>
	/// Negative or out-of-range counts return null, which the callers treat as all tutorials being
	/// finished.
	/// </summary>
	protected FTUXTutorial GetCurrentTutorial()
	{
		int tutorialID = SaveManager.Instance.FTUXTutorialsCompleted;

		if(tutorialID < 0 || tutorialID >= m_Tutorials.Count)
		{
			return null;
		}

		return m_Tutorials[tutorialID];
	}

	/// <summary>
	/// Debug skip button. With four tutorials the count is set to 4, and OnTutorialComplete then
	/// makes it 5. Both are out of range, so in either branch the controller is cleared and
	/// destroyed.
	/// </summary>
	protected void ShowGUI()
	{
		if(GUI.Button(GUIHelper.GetButtonRect(eAnchor.Left), "Skip\nFTUX"))
		{
			SaveManager.Instance.FTUXTutorialsCompleted = m_Tutorials.Count;

			if(null == m_UI)
			{
				Clear();

				Destroy(this.gameObject);
			}
			else
			{
				OnTutorialComplete();
			}
		}
	}
}
