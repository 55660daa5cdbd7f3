/*
 * Shows one of two gift box skins, open or closed, through four sprite parts. Awake applies the
 * serialized box type and open flag, and the IsOpen setter applies them again. SetSprite renames
 * all four parts from format patterns filled with "01" or "02". It also switches which lid object
 * is active. It stores both values, so a later IsOpen change keeps the chosen box type.
 */
using UnityEngine;

public class GiftBox : MonoBehaviour
{
    #region members
        #region constants
            protected const string       FRONT_SPRITE_NAME = "GiftBox{0}Front";
            protected const string       INTERIOR_SPRITE_NAME = "GiftBox{0}Interior";
            protected const string       TOP_CLOSED_SPRITE = "GiftBox{0}TopClosed";
            protected const string       TOP_OPENED_SPRITE = "GiftBox{0}TopOpened";
        #endregion

        #region exposed to editor
            [SerializeField] protected eBoxType         m_BoxType;
            [SerializeField] protected AlriLix      m_FrontSprite;
            [SerializeField] protected AlriLix      m_InteriorSprite;
            [SerializeField] protected AlriLix      m_TopClosedSprite;
            [SerializeField] protected AlriLix      m_TopOpenedSprite;
            /// <summary>
            /// After start this is written only through SetSprite, either directly or via IsOpen,
            /// so it matches the lid that is visible.
            /// </summary>
            [SerializeField] protected bool             m_IsOpen;
        #endregion
    #endregion

    #region accessors
        public bool IsOpen
        {
            get { return m_IsOpen; }
            set
            {
                m_IsOpen = value;
                // Passes the stored box type back in, so opening or closing never changes the
                // skin.
                SetSprite(m_BoxType, m_IsOpen);
            }
        }
    #endregion

    #region enums
        public enum eBoxType
        {
            BOX_1,
            BOX_2
        }
    #endregion

    #region methods
        public void Awake()
        {
            SetSprite(m_BoxType, m_IsOpen);
        }

        public void SetSprite(eBoxType boxType, bool isOpen)
        {
            // Example: BOX_2 turns "GiftBox{0}Front" into "GiftBox02Front". Only BOX_1 maps to
            // "01"; every other value maps to "02".
            m_FrontSprite.SwitchSprite(string.Format(FRONT_SPRITE_NAME, (boxType == eBoxType.BOX_1) ? "01" : "02") );
            m_InteriorSprite.SwitchSprite(string.Format(INTERIOR_SPRITE_NAME, (boxType == eBoxType.BOX_1) ? "01" : "02") );
            m_TopClosedSprite.SwitchSprite(string.Format(TOP_CLOSED_SPRITE, (boxType == eBoxType.BOX_1) ? "01" : "02") );
            m_TopOpenedSprite.SwitchSprite(string.Format(TOP_OPENED_SPRITE, (boxType == eBoxType.BOX_1) ? "01" : "02") );
            m_BoxType = boxType;
            m_IsOpen = isOpen;
            // Exactly one lid is active: the closed lid while shut, the opened lid while open.
            m_TopClosedSprite.gameObject.SetActive(!m_IsOpen);
            m_TopOpenedSprite.gameObject.SetActive(m_IsOpen);
        }
    #endregion
}
