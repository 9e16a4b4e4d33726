// Stand-in for the Unity engine, not the engine: objects, components, transforms, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
		internal bool destroyed;
		internal Object CloneMembers() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			// Instantiate casts to GameObject, so cloning a component or any other Object throws
			// InvalidCastException here, while Unity also clones a component along with its
			// object.
			GameObject copy = Host.Clone((GameObject)original);
			Host.WakeTree(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Host.Clone((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.WakeTree(copy);
			return copy;
		}

		/// <summary>The object goes at the end of the first frame that is t seconds of scaled time away.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			// Only GameObjects can be destroyed here: passing a component throws
			// InvalidCastException, whereas Unity removes just that component.
			Host.destroys.Add(new Host.Pending { target = (GameObject)obj, due = Time.time + t });
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, awoken, isPrefab;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			awoken = !Host.building;
			transform = new Transform();
			transform.gameObjectValue = this;
			components.Add(transform);
			Host.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObjectValue = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (awoken && activeInHierarchy && behaviour != null) Host.Wake(behaviour, true);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public bool CompareTag(string aTag) { return tag == aTag; }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>The first activation wakes the object (Awake, OnEnable); deactivating calls OnDisable.</summary>
		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			if (!value) Host.Broadcast(this, "OnDisable");
			activeSelfValue = value;
			if (value) Host.WakeTree(this);
		}

		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SendMessage(string method) { Host.Send(this, method); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public string tag { get { return gameObjectValue.tag; } }
		public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }
		public void SendMessage(string method) { gameObjectValue.SendMessage(method); }
		public Rigidbody rigidbody { get { return gameObjectValue.rigidbody; } }
		public Collider collider { get { return gameObjectValue.collider; } }
		public Renderer renderer { get { return gameObjectValue.renderer; } }
		public AudioSource audio { get { return gameObjectValue.audio; } }
		public ParticleEmitter particleEmitter { get { return gameObjectValue.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// enabled is a bare field in this stub: changing it calls neither OnEnable nor OnDisable,
		/// unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Calls the named method, private ones too, after delay seconds of scaled time.</summary>
		public void Invoke(string method, float delay)
		{
			Host.invokes.Add(new Host.Pending { target = this, method = method, due = Time.time + delay });
		}

		public void CancelInvoke(string method)
		{
			Host.invokes.RemoveAll(p => p.target == this && p.method == method);
		}
	}

	/// <summary>Position and rotation relative to the parent; a child moves and turns with its parent. Scale is kept but does not enter the maths.</summary>
	public sealed class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.rotation * localPosition + parentValue.position; }
			set { localPosition = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}


		public Transform Find(string childName)
		{
			// Only direct children are searched, by exact name; Unity also accepts a path such as
			// a/b down the hierarchy.
			foreach (Transform t in children) if (t.gameObject.name == childName) return t;
			return null;
		}
	}
}
