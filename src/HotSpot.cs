/*
 * Draws a see-through filled copy of a stop zone's 2D polygon collider and fades it in and out
 * with iTween. Awake builds the mesh from the collider points and moves the object over the stop
 * zone. It then leaves the renderer off at zero alpha. FadeIn, FadeOut and StartPulse all go
 * through Fade, which starts a value tween that calls SetAlpha on each update and FadeComplete at
 * the end. While a pulse is running, FadeComplete starts the next fade in the opposite direction.
 * m_IsVisible, m_IsFading, m_IsPulsing and m_PulseCount decide what happens after each tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class HotSpot : MonoBehaviour
{
    protected static readonly Color HOT_SPOT_COLOR = new Color(1f, 1f, 0f);
    protected const float FADE_TIME = 0.8f;
    protected const float MAX_ALPHA = 0.6f;

    [SerializeField]
    protected WorldMap.Entities.Components.StopZone m_StopZone = null;

    [SerializeField]
    protected Color m_HotSpotColor = HOT_SPOT_COLOR;
    [SerializeField]
    protected float m_FadeTime = FADE_TIME;
    [SerializeField, Range(0.0f, 1.0f)]
    protected float m_MaxAlpha = MAX_ALPHA;

    private PolygonCollider2D m_PolygonCollider2D = null;
    private MeshRenderer m_MeshRenderer;
    private MeshFilter m_MeshFilter;

    private Color m_CurrentColor;
    /// <summary>
    /// Flipped by FadeComplete when each fade finishes, so it tracks where the last finished tween
    /// ended, not where a running one is heading.
    /// </summary>
    private bool m_IsVisible = false;
    private bool m_IsPulsing = false;
    /// <summary>
    /// Remaining fade halves of a pulse; each finished fade removes one, and 0 means no pulse fade
    /// is pending.
    /// </summary>
    private int m_PulseCount = 0;
    /// <summary>
    /// Alpha last applied through SetAlpha; Fade uses it as the tween start, so a fade cut off
    /// midway carries on from the current level.
    /// </summary>
    private float m_CurrentAlpha;
    private bool m_IsFading = false;

    #region MonoBehaviour
    protected virtual void Awake()
    {
        Initialize();
    }
    #endregion

    #region Public
    public virtual void FadeIn()
    {
        // The renderer must be switched on first, because Initialize and the end of a fade-out
        // leave it disabled.
        SetMeshEnabled(true);
        Fade(true);
    }
    public virtual void FadeOut()
    {
        Fade(false);
    }
    public virtual void StartPulse(int count)
    {
        // only start a pulse if it isn't pulsing and isn't visible
        if (m_IsPulsing == false && m_IsVisible == false)
        {
            // 2x the number since every fade in and every fade out
            // adds one to the pulse count
            m_PulseCount = 2 * count + (m_IsVisible ? 1 : 0);
            // Example: StartPulse(2) sets the count to 4, then runs fade in (3 left), out (2), in
            // (1) and out (0), after which FadeComplete ends the pulse and disables the renderer.
            m_IsPulsing = true;
            SetMeshEnabled(true);
            FadeToggle();
        }
    }
    public virtual void StopPulse()
    {
        m_IsPulsing = false;

        // If a fade is still running, FadeComplete sees m_IsPulsing false when that fade ends and
        // handles the fade-out there; otherwise a visible hot spot fades out now.
        if (m_IsFading == false && m_IsVisible == true)
        {
            FadeOut();
        }
    }
    #endregion

    #region Protected
    protected virtual void Initialize()
    {
        if (m_StopZone == null)
        {
            Debug.LogError("HotSpot is missing reference to StopZone!", gameObject);
            return;
        }

        // Only x and y follow the stop zone, so the collider's local points used by CreateMesh
        // line up with the zone while this object keeps its own depth.
        transform.position = new Vector3(m_StopZone.transform.position.x, m_StopZone.transform.position.y, transform.position.z);

        m_PolygonCollider2D = m_StopZone.GetComponent<PolygonCollider2D>();
        m_MeshFilter = gameObject.GetComponent<MeshFilter>();
        m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();

        m_MeshFilter.mesh = CreateMesh();
        // SetColor must run before SetAlpha, because SetAlpha copies the RGB from m_CurrentColor.
        SetColor(m_HotSpotColor);
        // Starts fully transparent with the renderer off, so nothing shows until FadeIn or
        // StartPulse.
        SetAlpha(0.0f);
        SetMeshEnabled(false);
    }
    protected virtual void SetColor(Color color)
    {
        // Renderer.material gives this renderer its own material instance, so the color change
        // affects only this hot spot.
        m_MeshRenderer.material.color = color;
        m_CurrentColor = color;
    }
    protected virtual void SetAlpha(float alpha)
    {
        // Keeps the stored RGB and swaps only alpha; iTween calls this by name on every tween
        // update.
        Color newColor = m_CurrentColor;
        newColor.a = alpha;
        m_CurrentAlpha = alpha;
        SetColor(newColor);
    }
    // Called from iTween
    protected virtual void FadeComplete()
    {
        // Each finished tween flips visibility; for example, after a fade-in completes, visible
        // becomes true.
        m_IsVisible = !m_IsVisible;
        m_IsFading = false;
        // True only when this fade was counted as part of a pulse; a plain FadeIn finds the count
        // at 0.
        bool isPulseFade = m_PulseCount > 0;

        // number of full pulses
        m_PulseCount--;

        // reached number of pulses
        if (m_PulseCount <= 0)
        {
            // A plain fade drives the count to -1, so it is clamped back to 0 for the next
            // StartPulse.
            m_PulseCount = 0;
            m_IsPulsing = false;
        }

        // still pulsing, fade the other way again
        if (m_IsPulsing)
        {
            FadeToggle();
        }
        else if (m_IsVisible)
        {
            // a FadeIn outside a pulse stays visible until FadeOut
            if (isPulseFade)
            {
                // Reached when StopPulse ended a pulse while a fade-in was running, so the pulse
                // still ends by fading back out.
                FadeOut();
            }
        }
        // fully faded out
        else
        {
            // A finished fade-out with no pulse left switches the renderer off.
            SetMeshEnabled(false);
            m_IsVisible = false;
            m_PulseCount = 0;
        }
    }

    protected Vector3 ToVector3(Vector2 vec, float z)
    {
        return new Vector3(vec.x, vec.y, z);
    }

    protected void SetMeshEnabled(bool enabled)
    {
        // Returns without doing anything when the renderer was never fetched, which is the case
        // when Initialize returned early.
        if (m_MeshRenderer != null)
        {
            m_MeshRenderer.enabled = enabled;
        }
    }
    #endregion

    #region Private
    private void FadeToggle()
    {
        if (m_IsVisible)
        {
            FadeOut();
        }
        else
        {
            FadeIn();
        }
    }
    private void Fade(bool directionIn)
    {
        float duration = m_FadeTime;
        float targetAlpha = directionIn ? m_MaxAlpha : 0.0f;

        // Scales the duration by the share of the full 0-to-max range still to cover. With alpha
        // at 0.3 fading in to 0.6 and a fade time of 0.8 s, factor is 0.5 and the tween lasts 0.4
        // s.
        float factor = (Mathf.Abs(m_CurrentAlpha - targetAlpha)) / m_MaxAlpha;
        // Above 1 only when the current alpha lies outside the 0 to max range; the full fade time
        // is used then.
        if (factor <= 1)
        {
            duration *= factor;
        }
        m_IsFading = true;
        // iTween sends SetAlpha and FadeComplete as messages by name to this object, so renaming
        // either method breaks the fade.
        iTween.ValueTo(gameObject, iTween.Hash("time", duration, "from", m_CurrentAlpha, "to", targetAlpha, "onupdate", "SetAlpha", "onupdatetarget", gameObject, "oncomplete", "FadeComplete", "oncompletetarget", gameObject));
    }

    private Mesh CreateMesh()
    {
        Mesh msh = new Mesh();

        // Put verts into the mesh
        msh.vertices = m_PolygonCollider2D.points.ToList().ConvertAll(vec => new Vector3(vec.x, vec.y, -1.0f)).ToArray();

        // fill mesh uvs with neutral values - ignored
        Vector2[] uvs = new Vector2[m_PolygonCollider2D.points.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = Vector2.zero;
        }

        // Calculate number of triangles needed to figure out which verts the triangles are based on
        List<int> tris = new List<int>();
        // Builds a triangle fan from point 0, so n points give n - 2 triangles: 4 points give
        // (0,1,2) and (0,2,3), and fewer than 3 points give none.
        for (int i = 1; i < m_PolygonCollider2D.points.Length - 1; i++)
        {
            tris.Add(0);
            tris.Add(i);
            tris.Add(i + 1);
        }
        msh.triangles = tris.ToArray();

        msh.RecalculateNormals();
        return msh;
    }
    #endregion
}
