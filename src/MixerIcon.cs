/*
 * Shows the mixer as pressed or released by switching its sprite between two named frames. Both
 * calls do nothing when no sprite is assigned.
 */
using UnityEngine;

public class MixerIcon : MonoBehaviour
{
    private const string MIXER_UP_SPRITE_NAME = "MixerIcon";
    private const string MIXER_PRESS_SPRITE_NAME = "MixerIconPush";
    [SerializeField]
    private AlriLix m_MixerSprite = null;

    public void SetMixerPress()
    {
        if (m_MixerSprite != null)
        {
            m_MixerSprite.SwitchSprite(MIXER_PRESS_SPRITE_NAME);
        }
    }
    public void SetMixerUnPress()
    {
        if (m_MixerSprite != null)
        {
            m_MixerSprite.SwitchSprite(MIXER_UP_SPRITE_NAME);
        }
    }
}
