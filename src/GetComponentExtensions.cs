/*
 * Non-generic lookup helpers, one GameObject and one Component overload per component type, each
 * returning GetComponent<T>() for that type. The Component overload looks on that component's own
 * GameObject, not its children or parents. When no such component is attached the result is null,
 * and when several are attached the first is returned; a subclass of the requested type also
 * matches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;
using SuperScrollView;
using TMPro;

public static class GetComponentExtensions
{
	/// <summary>
	/// Objects under a Canvas carry a RectTransform in place of a plain Transform; on any other
	/// object this returns null.
	/// </summary>
	public static RectTransform GetComponentRectTransform(this GameObject target)
	{
		// Calling this on a destroyed GameObject throws MissingReferenceException rather than
		// returning null.
		return target.GetComponent<RectTransform>();
	}

	public static RectTransform GetComponentRectTransform(this Component target)
	{
		return target.GetComponent<RectTransform>();
	}
	//--------------------------------------

	public static Image GetComponentImage(this GameObject target)
	{
		// Image and RawImage are separate UI types, so asking for one on an object holding the
		// other gives null.
		return target.GetComponent<Image>();
	}

	public static Image GetComponentImage(this Component target)
	{
		return target.GetComponent<Image>();
	}
	//--------------------------------------

	public static RawImage GetComponentRawImage(this GameObject target)
	{
		return target.GetComponent<RawImage>();
	}

	public static RawImage GetComponentRawImage(this Component target)
	{
		return target.GetComponent<RawImage>();
	}
	//--------------------------------------

	public static Text GetComponentText(this GameObject target)
	{
		// This is the legacy UI Text; TextMeshProUGUI does not derive from it, so a TMP label
		// gives null here.
		return target.GetComponent<Text>();
	}

	public static Text GetComponentText(this Component target)
	{
		return target.GetComponent<Text>();
	}
	//--------------------------------------

	public static TextMeshPro GetComponentTextMeshPro(this GameObject target)
	{
		// TextMeshPro is the mesh-based world-space text, while the Canvas version is
		// TextMeshProUGUI, and each lookup finds only its own kind.
		return target.GetComponent<TextMeshPro>();
	}

	public static TextMeshPro GetComponentTextMeshPro(this Component target)
	{
		return target.GetComponent<TextMeshPro>();
	}
	//--------------------------------------

	public static TextMeshProUGUI GetComponentTextMeshProUGUI(this GameObject target)
	{
		return target.GetComponent<TextMeshProUGUI>();
	}

	public static TextMeshProUGUI GetComponentTextMeshProUGUI(this Component target)
	{
		return target.GetComponent<TextMeshProUGUI>();
	}
	//--------------------------------------

	public static InputField GetComponentInputField(this GameObject target)
	{
		// Finds the legacy UI InputField only; a TMP_InputField is a different type and is not
		// returned.
		return target.GetComponent<InputField>();
	}

	public static InputField GetComponentInputField(this Component target)
	{
		return target.GetComponent<InputField>();
	}
	//--------------------------------------

	public static Button GetComponentButton(this GameObject target)
	{
		// Button derives from Selectable, but Toggle and Slider do not derive from Button, so
		// objects holding only those are not found here.
		return target.GetComponent<Button>();
	}

	public static Button GetComponentButton(this Component target)
	{
		return target.GetComponent<Button>();
	}
	//--------------------------------------

	public static Slider GetComponentSlider(this GameObject target)
	{
		return target.GetComponent<Slider>();
	}

	public static Slider GetComponentSlider(this Component target)
	{
		return target.GetComponent<Slider>();
	}
	//--------------------------------------

	public static CanvasGroup GetComponentCanvasGroup(this GameObject target)
	{
		// Only this object is searched; a CanvasGroup on a parent still affects this object but is
		// not returned here.
		return target.GetComponent<CanvasGroup>();
	}

	public static CanvasGroup GetComponentCanvasGroup(this Component target)
	{
		return target.GetComponent<CanvasGroup>();
	}
	//--------------------------------------

	public static LoopListView2 GetComponentLoopListView2(this GameObject target)
	{
		return target.GetComponent<LoopListView2>();
	}

	public static LoopListView2 GetComponentLoopListView2(this Component target)
	{
		return target.GetComponent<LoopListView2>();
	}
	//--------------------------------------

	public static LoopGridView GetComponentLoopGridView(this GameObject target)
	{
		return target.GetComponent<LoopGridView>();
	}

	public static LoopGridView GetComponentLoopGridView(this Component target)
	{
		return target.GetComponent<LoopGridView>();
	}
	//--------------------------------------

	public static LayoutElement GetComponentLayoutElement(this GameObject target)
	{
		// Only an explicit LayoutElement is found; layout groups and text also report layout sizes
		// through ILayoutElement but are different types, so they do not match.
		return target.GetComponent<LayoutElement>();
	}

	public static LayoutElement GetComponentLayoutElement(this Component target)
	{
		return target.GetComponent<LayoutElement>();
	}
	//--------------------------------------

	public static OnPointer GetComponentOnPointer(this GameObject target)
	{
		return target.GetComponent<OnPointer>();
	}

	public static OnPointer GetComponentOnPointer(this Component target)
	{
		return target.GetComponent<OnPointer>();
	}
	//--------------------------------------

	public static OnPointerLongTouch GetComponentOnPointerLongTouch(this GameObject target)
	{
		return target.GetComponent<OnPointerLongTouch>();
	}

	public static OnPointerLongTouch GetComponentOnPointerLongTouch(this Component target)
	{
		return target.GetComponent<OnPointerLongTouch>();
	}
	//--------------------------------------

	public static SkeletonGraphic GetComponentSkeletonGraphic(this GameObject target)
	{
		// SkeletonGraphic is the Spine renderer used under a Canvas; a Spine object drawn through
		// SkeletonAnimation is not matched.
		return target.GetComponent<SkeletonGraphic>();
	}

	public static SkeletonGraphic GetComponentSkeletonGraphic(this Component target)
	{
		return target.GetComponent<SkeletonGraphic>();
	}
	//--------------------------------------

	public static ScrollRect GetComponentScrollRect(this GameObject target)
	{
		// The content and viewport of a scroll view are separate objects, so this must be called
		// on the object that holds the ScrollRect itself.
		return target.GetComponent<ScrollRect>();
	}

	public static ScrollRect GetComponentScrollRect(this Component target)
	{
		return target.GetComponent<ScrollRect>();
	}

	//--------------------------------------

	public static NumberController GetComponentNumberController(this GameObject target)
	{
		return target.GetComponent<NumberController>();
	}

	public static NumberController GetComponentNumberController(this Component target)
	{
		return target.GetComponent<NumberController>();
	}
	//--------------------------------------

	public static OnCollision2D GetComponentOnCollision2D(this GameObject target)
	{
		return target.GetComponent<OnCollision2D>();
	}

	public static OnCollision2D GetComponentOnCollision2D(this Component target)
	{
		return target.GetComponent<OnCollision2D>();
	}
	//--------------------------------------

	public static OnTrigger2D GetComponentOnTrigger2D(this GameObject target)
	{
		return target.GetComponent<OnTrigger2D>();
	}

	public static OnTrigger2D GetComponentOnTrigger2D(this Component target)
	{
		return target.GetComponent<OnTrigger2D>();
	}
	//--------------------------------------

	public static HorizontalLayoutGroup GetComponentHorizontalLayoutGroup(this GameObject target)
	{
		// HorizontalLayoutGroup and VerticalLayoutGroup share a base class but do not derive from
		// each other, so each lookup finds only its own direction.
		return target.GetComponent<HorizontalLayoutGroup>();
	}

	public static HorizontalLayoutGroup GetComponentHorizontalLayoutGroup(this Component target)
	{
		return target.GetComponent<HorizontalLayoutGroup>();
	}
	//--------------------------------------

	public static VerticalLayoutGroup GetComponentVerticalLayoutGroup(this GameObject target)
	{
		return target.GetComponent<VerticalLayoutGroup>();
	}

	public static VerticalLayoutGroup GetComponentVerticalLayoutGroup(this Component target)
	{
		return target.GetComponent<VerticalLayoutGroup>();
	}
	//--------------------------------------

	public static MeshRenderer GetComponentMeshRenderer(this GameObject target)
	{
		// A TextMeshPro object renders through a MeshRenderer, so this also finds that text's
		// renderer.
		return target.GetComponent<MeshRenderer>();
	}

	public static MeshRenderer GetComponentMeshRenderer(this Component target)
	{
		return target.GetComponent<MeshRenderer>();
	}
	//--------------------------------------
}
