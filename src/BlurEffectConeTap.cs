/*
 * Renders a cone-tap blur as an image effect and animates between blurred and unblurred states.
 * Blur and UnBlur check the current state and, for a positive time, start the shared timer. Update
 * then grows either the tap spread or the _Ratio shader value until its end condition fires the
 * matching callback. OnRenderImage reads that spread every frame while the component is enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BlurEffectConeTap : MonoBehaviour
{
    public delegate void BlurComplete();
    public delegate void UnBlurComplete();

    public enum eState
    {
        BLURRED = 0,
        UNBLURRED = 1,
        BLURRING = 2,
        UNBLURRING = 3
    }

    public BlurComplete m_BlurComplete;
    public UnBlurComplete m_UnBlurComplete;
    public int m_Iterations = 3;
    public float m_BlurSpread = 0.6f;
    public bool m_DownSample = false;
    private float m_Ratio = 0.0f;

    public Material m_Material;

    private Timer m_Timer = new Timer(0.0f);
    private float m_CurrentBlurSpread = 0;
    private eState m_CurrentState = eState.BLURRED;

    // Use this for initialization
    protected void Start()
    {
        // When the material or its shader is unsupported the component disables itself and the
        // state stays BLURRED. Later Blur or UnBlur calls then fire their callback at once.
        m_Material = new Material(Shader.Find("BlurEffectConeTap"));

        if (!CanRunOnDevice())
        {
            this.enabled = false;
            return;
        }

        m_CurrentBlurSpread = m_BlurSpread;
    }

    protected void Update()
    {
        m_Timer.Update();

        if (m_CurrentState == eState.UNBLURRING)
        {
            // This is the fraction of the timer used, sent to the shader as _Ratio; the unblur
            // ends only when it equals exactly 1.
            m_Ratio = m_Timer.TimeSpent / m_Timer.StartTime;
            if (m_Ratio == 1)
            {
                OnUnBlurDone();
            }
        }
        else if (m_CurrentState == eState.BLURRING)
        {
            // Spread grows linearly with time, e.g. 1 s spent of 2 s with m_BlurSpread 0.6 gives
            // 0.3.
            m_CurrentBlurSpread = (m_Timer.TimeSpent / m_Timer.StartTime) * m_BlurSpread;
            if (m_CurrentBlurSpread == m_BlurSpread)
            {
                OnBlurDone();
            }
        }

        m_Material.SetFloat("_Ratio", m_Ratio);
    }

    public void UnBlur(float time)
    {
        // When the effect is unsupported, already unblurred or already unblurring, the callback
        // fires at once and no timer starts.
        if (!CanRunOnDevice() || m_CurrentState == eState.UNBLURRED || m_CurrentState == eState.UNBLURRING) 
        {
            if(m_UnBlurComplete != null)
            {
                m_UnBlurComplete();
            }
            return;
        }

        if (time > 0.0f)
        {
            m_Timer.StartTime = time;
            m_Timer.Start();

            m_Ratio = 0.0f;
            m_CurrentState = eState.UNBLURRING;
            // OnUnBlurDone disables the component, so it is re-enabled here to let Update and
            // OnRenderImage run again.
            this.enabled = true;
        }
        else
        {
            m_Ratio = 1.0f;
            OnUnBlurDone();
        }        
    }

    public void Blur(float time)
    {
        if (!CanRunOnDevice() || m_CurrentState == eState.BLURRED || m_CurrentState == eState.BLURRING)
        {
            if(m_BlurComplete != null)
            {
                m_BlurComplete();
            }
            return;
        }

        // A zero or negative time skips the timer and finishes the blur in this same call.
        if (time <= 0.0f)
        {
            // Blur() passes its own identical guard and sets the full spread; OnBlurDone then sets
            // BLURRED and fires the callback.
            Blur();
            OnBlurDone();
            return;
        }

        m_Timer.StartTime = time;
        m_Timer.Start();

        m_Ratio = 0.0f;
        m_CurrentBlurSpread = 0.0f;
        m_CurrentState = eState.BLURRING;
        this.enabled = true;
    }

    /// <summary>
    /// Jumps straight to the full spread but leaves the state as it was and fires no callback.
    /// </summary>
    public void Blur()
    {
        if (!CanRunOnDevice() || m_CurrentState == eState.BLURRED || m_CurrentState == eState.BLURRING)
        {
            return;
        }

        m_Ratio = 0.0f;
        m_CurrentBlurSpread = m_BlurSpread;
        this.enabled = true;
    }

    void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
    {
        // The tap offset widens with each pass: spread 0.6 gives 0.5, 1.1 and 1.7 for iterations
        // 0, 1 and 2.
        float off = 0.5f + iteration * m_CurrentBlurSpread;
        Graphics.BlitMultiTap(source, dest, m_Material,
                              new Vector2(-off, -off),
                              new Vector2(-off, off),
                              new Vector2(off, off),
                              new Vector2(off, -off)
            );
    }

    void DownSample4x(RenderTexture source, RenderTexture dest)
    {
        // Uses fixed one-unit diagonal taps; this pass also runs when m_DownSample is false, at
        // full size.
        float off = 1.0f;
        Graphics.BlitMultiTap(source, dest, m_Material,
                      new Vector2(-off, -off),
                      new Vector2(-off, off),
                      new Vector2(off, off),
                      new Vector2(off, -off)
                      );
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (m_Material != null)
        {
            int downSampleVal = m_DownSample ? 4: 1;
            int rtW = source.width / downSampleVal;
            int rtH = source.height / downSampleVal;
            RenderTexture buffer = RenderTexture.GetTemporary(rtW, rtH, 0);

            DownSample4x(source,buffer);

			// Ping-pongs between temporary textures, releasing each input once its pass is
			// written. With zero iterations only the first pass reaches the screen.
			for (int i = 0; i < m_Iterations; i++) 
            {
                RenderTexture buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0);
                FourTapCone (buffer, buffer2, i);
                RenderTexture.ReleaseTemporary (buffer);
                buffer = buffer2;
            }
            Graphics.Blit(buffer, destination);
            RenderTexture.ReleaseTemporary(buffer);
        }
    }


    void OnUnBlurDone()
    {
        m_CurrentState = eState.UNBLURRED;
        // Disabling the component stops OnRenderImage, which removes the effect until Blur or
        // UnBlur re-enables it.
        this.enabled = false;
        if (m_UnBlurComplete != null)
        {
            m_UnBlurComplete();
        }
    }

    void OnBlurDone()
    {
        // Unlike the unblur path, the component stays enabled so the blur keeps rendering.
        m_CurrentState = eState.BLURRED;
        if (m_BlurComplete != null)
        {
            m_BlurComplete();
        }
    }

    bool CanRunOnDevice()
    {
        return m_Material != null && SystemInfo.supportsImageEffects && m_Material.shader.isSupported;
    }
}
