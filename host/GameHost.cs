using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the Unity player's part: builds the scenes (Scenes.Build), runs frames of 1/30 s and turns
// the typed commands into input. The save folder comes from the dataDir argument or GAME_DATA_DIR.
public class GameHost
{
	public const float FRAME_TIME = 1f / 30f;

	protected Action<string> m_Print;
	protected Vector3 m_Pointer;
	protected bool m_Pressed;

	public GameHost(string dataDir, Action<string> print)
	{
		m_Print = print;
		EngineHost.Reset();
		EngineHost.Log = print;
		EngineHost.PersistentDataPath = dataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");
		Directory.CreateDirectory(EngineHost.PersistentDataPath);
		EngineHost.SetScreen(1280, 720);
		Scenes.SetLayers();
		EngineHost.SceneBuilder = Scenes.Build;
		RegisterStoreProducts();
		Exec("scene Frontend");
	}

	// The products the billing plugin's settings list: the gem packs of IAPProductDefinitions and the
	// campaign.
	protected static void RegisterStoreProducts()
	{
		string[] prices = { "0.99", "4.99", "9.99", "19.99" };
		UM_InAppPurchaseManager.InAppProducts.Clear();
		for (int i = 0; i < IAPProductDefinitions.SpaceGemGetNumPacks(); i++)
		{
			string id = "SpaceGemsPack" + (i + 1);
			UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = id, IsConsumable = true, DisplayName = IAPProductDefinitions.SpaceGemGetPackSize(id) + " Gems", ActualPrice = prices[i], LocalizedPrice = "$" + prices[i] });
		}
		UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "Campaign1", DisplayName = "Campaign", ActualPrice = "2.99", LocalizedPrice = "$2.99" });
	}

	// Runs one command line; unknown or failed commands print why and change nothing.
	public void Exec(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return;
		}
		m_Print("> " + line);
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "scene": SceneManager.LoadScene(arg); Frames(1); break;
			case "click": Click(arg); break;
			case "toggle": Toggle(arg); break;
			case "down": Down(arg); break;
			case "slide": Slide(arg); break;
			case "move": Pointer(arg, true); Frames(1); break;
			case "release": Release(); break;
			case "tap": Pointer(arg, true); Frames(1); Release(); break;
			case "scroll": EngineHost.SetScroll(ParseFloat(arg)); Frames(1); break;
			case "camera": PrintCamera(); break;
			case "where": Where(arg); break;
			case "wait": Wait(ParseFloat(arg)); break;
			case "text": Text(arg); break;
			case "active": GameObject go = FindAny(arg); m_Print(go == null ? "missing " + arg : go.activeInHierarchy ? "active" : "inactive"); break;
			case "data": PlayerDataPrinter.Print(m_Print); break;
			default: m_Print("unknown command: " + words[0]); break;
		}
	}

	// Runs frames until that much game time has passed (real frames while the game is paused).
	public void Wait(float seconds)
	{
		float start = Time.time, real = 0f;
		while (Time.time - start < seconds - 0.0001f && (Time.timeScale > 0f || real < seconds))
		{
			EngineHost.Step(FRAME_TIME);
			real += FRAME_TIME;
		}
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Step(FRAME_TIME);
		}
	}

	protected void Click(string path)
	{
		GameObject go = FindAny(path);
		Button button = go != null ? go.GetComponent<Button>() : null;
		if (button == null || !go.activeInHierarchy || !button.interactable || !button.enabled)
		{
			m_Print("cannot click " + path + (button == null ? " (no button)" : " (inactive or not interactable)"));
			return;
		}
		button.onClick.Invoke();
		Frames(1);
	}

	protected void Toggle(string arg)
	{
		int space = arg.LastIndexOf(' ');
		GameObject go = space > 0 ? FindAny(arg.Substring(0, space)) : null;
		Toggle toggle = go != null ? go.GetComponent<Toggle>() : null;
		if (toggle == null || !go.activeInHierarchy || !toggle.interactable)
		{
			m_Print("cannot toggle " + arg);
			return;
		}
		toggle.isOn = arg.Substring(space + 1) == "on";
		Frames(1);
	}

	protected void Slide(string arg)
	{
		int space = arg.LastIndexOf(' ');
		GameObject go = space > 0 ? FindAny(arg.Substring(0, space)) : null;
		Slider slider = go != null ? go.GetComponent<Slider>() : null;
		if (slider == null || !go.activeInHierarchy || !slider.interactable)
		{
			m_Print("cannot slide " + arg);
			return;
		}
		slider.value = ParseFloat(arg.Substring(space + 1));
		Frames(1);
	}

	protected void Down(string path)
	{
		GameObject go = FindAny(path);
		EventTrigger trigger = go != null ? go.GetComponent<EventTrigger>() : null;
		if (trigger == null || !go.activeInHierarchy)
		{
			m_Print("cannot press " + path);
			return;
		}
		trigger.Fire(EventTriggerType.PointerDown);
		// The press starts on the UI object and is held, so a following `move` drags from it.
		m_Pressed = true;
		EngineHost.SetPointer(m_Pointer, true);
		Frames(1);
	}

	// Places the primary pointer over a world point of the z = 0 plane, seen through Camera.main.
	protected void Pointer(string arg, bool down)
	{
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector3 world = new Vector3(ParseFloat(xy[0]), ParseFloat(xy[1]), 0f);
		m_Pointer = Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;
		m_Pointer.z = 0f;
		if (!m_Pressed && EventSystem.current != null)
		{
			// A press on the world, not on UI, clears the UI selection as the event system does.
			EventSystem.current.SetSelectedGameObject(null);
		}
		m_Pressed = down;
		EngineHost.SetPointer(m_Pointer, down);
	}

	protected void Release()
	{
		m_Pressed = false;
		EngineHost.SetPointer(m_Pointer, false);
		Frames(1);
	}

	// Where Camera.main is and the point of the z = 0 plane at the centre of the screen.
	protected void PrintCamera()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			m_Print("no camera");
			return;
		}
		Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		float distance;
		new Plane(Vector3.back, Vector3.zero).Raycast(ray, out distance);
		m_Print("camera " + Format(cam.transform.position) + " looking at " + Format(ray.GetPoint(distance)));
	}

	// Each active child of the object at the path, with its world x and y: what the screen shows of them.
	protected void Where(string path)
	{
		GameObject go = FindAny(path);
		if (go == null)
		{
			m_Print("missing " + path);
			return;
		}
		foreach (Transform child in go.transform)
		{
			if (child.gameObject.activeInHierarchy)
			{
				m_Print(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0} {2:0.0}", child.name, child.position.x, child.position.y));
			}
		}
	}

	static string Format(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:0.0} {1:0.0} {2:0.0}", v.x, v.y, v.z);
	}

	// A Text's text, or else a Slider's value or an Image's fill (two decimals).
	protected void Text(string path)
	{
		GameObject go = FindAny(path);
		Text text = go != null ? go.GetComponent<Text>() : null;
		Slider slider = go != null ? go.GetComponent<Slider>() : null;
		Image image = go != null ? go.GetComponent<Image>() : null;
		float? value = slider != null ? slider.value : image != null ? image.fillAmount : null;
		m_Print(text != null ? text.text : value != null ? value.Value.ToString("0.00", CultureInfo.InvariantCulture) : "no text at " + path);
	}

	// Finds an object by path from a scene root, active or not.
	public static GameObject FindAny(string path)
	{
		GameObject found = GameObject.Find(path);
		if (found != null)
		{
			return found;
		}
		string[] parts = path.Split('/', 2);
		foreach (GameObject root in EngineHost.RootObjects())
		{
			if (root.name == parts[0])
			{
				Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
				if (t != null)
				{
					return t.gameObject;
				}
			}
		}
		return null;
	}

	protected static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
