namespace WorldMap.Entities
{
	/// <summary>
	/// One state of a Context's state machine. The context finds its states under itself,
	/// gives each its CurrentContext, begins and ends them, updates the current one each frame,
	/// and moves on to GetNextStateId() once the state is done.
	/// </summary>
	public class State : SubjectObserver
	{
		protected string m_StateId;
		protected Context m_CurrentContext;
		/// <summary>
		/// Set by the state when it has finished; cleared by the context every time the state is
		/// entered.
		/// </summary>
		protected bool m_IsDone;
		protected string m_NextStateID;
		/// <summary>
		/// True between OnBegin and OnEnd.
		/// </summary>
		protected bool m_IsRunning;

		/// <summary>
		/// Subclasses copy their inspector id (m_*StateId) here in Awake.
		/// </summary>
		public string StateId
		{
			get { return m_StateId; }
			set { m_StateId = value; }
		}

		public virtual Context CurrentContext
		{
			get { return m_CurrentContext; }
			set { m_CurrentContext = value; }
		}

		public bool IsDone
		{
			get { return m_IsDone; }
			set { m_IsDone = value; }
		}

		public string NextStateID
		{
			get { return m_NextStateID; }
			set { m_NextStateID = value; }
		}

		/// <summary>
		/// A state whose context has not registered it yet (it was added after the context woke)
		/// registers itself here, so CurrentContext is set when subclasses read it after
		/// base.Start().
		/// </summary>
		protected override void Start()
		{
			base.Start();

			if (m_CurrentContext == null)
			{
				Context context = Context.FindOwnerContext(transform);
				if (context != null)
				{
					context.RegisterState(this);
				}
			}
		}

		/// <summary>
		/// The id the context moves to once this state is done; null or empty stays here.
		/// </summary>
		public virtual string GetNextStateId()
		{
			return m_NextStateID;
		}

		public virtual void OnBegin()
		{
			m_IsRunning = true;
		}

		public virtual void OnEnd()
		{
			m_IsRunning = false;
		}

		public virtual void UpdateState()
		{
		}

		public virtual void LateUpdateState()
		{
		}
	}
}
