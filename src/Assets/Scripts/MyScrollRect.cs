/*
 * Extends Unity's ScrollRect so other code can be told when a drag begins, continues and ends.
 * Each override runs the base scrolling behavior first, then calls the single no-argument callback
 * set through the matching setter, if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyScrollRect : ScrollRect {
	private OnBeginDragListener onBeginDragListener;
	private OnDragListener onDragListener;
	private OnEndDragListener onEndDragListener;

	public MyScrollRect() {}

	/// <summary>
	/// Each setter replaces any earlier callback, and passing null turns that notification off.
	/// </summary>
	public void setOnBeginDragListener(OnBeginDragListener onBeginDragListener) {
		this.onBeginDragListener = onBeginDragListener;
	}

	public void setOnDragListener(OnDragListener onDragListener) {
		this.onDragListener = onDragListener;
	}

	public void setOnEndDragListener(OnEndDragListener onEndDragListener) {
		this.onEndDragListener = onEndDragListener;
	}

	public override void OnBeginDrag(PointerEventData data) {
		// The base call comes first, so the callback runs after ScrollRect has handled the event.
		base.OnBeginDrag(data);

		if (onBeginDragListener != null) {
			onBeginDragListener.Invoke();
		}
	}

	public override void OnDrag(PointerEventData data) {
		base.OnDrag(data);

		if (onDragListener != null) {
			onDragListener.Invoke();
		}
	}

	public override void OnEndDrag(PointerEventData data) {
		base.OnEndDrag(data);

		if (onEndDragListener != null) {
			onEndDragListener.Invoke();
		}
	}

	/// <summary>
	/// These delegates take no arguments, so listeners never receive the PointerEventData.
	/// </summary>
	public delegate void OnBeginDragListener();
	public delegate void OnDragListener();
	public delegate void OnEndDragListener();
}
