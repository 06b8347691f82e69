// Stand-in for the Google VR SDK's pointers and pointer input module.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GvrBasePointer : MonoBehaviour {
}

public class GvrLaserPointer : GvrBasePointer {
}

public class GvrReticlePointer : GvrBasePointer {
}

public class GvrPointerInputModule : MonoBehaviour {
	public static GvrBasePointer Pointer;
	public GvrPointerInputModuleImpl Impl = new GvrPointerInputModuleImpl();

	/// <summary>
	/// The pointer's own trigger, a screen tap or the controller's click, clicks as well.
	/// </summary>
	void Update() {
		Impl.Process();
		if (Input.GetMouseButtonDown(0) || GvrControllerInput.ClickButtonDown) {
			Impl.HandleTriggerDown();
		}
	}
}

public class GvrPointerInputModuleImpl {
	private GameObject _hovered;

	/// <summary>
	/// The nearest object on the current pointer's ray; trigger volumes and what sits on a hidden
	/// canvas are not seen.
	/// </summary>
	private static GameObject PointedAt() {
		GvrBasePointer pointer = GvrPointerInputModule.Pointer;
		if (pointer == null) {
			return null;
		}
		foreach (RaycastHit hit in Physics.RaycastAll(pointer.transform.position, pointer.transform.forward)) {
			if (hit.collider.isTrigger) {
				continue;
			}
			Transform t = hit.collider.transform;
			while (t != null && t.GetComponent<Canvas>() == null) {
				t = t.parent;
			}
			if (t == null || t.GetComponent<Canvas>().enabled) {
				return hit.collider.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends the pointer's enter and exit to the EventTriggers it moves between.
	/// </summary>
	public void Process() {
		GameObject now = PointedAt();
		if (now == _hovered) {
			return;
		}
		EventTrigger old = _hovered == null ? null : _hovered.GetComponent<EventTrigger>();
		if (old != null && old.onPointerExit != null) {
			old.target.SendMessage(old.onPointerExit);
		}
		EventTrigger next = now == null ? null : now.GetComponent<EventTrigger>();
		if (next != null && next.onPointerEnter != null) {
			next.target.SendMessage(next.onPointerEnter);
		}
		_hovered = now;
	}

	/// <summary>
	/// Clicks the interactable button the pointer is on, or flips the interactable toggle.
	/// </summary>
	public void HandleTriggerDown() {
		GameObject target = PointedAt();
		Selectable selectable = target == null ? null : target.GetComponent<Selectable>();
		if (selectable == null || !selectable.interactable) {
			return;
		}
		if (selectable is Button button) {
			button.onClick.Invoke();
		} else if (selectable is Toggle toggle) {
			toggle.isOn = !toggle.isOn;
		}
	}
}
