/*
 * Moves a seed bag or treat into place beside this object and then down into the hole, notifying
 * observers once it lands. Either PourSeedBag overload records the object and its seed type, then
 * MoveToPourAnchor tweens it. iTween calls OnMoveToComplete on this GameObject, which plays a
 * sound and starts a downward MoveBy; that tween's completion calls OnMoveToHoleComplete.
 */
using UnityEngine;
using System.Collections;
using GameEnums;

public class SeedPourer : SubjectObserver
{
    #region Fields

    private const float MOVE_TO_TIME = 0.5f;
    private const float FRUIT_ROTATION = -135.0f;
    private const float TREAT_ROTATION = 135.0f;
    private const float ROTATION_TIME = 0.2f;
    private const float OFFSCREEN_MOVE_BY = 800.0f;
    private const float HOLE_MOVE_BY = -200.0f;
    private const float SEED_X_OFFSET = 25f;

    [SerializeField] protected ParticleSystem m_SeedDropParticles;

    [SerializeField] protected bool m_IgnoreSeedType;

    protected GameObject m_SeedBag;

    protected eSeedType m_SeedType;

    #endregion

    #region Public methods
    public void PourSeedBag(SeedDraggableEntity seedBag)
    {
     
        m_SeedBag = seedBag.gameObject;
        m_SeedType = seedBag.SeedData.m_SeedType;
        MoveToPourAnchor();
    }

    public void PourSeedBag(GameObject treat)
    {
       
        m_SeedBag = treat;
        m_SeedType = eSeedType.TREAT;
        MoveToPourAnchor();
    }

    #endregion

    #region iTween callbacks

    private void MoveToPourAnchor()
    {
        Vector3 toPosition = transform.position;
        // Treats sit right of the anchor and other seed types left of it. With the anchor at x
        // 100, a treat goes to 125 and a fruit to 75.
        toPosition.x += (m_SeedType == eSeedType.TREAT ? SEED_X_OFFSET : -SEED_X_OFFSET);
        // Stopping existing tweens on the bag first keeps an earlier tween from fighting this
        // move.
        iTween.Stop(m_SeedBag);

        Hashtable args = new Hashtable();

        args.Add("position", toPosition);
        args.Add("time", MOVE_TO_TIME);
        args.Add("easetype", iTween.EaseType.easeInSine);
        // iTween looks up callback names as strings on oncompletetarget, so renaming
        // OnMoveToComplete or OnMoveToHoleComplete breaks the chain without a compile error.
        args.Add("oncomplete", "OnMoveToComplete");
        args.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_SeedBag, args);
    }
    #endregion

    #region Private methods

    private void OnMoveToComplete()
    {
        AudioManager.Instance.PlaySFX("SSCCG_IG_SeedBagTilt", false, 0f);
        MoveSeedToHole();
    }

    private void OnMoveToHoleComplete()
    {
        NotifyObservers();
    }

    private void MoveSeedToHole()
    {
        iTween.Stop(m_SeedBag);

        Hashtable args = new Hashtable();

        args.Add("y", HOLE_MOVE_BY);
        args.Add("time", MOVE_TO_TIME);
        args.Add("space", "world");
        args.Add("easetype", iTween.EaseType.easeInOutQuad);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "OnMoveToHoleComplete");
        iTween.MoveBy(m_SeedBag, args);
    }
    #endregion
}
