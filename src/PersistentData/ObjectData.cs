using System.Collections;

namespace PersistentData
{
	/// <summary>
	/// Base of every saved record kept by DataManager. A record is written as a Hashtable holding
	/// its ID, the name of its class (so DataManager can create it again on load) and the
	/// attributes its subclasses add.
	/// </summary>
	public class ObjectData
	{
		#region Constants
		public const string DATA_CLASS_TYPE_KEY = "DataClassType";
		protected const string ID_KEY = "ID";
		#endregion

		#region Members
		protected string m_ID = string.Empty;
		#endregion

		#region Properties
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}
		#endregion

		#region Constructors
		protected ObjectData()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The record as a Hashtable: the class name under "DataClassType", then the attributes.
		/// </summary>
		public Hashtable GetHashtable()
		{
			Hashtable attributeHashtable = new Hashtable();
			attributeHashtable.Add(DATA_CLASS_TYPE_KEY, GetType().FullName);
			SaveAttributes(ref attributeHashtable);
			return attributeHashtable;
		}

		/// <summary>
		/// Fills the record from a Hashtable written by GetHashtable.
		/// </summary>
		public void Load(Hashtable attributeHashtable)
		{
			LoadAttributes(attributeHashtable);
		}
		#endregion

		#region Virtual Methods
		protected virtual void SaveAttributes(ref Hashtable attributeHashtable)
		{
			attributeHashtable.Add(ID_KEY, m_ID);
		}

		protected virtual void LoadAttributes(Hashtable attributeHashtable)
		{
			if (attributeHashtable.ContainsKey(ID_KEY))
			{
				m_ID = attributeHashtable[ID_KEY] as string;
			}
		}
		#endregion
	}
}
