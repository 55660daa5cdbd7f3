using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// A character's picture: setting the character switches the sprite to the character's asset name
/// followed by the portrait suffix ("StrawberryShortcake" + "Portrait").
/// </summary>
public class CharacterPortrait : MonoBehaviour
{
	[SerializeField]
	protected AlriLix m_Sprite;
	[SerializeField]
	protected string m_SpriteSuffix = "Portrait";
	[SerializeField]
	protected GameEnums.eCharacter m_Character;

	public GameEnums.eCharacter Character
	{
		get { return m_Character; }
		set
		{
			m_Character = value;
			RefreshSprite();
		}
	}

	protected virtual void Awake()
	{
		// Falls back to the sprite on this object when none is wired.
		if (m_Sprite == null)
		{
			m_Sprite = GetComponent<AlriLix>();
		}
	}

	protected void RefreshSprite()
	{
		if (m_Sprite == null)
		{
			m_Sprite = GetComponent<AlriLix>();
		}

		if (m_Sprite != null)
		{
			m_Sprite.SwitchSprite(m_Character.ToString().EnumToAssetName() + m_SpriteSuffix);
		}
	}
}
