/*
 * Lays out a horizontal background strip across the screen and the wider scrolling area at
 * Initialize time. It positions an optional start piece at the screen's left edge. It then chains
 * clones of the repeat piece edge to edge and puts an optional end piece after the last one.
 * Widths are multiplied by the inverse of the parallax layer's horizontal movement scale, so
 * slower layers get a longer strip. Each clone is registered with GardenManager as a fade entity,
 * and the base Initialize runs last.
 */
using UnityEngine;
using WorldMap.Grid;

public class BackgroundRepeater : Initializer
{
	[SerializeField] protected GameObject m_StartPiece = null;
    [SerializeField] protected float m_StartWidth = 0.0f;
	[SerializeField] protected GameObject m_RepeatPiece = null;
    [SerializeField] protected float m_RepeatWidth = 0.0f;
	[SerializeField] protected GameObject m_EndPiece = null;
    [SerializeField] protected float m_EndWidth = 0.0f;
    
    public override void Initialize()
    {
        // A movement scale of 0.5 gives scale 2, so a slower layer counts each piece's width
        // double when filling. A zero scale keeps scale at 1.
        float scale = 1.0f;
        ParallaxLayer layer = gameObject.GetComponent<ParallaxLayer>();
        if (null != layer)
        {
            if (layer.MovementScale.x != 0.0f)
            {
                scale = 1.0f / layer.MovementScale.x;
            }
        }
        
        float targetWidth = GameConstants.IPAD_RESOLUTION.x;
        // The target is one screen width plus four screen widths times scale. With scale 2 that is
        // nine screen widths in total.
        targetWidth += GameConstants.IPAD_RESOLUTION.x * 4.0f * scale;
        
        float usedWidth = 0.0f;
        GameObject lastAddedPiece = null;
        float lastAddedPieceWidth = 0.0f;
        if (null != m_StartPiece)
        {
            lastAddedPiece = m_StartPiece;
            lastAddedPieceWidth = m_StartWidth;
            usedWidth += (m_StartWidth * scale);
            
            Vector3 startPos = m_StartPiece.transform.position;
            // Setting centre x to half the piece width minus half the screen width puts the
            // piece's left edge at the screen's left edge, with the screen centred on x = 0.
            startPos.x = m_StartWidth / 2.0f - GameConstants.IPAD_RESOLUTION.x / 2.0f;
            m_StartPiece.transform.position = startPos;
            
            // If start plus end already reach the target, the repeat piece is hidden rather than
            // placed between them; with no end piece it always follows the start piece.
            if (null != m_EndPiece && (usedWidth + (m_EndWidth * scale)) > targetWidth)
            {
                m_RepeatPiece.SetActive(false);
            }
            else
            {
                Vector3 newRepeatPos = m_RepeatPiece.transform.position;
                // Each piece's centre is the previous centre plus half of each width, so the two
                // pieces touch edge to edge.
                newRepeatPos.x = lastAddedPiece.transform.position.x + (lastAddedPieceWidth / 2.0f) + (m_RepeatWidth / 2.0f);
                m_RepeatPiece.transform.position = newRepeatPos;
                
                usedWidth += (m_RepeatWidth * scale);
                lastAddedPiece = m_RepeatPiece;
                lastAddedPieceWidth = m_RepeatWidth;
            }
        }
        else
        {
            lastAddedPiece = m_RepeatPiece;
            lastAddedPieceWidth = m_RepeatWidth;
            usedWidth += (m_RepeatWidth * scale);
            
            Vector3 repeatPos = m_RepeatPiece.transform.position;
            repeatPos.x = m_RepeatWidth / 2.0f - GameConstants.IPAD_RESOLUTION.x / 2.0f;
            m_RepeatPiece.transform.position = repeatPos;
        }
        
        if (null != m_EndPiece)
        {
            // The end piece's width is counted before the loop, so the clones only fill the gap
            // that is left for it.
            usedWidth += (m_EndWidth * scale);
        }
		
        // For example, a target of 9000, a used width of 2000, a repeat width of 1000 and scale 2
        // give ceil(7000 / 2000) = 4 clones. A used width at or past the target gives zero or
        // fewer clones, and the loop does not run.
        int numToAdd = Mathf.CeilToInt((targetWidth - usedWidth) / (m_RepeatWidth * scale));
        for (int i = numToAdd; i > 0; --i)
        {
            GameObject pieceToAdd = Instantiate(m_RepeatPiece);
            // Each clone gets the original's parent and y/z. Only x is chained from the last piece
            // placed.
            pieceToAdd.transform.parent = m_RepeatPiece.transform.parent;
            Vector3 pos = m_RepeatPiece.transform.position;
            pos.x = lastAddedPiece.transform.position.x + (lastAddedPieceWidth / 2.0f) + (m_RepeatWidth / 2.0f);
            pieceToAdd.transform.position = pos;
            lastAddedPiece = pieceToAdd;
            lastAddedPieceWidth = m_RepeatWidth;
            
            GardenManager.Instance.AddFadeEntity(pieceToAdd.GetComponent<WorldMap.Entities.Entity>());
        }
        
        //if only there(like a bridge end), we stick it in the place of the last background element that was added.
        if (null != m_EndPiece)
        {
            Vector3 newEndPos = m_EndPiece.transform.position;
            newEndPos.x = lastAddedPiece.transform.position.x + (lastAddedPieceWidth / 2.0f) + (m_EndWidth / 2.0f);
            m_EndPiece.transform.position = newEndPos;
        }
        
        base.Initialize();
    }
}
