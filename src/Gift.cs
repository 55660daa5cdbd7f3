/*
 * Picks the sprite a gift shows from its gift type and character. Awake and SetSprite both end in
 * UpdateSprite, which builds the sprite name from two parts. The first part is one prefix for
 * HAPPINESS gifts and another for every other type; the second is the per-character base name.
 * SetSprite can change either stored field, or both, before that refresh.
 */
using System.Collections.Generic;

using UnityEngine;

public class Gift : MonoBehaviour
{
    #region members
        #region constants
            protected const string      WISH_PREFIX = "Wish";
            protected const string      XP_PREFIX = "XP";
            /// <summary>
            /// Six characters are listed; a character missing from this map makes the lookup in
            /// UpdateSprite throw KeyNotFoundException.
            /// </summary>
            protected static readonly Dictionary<GameEnums.eCharacter, string> SPRITE_NAMES = 
              new Dictionary<GameEnums.eCharacter, string>
              {
                {GameEnums.eCharacter.BLUEBERRY_MUFFIN,  "BlueberryMuffinGift"},
                {GameEnums.eCharacter.CHERRY_JAM,        "CherryJamGift"},
                {GameEnums.eCharacter.LEMON_MERINGUE,    "LemonMeringueGift"},
                {GameEnums.eCharacter.ORANGE_BLOSSOM,    "OrangeBlossomGift"},
                {GameEnums.eCharacter.RASPBERRY_TORTE,   "RaspberryTorteGift"},
                {GameEnums.eCharacter.STRAWBERRY_SHORTCAKE,"StrawberryShortcakeGift"},
              };
        #endregion

        #region exposed to editor
            [SerializeField] protected GameEnums.eGiftType      m_GiftType;
            [SerializeField] protected GameEnums.eCharacter     m_Character;

            [SerializeField] protected AlriLix              m_Sprite;
        #endregion       
    #endregion

    #region methods
        protected void Awake()
        {
            UpdateSprite();
        }

        /// <summary>
        /// A null argument keeps the current serialized value, so SetSprite(null, giftType) changes
        /// only the type and then redraws.
        /// </summary>
        public void SetSprite(GameEnums.eCharacter? character, GameEnums.eGiftType? giftType)
        {
            if(character.HasValue)
            {
                m_Character = character.Value;
            }
            if(giftType.HasValue)
            {
                m_GiftType = giftType.Value;
            }
            UpdateSprite();
        }

        protected void UpdateSprite()
        {
            // Example: a HAPPINESS gift for CHERRY_JAM yields "WishCherryJamGift", and any other
            // gift type yields "XPCherryJamGift".
            m_Sprite.SwitchSprite( ((m_GiftType == GameEnums.eGiftType.HAPPINESS) ? WISH_PREFIX : XP_PREFIX) + SPRITE_NAMES[m_Character]);
        }
    #endregion
}
