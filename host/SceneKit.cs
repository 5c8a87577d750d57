using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Small helpers that build scene objects the way a scene file describes them: named objects,
// children, components and UI controls. No art: renderers and sprites are left out.
public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		return go;
	}

	// An object that starts inactive, as a panel switched off in the scene file.
	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static GameObject UI(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	public static GameObject Canvas(string name, GameObject parent = null)
	{
		GameObject go = UI(name, parent);
		go.AddComponent<Canvas>();
		return go;
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		Text t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, GameObject parent)
	{
		return UI(name, parent).AddComponent<Image>();
	}

	public static Button Button(string name, GameObject parent, UnityAction onClick)
	{
		Button b = UI(name, parent).AddComponent<Button>();
		if (onClick != null)
		{
			b.onClick.AddListener(onClick);
		}
		return b;
	}

	public static Toggle Toggle(string name, GameObject parent, UnityAction<bool> onChange, bool isOn = false)
	{
		Toggle t = UI(name, parent).AddComponent<Toggle>();
		t.isOn = isOn;
		if (onChange != null)
		{
			t.onValueChanged.AddListener(onChange);
		}
		return t;
	}

	public static Slider Slider(string name, GameObject parent, UnityAction<float> onChange, float value = 1f)
	{
		Slider s = UI(name, parent).AddComponent<Slider>();
		s.value = value;
		if (onChange != null)
		{
			s.onValueChanged.AddListener(onChange);
		}
		return s;
	}

	// A UI object whose PointerDown runs the handler, as an EventTrigger set up in the scene file.
	public static EventTrigger PointerDown(GameObject go, UnityAction<BaseEventData> onDown)
	{
		EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener(onDown);
		trigger.triggers.Add(entry);
		return trigger;
	}

	// Children named in order, e.g. Kit.Path(root, "Panel/statsRewards/RewardBucksText").
	public static GameObject Path(GameObject root, string path)
	{
		GameObject go = root;
		foreach (string part in path.Split('/'))
		{
			Transform t = go.transform.Find(part);
			go = t != null ? t.gameObject : UI(part, go);
		}
		return go;
	}

	public static Text PathText(GameObject root, string path, string text = "")
	{
		GameObject go = Path(root, path);
		Text t = go.GetComponent<Text>() ?? go.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static GameObject Prefab(string name)
	{
		return EngineHost.CreatePrefab(name);
	}
}
