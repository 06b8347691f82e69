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
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}

	public class Button : Behaviour {
		public bool interactable = true;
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
