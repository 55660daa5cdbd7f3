using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A surface the player paints sprinkles on. It observes a SprinkleCanvasGroup, stamps the brush
/// (its texture tinted with the brush colour) into the canvas texture along each touch stroke, and
/// measures at a grid of checkpoints how much of the canvas is covered.
/// </summary>
public class SprinklesCanvas : SubjectObserver
{
	/// <summary>
	/// Checkpoints per side of the evaluation grid (20 x 20 = 400 points).
	/// </summary>
	protected const int EVALUATION_GRID_SIZE = 20;
	/// <summary>
	/// A checkpoint counts as covered once its alpha is above this.
	/// </summary>
	protected const float COVERED_ALPHA = 0.1f;
	/// <summary>
	/// Diameter in pixels, at brush scale 1, of the round brush used when no brush texture is set.
	/// </summary>
	protected const int DEFAULT_BRUSH_SIZE = 32;
	/// <summary>
	/// Stamps along a stroke are this share of the brush width apart.
	/// </summary>
	protected const float STROKE_SPACING = 0.25f;

	/// <summary>
	/// Width and height in pixels of the canvas texture.
	/// </summary>
	public int m_CanvasSize = 256;
	/// <summary>
	/// The quad showing the canvas; it spans -0.5 to 0.5 in its local x and y.
	/// </summary>
	public Renderer m_Renderer;
	public bool m_AllowReadWriteOnCanvasTexture = true;
	/// <summary>
	/// The material property the canvas texture is shown through.
	/// </summary>
	[SerializeField]
	protected string m_CanvasTextureProperty = "_MainTex";

	protected Texture2D m_CanvasTexture;
	protected Color[] m_Pixels;
	protected int m_Width;
	protected int m_Height;
	protected bool m_IsDirty;

	protected Color m_BrushColor = Color.white;
	protected Texture2D m_BrushTexture;
	protected Color[] m_BrushPixels;
	protected int m_BrushWidth;
	protected int m_BrushHeight;
	protected float m_BrushScale = 1.0f;

	protected bool m_IsEnabled = true;
	protected List<int> m_Checkpoints = new List<int>();
	/// <summary>
	/// Last painted pixel of each finger, so a move paints the whole stroke from there.
	/// </summary>
	protected Dictionary<int, Vector2> m_LastTouchPixels = new Dictionary<int, Vector2>();

	#region Properties
	/// <summary>
	/// The texture painted into; setting it takes over its pixels and shows it on the renderer.
	/// </summary>
	public Texture2D CanvasTexture
	{
		get { return m_CanvasTexture; }
		set
		{
			m_CanvasTexture = value;
			m_LastTouchPixels.Clear();
			if (m_CanvasTexture == null)
			{
				m_Pixels = null;
				m_Width = 0;
				m_Height = 0;
				return;
			}

			m_Width = m_CanvasTexture.width;
			m_Height = m_CanvasTexture.height;
			m_Pixels = m_CanvasTexture.GetPixels();
			m_IsDirty = false;

			if (m_Renderer != null)
			{
				m_Renderer.material.SetTexture(m_CanvasTextureProperty, m_CanvasTexture);
			}
		}
	}

	public Color BrushColor
	{
		get { return m_BrushColor; }
		set { m_BrushColor = value; }
	}

	/// <summary>
	/// The stamp shape; its colours are multiplied by the brush colour. Without one (or with a
	/// fully transparent one) a round brush is used.
	/// </summary>
	public Texture2D BrushTexture
	{
		get { return m_BrushTexture; }
		set
		{
			m_BrushTexture = value;
			m_BrushPixels = null;
			if (m_BrushTexture != null && m_BrushTexture.width > 0 && m_BrushTexture.height > 0)
			{
				Color[] pixels = m_BrushTexture.GetPixels();
				// A texture with nothing visible in it leaves the round brush in use.
				if (System.Array.Exists(pixels, pixel => pixel.a > 0.0f))
				{
					m_BrushPixels = pixels;
					m_BrushWidth = m_BrushTexture.width;
					m_BrushHeight = m_BrushTexture.height;
				}
			}
		}
	}

	/// <summary>
	/// Canvas pixels per brush pixel.
	/// </summary>
	public float BrushScale
	{
		get { return m_BrushScale; }
		set { m_BrushScale = value; }
	}

	public bool IsEnabled
	{
		get { return m_IsEnabled; }
		set
		{
			m_IsEnabled = value;
			m_LastTouchPixels.Clear();
		}
	}

	/// <summary>
	/// Share (0 to 1) of the evaluation checkpoints that are painted.
	/// </summary>
	public float PercentComplete
	{
		get
		{
			if (m_Pixels == null || m_Checkpoints.Count == 0)
			{
				return 0.0f;
			}

			int covered = 0;
			foreach (int index in m_Checkpoints)
			{
				if (index < m_Pixels.Length && m_Pixels[index].a > COVERED_ALPHA)
				{
					covered++;
				}
			}
			return (float)covered / m_Checkpoints.Count;
		}
	}
	#endregion

	#region MonoBehaviour
	protected void LateUpdate()
	{
		// Strokes of the frame reach the texture once, at the end of the frame.
		if (m_IsDirty)
		{
			RefreshTexture();
		}
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Makes the canvas fully transparent.
	/// </summary>
	public void Clear()
	{
		if (m_Pixels == null)
		{
			return;
		}
		for (int i = 0; i < m_Pixels.Length; i++)
		{
			m_Pixels[i] = Color.clear;
		}
		m_LastTouchPixels.Clear();
		RefreshTexture();
	}

	/// <summary>
	/// Writes the painted pixels into the canvas texture.
	/// </summary>
	public void RefreshTexture()
	{
		if (m_CanvasTexture == null || m_Pixels == null)
		{
			return;
		}
		m_CanvasTexture.SetPixels(m_Pixels);
		m_CanvasTexture.Apply();
		m_IsDirty = false;
	}

	/// <summary>
	/// Lays the checkpoints out as an even grid over the canvas, each at the centre of its cell.
	/// </summary>
	public void GenerateEvaluationCheckpoints()
	{
		m_Checkpoints.Clear();
		if (m_Width <= 0 || m_Height <= 0)
		{
			return;
		}

		for (int row = 0; row < EVALUATION_GRID_SIZE; row++)
		{
			int y = Mathf.Min(m_Height - 1, (int)((row + 0.5f) * m_Height / EVALUATION_GRID_SIZE));
			for (int column = 0; column < EVALUATION_GRID_SIZE; column++)
			{
				int x = Mathf.Min(m_Width - 1, (int)((column + 0.5f) * m_Width / EVALUATION_GRID_SIZE));
				m_Checkpoints.Add(y * m_Width + x);
			}
		}
	}

	/// <summary>
	/// Moves the canvas and everything under it to the named layer (e.g. "Sprinkle" for the
	/// photo).
	/// </summary>
	public void SetCanvasLayer(string layerName)
	{
		GenericFunctions.ChangeLayersRecursively(gameObject, layerName);
		if (m_Renderer != null && !m_Renderer.transform.IsChildOf(transform))
		{
			GenericFunctions.ChangeLayersRecursively(m_Renderer.gameObject, layerName);
		}
	}
	#endregion

	#region Observer
	/// <summary>
	/// Paints the touches the canvas group reports: a stamp where a finger lands, a stroke along
	/// each move.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		SprinkleCanvasGroup canvasGroup = subject as SprinkleCanvasGroup;
		if (canvasGroup == null || !(args is TouchableComponent.TouchableComponentState))
		{
			return;
		}

		TouchEvent touchEvent = canvasGroup.TouchEvent;
		TouchableComponent.TouchableComponentState touchState = (TouchableComponent.TouchableComponentState)args;

		if (touchState == TouchableComponent.TouchableComponentState.TouchEnded)
		{
			m_LastTouchPixels.Remove(touchEvent.fingerId);
			return;
		}

		if (!m_IsEnabled || m_Pixels == null || m_Renderer == null)
		{
			return;
		}

		Vector2 pixel = ScreenToCanvasPixel(touchEvent.position);
		Vector2 lastPixel;
		if (touchState == TouchableComponent.TouchableComponentState.TouchMoved && m_LastTouchPixels.TryGetValue(touchEvent.fingerId, out lastPixel))
		{
			PaintStroke(lastPixel, pixel);
		}
		else
		{
			Stamp(pixel);
		}
		m_LastTouchPixels[touchEvent.fingerId] = pixel;
	}
	#endregion

	#region Painting
	/// <summary>
	/// Stamps from one pixel to the next at even spacing; the first point was stamped before.
	/// </summary>
	protected void PaintStroke(Vector2 from, Vector2 to)
	{
		float spacing = Mathf.Max(1.0f, BrushPixelWidth() * STROKE_SPACING);
		float distance = Vector2.Distance(from, to);
		int steps = Mathf.CeilToInt(distance / spacing);
		for (int i = 1; i <= steps; i++)
		{
			Stamp(Vector2.Lerp(from, to, (float)i / steps));
		}
	}

	/// <summary>
	/// Blends one brush stamp, centred on the pixel, over the canvas.
	/// </summary>
	protected void Stamp(Vector2 center)
	{
		float stampWidth = BrushPixelWidth();
		float stampHeight = m_BrushPixels != null ? m_BrushHeight * m_BrushScale : stampWidth;
		if (stampWidth <= 0.0f || stampHeight <= 0.0f)
		{
			return;
		}

		float left = center.x - stampWidth * 0.5f;
		float bottom = center.y - stampHeight * 0.5f;
		int xMin = Mathf.Max(0, Mathf.FloorToInt(left));
		int xMax = Mathf.Min(m_Width - 1, Mathf.CeilToInt(left + stampWidth));
		int yMin = Mathf.Max(0, Mathf.FloorToInt(bottom));
		int yMax = Mathf.Min(m_Height - 1, Mathf.CeilToInt(bottom + stampHeight));

		for (int y = yMin; y <= yMax; y++)
		{
			float v = (y + 0.5f - bottom) / stampHeight;
			if (v < 0.0f || v >= 1.0f)
			{
				continue;
			}
			for (int x = xMin; x <= xMax; x++)
			{
				float u = (x + 0.5f - left) / stampWidth;
				if (u < 0.0f || u >= 1.0f)
				{
					continue;
				}

				Color brush = SampleBrush(u, v);
				float alpha = brush.a * m_BrushColor.a;
				if (alpha <= 0.0f)
				{
					continue;
				}

				int index = y * m_Width + x;
				Color canvas = m_Pixels[index];
				Color painted = new Color(brush.r * m_BrushColor.r, brush.g * m_BrushColor.g, brush.b * m_BrushColor.b, 1.0f);
				m_Pixels[index] = new Color(
					painted.r * alpha + canvas.r * (1.0f - alpha),
					painted.g * alpha + canvas.g * (1.0f - alpha),
					painted.b * alpha + canvas.b * (1.0f - alpha),
					alpha + canvas.a * (1.0f - alpha));
			}
		}
		m_IsDirty = true;
	}

	/// <summary>
	/// The brush at (u, v) in 0..1: the nearest brush texture pixel, or a solid disc without one.
	/// </summary>
	protected Color SampleBrush(float u, float v)
	{
		if (m_BrushPixels == null)
		{
			float dx = u - 0.5f;
			float dy = v - 0.5f;
			return (dx * dx + dy * dy <= 0.25f) ? Color.white : Color.clear;
		}

		int x = Mathf.Min(m_BrushWidth - 1, (int)(u * m_BrushWidth));
		int y = Mathf.Min(m_BrushHeight - 1, (int)(v * m_BrushHeight));
		return m_BrushPixels[y * m_BrushWidth + x];
	}

	protected float BrushPixelWidth()
	{
		return (m_BrushPixels != null ? m_BrushWidth : DEFAULT_BRUSH_SIZE) * m_BrushScale;
	}

	/// <summary>
	/// Finds the canvas pixel under a screen point, seen through the camera that draws the
	/// canvas's layer.
	/// </summary>
	protected Vector2 ScreenToCanvasPixel(Vector2 screenPosition)
	{
		Vector3 world = GetCanvasCamera().ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0.0f));
		Vector3 local = m_Renderer.transform.InverseTransformPoint(world);
		return new Vector2((local.x + 0.5f) * m_Width, (local.y + 0.5f) * m_Height);
	}

	/// <summary>
	/// The front-most camera whose culling mask holds the renderer's layer, else the garden camera.
	/// </summary>
	protected Camera GetCanvasCamera()
	{
		int layerMask = 1 << m_Renderer.gameObject.layer;
		Camera best = null;
		foreach (Camera camera in Camera.allCameras)
		{
			if ((camera.cullingMask & layerMask) != 0 && (best == null || camera.depth > best.depth))
			{
				best = camera;
			}
		}
		return best != null ? best : WorldMap.Camera.CameraManager.Instance.Camera;
	}
	#endregion
}
