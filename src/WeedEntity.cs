/*
 * A weed that, on Awake, activates one randomly chosen child Animation and takes the sound at the
 * same index if there is one. It then builds its roots from the anchors and width range. On Load
 * the chosen animation jumps to its end and stays frozen there.
 */
using System.Collections.Generic;

using UnityEngine;

public class WeedEntity : TappablePlantEntity
{
    #region members
    #region exposed to editor
            /// <summary>
            /// Indexed in parallel with the child Animation components; a shorter list leaves the
            /// later variants without a sound.
            /// </summary>
            [SerializeField] protected List<AudioClip>      m_SFXs;
            [SerializeField] protected Transform[]          m_RootAnchors;
            [SerializeField] protected float                m_RootMinWidth;
            [SerializeField] protected float                m_RootMaxWidth;
    #endregion

    #region protected
            protected List<Animation>                       m_Animations;
            protected Animation                             m_CurrentAnimation;
    #endregion

    #region private
            protected AudioClip m_SFX;
    #endregion
    #endregion

    #region methods
    protected override void Awake()
        {
            base.Awake();
            // The true argument includes inactive children, so hidden animation variants are
            // found.
            m_Animations = new List<Animation>(GetComponentsInChildren<Animation>(true));
            if (m_Animations.Count > 0)
            {
                // The upper bound of Random.Range with integers is exclusive, so the index runs
                // from 0 to Count-1.
                int randomIndex = UnityEngine.Random.Range(0, m_Animations.Count);
                m_CurrentAnimation = m_Animations[randomIndex];
                m_CurrentAnimation.gameObject.SetActive(true);
                if(randomIndex < m_SFXs.Count)
                {
                    m_SFX = m_SFXs[randomIndex];
                }
            }
            m_Roots.CreateRoots(m_RootAnchors, m_RootMinWidth, m_RootMaxWidth);
        }

    public void PlaySFX()
    {
        if(null != m_SFX)
        {
            AudioManager.Instance.PlaySFX(m_SFX);
        }
    }

    public override void Load()
        {
            base.Load();
            if (null != m_CurrentAnimation)
            {
                // A normalizedTime of 1 with a speed of 0 holds the clip on its final frame.
                m_CurrentAnimation[m_CurrentAnimation.clip.name].normalizedTime = 1;
                m_CurrentAnimation[m_CurrentAnimation.clip.name].speed = 0;
            }
        }
    #endregion
}
