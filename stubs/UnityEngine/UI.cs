// Stand-in for the engine's UI components (UnityEngine.UI, UnityEngine.EventSystems): they keep the
// values the scripts set. CanvasScaler runs HandleScaleWithScreenSize each frame.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Slider : UIBehaviour
	{
		public float value;
	}

	public class Toggle : UIBehaviour
	{
		public bool isOn;
	}

	public class Scrollbar : UIBehaviour
	{
		public float value;
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		protected ScreenMatchMode m_ScreenMatchMode;
		protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
		protected float m_MatchWidthOrHeight;
		protected float m_ReferencePixelsPerUnit = 100;

		public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set => m_ScreenMatchMode = value; }
		public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
		public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }

		protected virtual void Update() { HandleScaleWithScreenSize(); }

		/// <summary>
		/// The body is empty, so the scale factor stays unchanged unless a subclass overrides this;
		/// Unity computes it here from the screen and reference resolutions.
		/// </summary>
		protected virtual void HandleScaleWithScreenSize() { }

		protected void SetScaleFactor(float scaleFactor)
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas != null) canvas.scaleFactor = scaleFactor;
		}

		protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit) { }
	}
}
