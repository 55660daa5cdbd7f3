using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Moves the app between its views. The flow data file names each view (a prefab path to load, or
/// the name of an object already in the scene) and each action: OPEN puts the action's view on
/// top of the current one (which loses the focus), REPLACE closes every open view and opens the
/// action's view, CLOSE closes the top view and gives the focus back to the one below. Each step
/// waits for the view to finish it (see View); an action triggered while a step is running is
/// refused. The start view opens when the manager starts.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
	public const string FROM_PARAMETER = "FROM";
	public const string ACTION_PARAMETER = "ACTION";

	protected enum eTransition
	{
		OPEN,
		REPLACE,
		CLOSE
	}

	protected enum eFlowState
	{
		IDLE,
		WAITING_FOCUS_LOST,
		WAITING_OPENED,
		WAITING_CLOSED,
		WAITING_FOCUS_GAINED
	}

	protected class ViewData
	{
		public string m_Key;
		public string m_PrefabPath;
		public string m_SceneObjectName;
	}

	protected class ActionData
	{
		public string m_Key;
		public string m_ViewKey;
		public eTransition m_Transition;
	}

	#region Editor Fields
	[SerializeField]
	protected string m_FlowDataPath = "XML/Flow/FlowData";
	/// <summary>
	/// Parent of the views loaded from prefabs; this object when empty.
	/// </summary>
	[SerializeField]
	protected Transform m_ViewsRoot;
	#endregion

	protected Dictionary<string, ViewData> m_Views = new Dictionary<string, ViewData>();
	protected Dictionary<string, ActionData> m_Actions = new Dictionary<string, ActionData>();
	protected Dictionary<string, View> m_SceneViews = new Dictionary<string, View>();
	/// <summary>
	/// The open views, bottom first.
	/// </summary>
	protected List<View> m_ViewStack = new List<View>();

	protected string m_StartViewKey;
	protected string m_StartFromKey = string.Empty;
	protected string m_FromViewKey = string.Empty;
	protected string m_PreviousActionKey = string.Empty;

	// The step in progress.
	protected eFlowState m_State = eFlowState.IDLE;
	protected View m_AwaitedView;
	protected ViewData m_TargetView;
	protected Dictionary<string, object> m_TransitionParameters;
	protected Action m_OnTransitionComplete;

	#region Properties
	/// <summary>
	/// The top view: the one that has, or is getting, the focus.
	/// </summary>
	public View CurrentView
	{
		get { return m_ViewStack.Count > 0 ? m_ViewStack[m_ViewStack.Count - 1] : null; }
	}

	/// <summary>
	/// Key of the view the flow came from to reach the current one: the view below it when it
	/// opened, or the view that closed above it.
	/// </summary>
	public string FromViewKey
	{
		get { return m_FromViewKey; }
	}

	/// <summary>
	/// The last action taken ("OK" when a popup closed through its OK button).
	/// </summary>
	public string PreviousActionKey
	{
		get { return m_PreviousActionKey; }
	}

	public bool IsBusy
	{
		get { return m_State != eFlowState.IDLE; }
	}
	#endregion

	#region Unity Methods
	public override void Initialize()
	{
		base.Initialize();
		LoadFlowData();
	}

	protected virtual void Start()
	{
		ViewData startView = !string.IsNullOrEmpty(m_StartViewKey) ? GetViewData(m_StartViewKey) : null;
		if (startView != null && m_ViewStack.Count == 0 && !IsBusy)
		{
			m_FromViewKey = m_StartFromKey;
			m_PreviousActionKey = string.Empty;
			StartTransition(eTransition.REPLACE, startView, null, null);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Takes the action named in the flow data with the given parameters; onComplete runs once the
	/// flow is ready for the next action. False when the action is unknown, its view can't be
	/// loaded, there is nothing to close, or the flow is still busy with the last action.
	/// </summary>
	public bool TriggerAction(string actionKey, Dictionary<string, object> parameters = null, Action onComplete = null)
	{
		ActionData action;
		if (string.IsNullOrEmpty(actionKey) || !m_Actions.TryGetValue(actionKey, out action))
		{
			Debug.LogWarning("FlowManager: unknown action " + actionKey);
			return false;
		}

		if (IsBusy)
		{
			Debug.LogWarning("FlowManager: action " + actionKey + " refused, the flow is busy");
			return false;
		}

		ViewData target = null;
		if (action.m_Transition == eTransition.CLOSE)
		{
			if (m_ViewStack.Count < 2)
			{
				Debug.LogWarning("FlowManager: action " + actionKey + " has no view to return to");
				return false;
			}
		}
		else
		{
			target = GetViewData(action.m_ViewKey);
			if (target == null)
			{
				return false;
			}
		}

		m_PreviousActionKey = actionKey;
		StartTransition(action.m_Transition, target, parameters, onComplete);
		return true;
	}
	#endregion

	#region View Callbacks
	public void OnViewFocusLost(View view)
	{
		if (m_State != eFlowState.WAITING_FOCUS_LOST || view != m_AwaitedView)
		{
			return;
		}

		m_FromViewKey = view.ViewKey;
		OpenTargetView();
	}

	public void OnViewOpened(View view)
	{
		if (m_State != eFlowState.WAITING_OPENED || view != m_AwaitedView)
		{
			return;
		}

		CompleteTransition();
	}

	public void OnViewClosed(View view)
	{
		if (m_State != eFlowState.WAITING_CLOSED || view != m_AwaitedView)
		{
			return;
		}

		m_ViewStack.Remove(view);
		RemoveView(view);

		if (m_TargetView != null)
		{
			// Replacing: every open view closes, top first, before the new one opens; the new view
			// comes from the view that was on top.
			if (m_ViewStack.Count > 0)
			{
				CloseTopView();
			}
			else
			{
				OpenTargetView();
			}
		}
		else
		{
			m_FromViewKey = view.ViewKey;

			View below = CurrentView;
			if (below == null)
			{
				CompleteTransition();
				return;
			}

			// The view below gets the parameters of the closing action.
			Dictionary<string, object> parameters = m_TransitionParameters != null
				? new Dictionary<string, object>(m_TransitionParameters)
				: new Dictionary<string, object>();
			parameters[FROM_PARAMETER] = m_FromViewKey;
			below.Parameters = parameters;

			m_State = eFlowState.WAITING_FOCUS_GAINED;
			m_AwaitedView = below;
			below.GainFocus();
		}
	}

	public void OnViewFocusGained(View view)
	{
		if (m_State != eFlowState.WAITING_FOCUS_GAINED || view != m_AwaitedView)
		{
			return;
		}

		CompleteTransition();
	}
	#endregion

	#region Transitions
	protected void StartTransition(eTransition transition, ViewData target, Dictionary<string, object> parameters, Action onComplete)
	{
		m_TargetView = target;
		m_TransitionParameters = parameters;
		m_OnTransitionComplete = onComplete;

		View current = CurrentView;
		switch (transition)
		{
			case eTransition.OPEN:
				if (current == null)
				{
					OpenTargetView();
				}
				else
				{
					current.Parameters[ACTION_PARAMETER] = m_PreviousActionKey;
					m_State = eFlowState.WAITING_FOCUS_LOST;
					m_AwaitedView = current;
					current.LoseFocus();
				}
				break;

			case eTransition.REPLACE:
				if (current == null)
				{
					OpenTargetView();
				}
				else
				{
					m_FromViewKey = current.ViewKey;
					CloseTopView();
				}
				break;

			case eTransition.CLOSE:
				m_TargetView = null;
				CloseTopView();
				break;
		}
	}

	protected void CloseTopView()
	{
		View top = CurrentView;
		m_State = eFlowState.WAITING_CLOSED;
		m_AwaitedView = top;
		top.CloseView();
	}

	protected void OpenTargetView()
	{
		ViewData target = m_TargetView;
		m_TargetView = null;

		View view = LoadView(target);
		if (view == null)
		{
			// Checked before the action started, so only a view that broke on the way gets here.
			Debug.LogError("FlowManager: view " + target.m_Key + " could not be opened");
			CompleteTransition();
			return;
		}

		view.ViewKey = target.m_Key;
		m_ViewStack.Add(view);

		Dictionary<string, object> parameters = m_TransitionParameters != null
			? new Dictionary<string, object>(m_TransitionParameters)
			: new Dictionary<string, object>();
		parameters[FROM_PARAMETER] = m_FromViewKey;

		m_State = eFlowState.WAITING_OPENED;
		m_AwaitedView = view;
		view.OnViewLoaded(parameters);
		view.OpenView(parameters);
	}

	protected void CompleteTransition()
	{
		m_State = eFlowState.IDLE;
		m_AwaitedView = null;
		m_TransitionParameters = null;

		Action onComplete = m_OnTransitionComplete;
		m_OnTransitionComplete = null;
		if (onComplete != null)
		{
			onComplete();
		}
	}
	#endregion

	#region Views
	/// <summary>
	/// The view's data when the view can be had (its prefab is loadable or its object is in the
	/// scene); null, with an error, otherwise.
	/// </summary>
	protected ViewData GetViewData(string viewKey)
	{
		ViewData data;
		if (string.IsNullOrEmpty(viewKey) || !m_Views.TryGetValue(viewKey, out data))
		{
			Debug.LogError("FlowManager: no view " + viewKey + " in the flow data");
			return null;
		}

		bool isAvailable = !string.IsNullOrEmpty(data.m_SceneObjectName)
			? FindSceneView(data) != null
			: !string.IsNullOrEmpty(data.m_PrefabPath) && Resources.Load<GameObject>(data.m_PrefabPath) != null;
		if (!isAvailable)
		{
			Debug.LogError("FlowManager: view " + viewKey + " is not available (" +
				(!string.IsNullOrEmpty(data.m_SceneObjectName) ? "scene object " + data.m_SceneObjectName : "prefab " + data.m_PrefabPath) + ")");
			return null;
		}

		return data;
	}

	protected View LoadView(ViewData data)
	{
		if (!string.IsNullOrEmpty(data.m_SceneObjectName))
		{
			View sceneView = FindSceneView(data);
			if (sceneView != null)
			{
				sceneView.gameObject.SetActive(true);
			}
			return sceneView;
		}

		GameObject prefab = Resources.Load<GameObject>(data.m_PrefabPath);
		if (prefab == null)
		{
			return null;
		}

		GameObject instance = Instantiate(prefab);
		instance.name = prefab.name;
		instance.transform.SetParent(m_ViewsRoot != null ? m_ViewsRoot : transform, true);
		instance.SetActive(true);
		return instance.GetComponent<View>();
	}

	/// <summary>
	/// Scene views are found by object name the first time and kept, since a closed one is
	/// deactivated.
	/// </summary>
	protected View FindSceneView(ViewData data)
	{
		View view;
		if (m_SceneViews.TryGetValue(data.m_Key, out view) && view != null)
		{
			return view;
		}

		GameObject sceneObject = GameObject.Find(data.m_SceneObjectName);
		view = sceneObject != null ? sceneObject.GetComponent<View>() : null;
		if (view != null)
		{
			m_SceneViews[data.m_Key] = view;
		}
		return view;
	}

	/// <summary>
	/// Loaded views are destroyed; scene views are deactivated.
	/// </summary>
	protected void RemoveView(View view)
	{
		ViewData data;
		if (view.ViewKey != null && m_Views.TryGetValue(view.ViewKey, out data) && !string.IsNullOrEmpty(data.m_SceneObjectName))
		{
			view.gameObject.SetActive(false);
		}
		else
		{
			Destroy(view.gameObject);
		}
	}
	#endregion

	#region Flow Data
	/// <summary>
	/// Reads the flow data file:
	/// &lt;Flow start="VIEW_KEY" from="KEY"&gt;
	///   &lt;View key="..." prefab="Resources path" | scene="object name"/&gt;
	///   &lt;Action key="..." view="VIEW_KEY" transition="OPEN|REPLACE|CLOSE"/&gt;
	/// &lt;/Flow&gt;
	/// "from" is the FromViewKey the start view opens with.
	/// </summary>
	protected void LoadFlowData()
	{
		m_Views.Clear();
		m_Actions.Clear();

		TextAsset flowData = Resources.Load<TextAsset>(m_FlowDataPath);
		if (flowData == null)
		{
			Debug.LogError("FlowManager: no flow data at " + m_FlowDataPath);
			return;
		}

		XmlDocument document = new XmlDocument();
		document.LoadXml(flowData.text);
		XmlElement root = document.DocumentElement;

		m_StartViewKey = root.GetAttribute("start");
		m_StartFromKey = root.GetAttribute("from");

		foreach (XmlElement element in root.GetElementsByTagName("View"))
		{
			ViewData view = new ViewData();
			view.m_Key = element.GetAttribute("key");
			view.m_PrefabPath = element.GetAttribute("prefab");
			view.m_SceneObjectName = element.GetAttribute("scene");
			m_Views[view.m_Key] = view;
		}

		foreach (XmlElement element in root.GetElementsByTagName("Action"))
		{
			ActionData action = new ActionData();
			action.m_Key = element.GetAttribute("key");
			action.m_ViewKey = element.GetAttribute("view");
			action.m_Transition = (eTransition)Enum.Parse(typeof(eTransition), element.GetAttribute("transition"), true);
			m_Actions[action.m_Key] = action;
		}
	}
	#endregion
}
