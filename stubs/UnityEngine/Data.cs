// Stand-in for the Unity engine: materials, renderers, audio, UI and the event system, kept as
// data; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			color = source.color;
		}

		public void SetColor(string propertyName, Color value) {
			if (propertyName == "_Color") color = value;
		}
	}

	public class Renderer : Behaviour {
		public Material[] sharedMaterials = { null };
		bool _instanced;

		public Material sharedMaterial {
			get { return sharedMaterials[0]; }
			set { sharedMaterials[0] = value; }
		}

		/// <summary>
		/// The first use makes this renderer's own copies of its materials.
		/// </summary>
		public Material[] materials {
			get {
				if (!_instanced) {
					_instanced = true;
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? new Material() : new Material(m));
				}
				return sharedMaterials;
			}
		}

		/// <summary>
		/// Setting it replaces the shared material, which the next read copies again.
		/// </summary>
		public Material material {
			get { return materials[0]; }
			set {
				sharedMaterials[0] = value;
				_instanced = false;
			}
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer {
	}

	public class AudioClip {
	}

	/// <summary>
	/// Plays nothing; isPlaying and the host-side count of plays tell what the scripts asked.
	/// </summary>
	public class AudioSource : Behaviour {
		public bool isPlaying;
		public int plays;
		bool _paused;

		public void Play() {
			isPlaying = true;
			plays++;
		}

		public void PlayOneShot(AudioClip clip) {
			plays++;
		}

		public void Pause() {
			_paused = _paused || isPlaying;
			isPlaying = false;
		}

		public void UnPause() {
			if (_paused) isPlaying = true;
			_paused = false;
		}
	}

	public class OcclusionPortal : Component {
		public bool open = true;
	}

	public class Canvas : Behaviour {
	}
}

namespace UnityEngine.Events {
	public class UnityEvent {
		List<Action> _listeners = new List<Action>();

		public void AddListener(Action call) {
			_listeners.Add(call);
		}

		public void Invoke() {
			foreach (Action a in _listeners.ToArray()) a();
		}
	}

	public class UnityEvent<T> {
		List<Action<T>> _listeners = new List<Action<T>>();

		public void AddListener(Action<T> call) {
			_listeners.Add(call);
		}

		public void Invoke(T arg) {
			foreach (Action<T> a in _listeners.ToArray()) a(arg);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	/// <summary>
	/// Setting the value to a different one sends onValueChanged, as a drag on the UI does.
	/// </summary>
	public class Slider : Behaviour {
		float _value;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

		public float value {
			get { return _value; }
			set {
				if (value == _value) return;
				_value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	/// <summary>
	/// Setting isOn to a different value sends onValueChanged; the pointer module's click flips it.
	/// </summary>
	public class Toggle : Selectable {
		bool _isOn;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

		public bool isOn {
			get { return _isOn; }
			set {
				if (value == _isOn) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Button : Selectable {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer {
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>
	/// Stands for a scene's EventTrigger: the pointer module sends the named messages to target
	/// when the pointer enters or leaves this object.
	/// </summary>
	public class EventTrigger : MonoBehaviour {
		public GameObject target;
		public string onPointerEnter, onPointerExit;
	}

	public class PointerEventData {
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) {
		}
	}

	public struct RaycastResult {
		public GameObject gameObject;
		public Vector3 worldPosition;
	}

	public class EventSystem : MonoBehaviour {
		static EventSystem _current;

		public static EventSystem current { get { return _current; } }

		void Awake() {
			_current = this;
		}

		/// <summary>
		/// The pointer sits at the screen centre, so this casts the gaze: from the object tagged
		/// MainCamera along its forward.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
			raycastResults.Clear();
			GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
			if (cam == null) return;
			foreach (RaycastHit hit in Physics.RaycastAll(cam.transform.position, cam.transform.forward)) {
				raycastResults.Add(new RaycastResult { gameObject = hit.collider.gameObject, worldPosition = hit.point });
			}
		}
	}
}
