// The start: plays the engine's part for the game's scripts. It holds the scenes in build order
// (their objects and inspector values), runs the stand-in player loop from scene 0 and turns typed
// lines into calls and clicks, printing the loaded scene after each.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Each typed line is followed by one frame of this many scaled seconds.
	/// </summary>
	const float Step = 0.1f;

	public static void Main()
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		// Build order gives the indices used by load: 0 Consent, 1 MainMenu, 2 LevelSelection, 3
		// WeaponShop, 4 Gameplay, and 5 Loading, whose build adds nothing. Start destroys what an
		// earlier run left and loads scene 0.
		Engine.Start(("Consent", Consent), ("MainMenu", MainMenu), ("LevelSelection", Levels), ("WeaponShop", WeaponShop), ("Gameplay", Gameplay), ("Loading", () => { }));
		Engine.Frame(Step);
		Print();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (line.Trim() == "")
				continue;
			try
			{
				Do(line.Trim().Split(' '));
			}
			catch (Exception e)
			{
				// Reflection wraps a script's exception in TargetInvocationException, so its inner
				// one is printed; an error thrown by the host itself, such as a failed parse, has
				// none and prints as is.
				Exception cause = e.InnerException ?? e;
				Console.WriteLine(cause.GetType().Name + ": " + cause.Message);
			}
			// A failing line still gets its frame and print, so there is one screen per line.
			Engine.Frame(Step);
			Print();
		}
	}

	// OBJECT MEMBER [VALUE], OBJECT click, wait SECONDS, load N
	static void Do(string[] words)
	{
		if (words[0] == "wait")
		{
			// The loop starts at 1 because the frame after the line is the last one: wait 6 gives
			// round(60) = 60, so 59 frames here plus that one make 6 seconds.
			for (int i = 1; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); i++)
				Engine.Frame(Step);
			return;
		}
		if (words[0] == "load")
		{
			// Only asks for the load; the next Frame does it first, so this line's print already
			// shows the new scene.
			Application.LoadLevel(int.Parse(words[1]));
			return;
		}
		// Kept objects are searched too, depth first; an inactive object hides its subtree, and
		// the first active match wins.
		GameObject obj = Find(Engine.roots, words[0]);
		if (obj == null)
		{
			Console.WriteLine("No active object " + words[0]);
			return;
		}
		if (words[1] == "click")
		{
			obj.GetComponent<Button>().onClick.Invoke();
			return;
		}
		foreach (MonoBehaviour component in obj.GetComponents<MonoBehaviour>())
		{
			// Without binding flags these also find public static members, so LevelSelection
			// levelNo 4 sets a static field.
			MethodInfo method = component.GetType().GetMethod(words[1]);
			FieldInfo field = component.GetType().GetField(words[1]);
			// Every parameter is parsed from the same third word; the first component in
			// AddComponent order that has the member takes the line.
			if (method != null)
				method.Invoke(component, method.GetParameters().Select(p => Value(words[2], p.ParameterType)).ToArray());
			else if (field != null)
				field.SetValue(component, Value(words[2], field.FieldType));
			else
				continue;
			return;
		}
		Console.WriteLine("No public member " + words[1] + " on " + words[0]);
	}

	static object Value(string text, Type type)
	{
		// Enums parse by member name, as in Policy StudioThree; the invariant culture makes 4.7
		// parse the same everywhere.
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static GameObject Find(IEnumerable level, string name)
	{
		foreach (Transform t in level)
		{
			GameObject found = !t.gameObject.activeSelf ? null : t.gameObject.name == name ? t.gameObject : Find(t, name);
			if (found != null)
				return found;
		}
		return null;
	}

	static void Print()
	{
		// Roots marked by DontDestroyOnLoad are left out of the printed scene.
		Console.WriteLine("== scene " + Application.loadedLevel);
		foreach (Transform root in Engine.sceneRoots)
			Print(root, "");
	}

	static void Print(Transform t, string indent)
	{
		GameObject obj = t.gameObject;
		if (!obj.activeSelf)
			return;
		Text text = obj.GetComponent<Text>();
		Slider slider = obj.GetComponent<Slider>();
		Image image = obj.GetComponent<Image>();
		// Only one value shows, Text first, then Slider, then Image: a slider prints as 30 of 100,
		// a fill as 0.20.
		string value = text != null ? text.text : slider != null ? slider.value + " of " + slider.maxValue : image != null ? image.fillAmount.ToString("0.00") : null;
		Console.WriteLine(indent + obj.name + (value != null ? ": " + value : ""));
		foreach (Transform child in t)
			Print(child, indent + "  ");
	}

	static GameObject Add(string name, Transform parent = null)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		return obj;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Add(name, parent).AddComponent<T>();
	}

	static GameObject AddButton(string name, Transform parent, Action onClick)
	{
		Button button = Add<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button.gameObject;
	}

	static GameObject AddPurchase(string item, string key, Transform parent)
	{
		IAPSimplifier purchase = Add<Button>(item, parent).gameObject.AddComponent<IAPSimplifier>();
		purchase.inAppItemName = item;
		purchase.inAppKey = key;
		return purchase.gameObject;
	}

	// 0: the objects kept across scenes and the consent panel (Policy 0, LoadingWaitTime 5).
	static void Consent()
	{
		// Builds run while the engine is not live, so values set here, like the click clip, are in
		// place before Load sends Awake.
		Add<ConsoliAds>("ConsoliAds");
		Add<PluginsInitialization>("PluginsInitialization");
		Add<Purchaser>("Purchaser");
		GameObject sound = Add("SoundManager1");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager1>().click = new AudioClip { name = "click" };
		Add<UserConsent>("UserConsent");
	}

	static void MainMenu()
	{
		Add<ModeSelection>("ModeSelection");
	}

	static void Levels()
	{
		Add<LevelSelection>("LevelSelection");
	}

	static void WeaponShop()
	{
		WeaponSelection shop = Add<WeaponSelection>("Shop");
		Transform s = shop.transform;
		shop.weaponContainer = Add("Weapons", s);
		for (int i = 0; i < 13; i++)
			Add("Weapon" + i, shop.weaponContainer.transform);
		shop.weaponPrice = new[] { 0, 100, 0, 250, 400, 0, 600, 800, 1000, 1500, 2000, 3000, 0 };
		shop.powerRange = new float[] { 10, 20, 30, 35, 40, 50, 55, 60, 70, 75, 80, 90, 100 };
		shop.buy = AddButton("Buy", s, shop.btnPurchase);
		shop.locked = Add("Locked", s);
		shop.btnShowRewardedVideo = AddButton("WatchToUnlock", s, shop.ShowRewardedVideo);

		shop.next = AddButton("Next", s, shop.Next);
		shop.btnUnlockAll = AddPurchase("UnlockAll", "unlock_all", s);
		shop.txt_weaponPrice = Add<Text>("Price", Add("PriceTag", s).transform);
		shop.txt_cash = Add<Text>("Cash", s);
		shop.txt_power = Add<Text>("Power", s);
		shop.rewardedVideoImage = Add("VideoImage", s);
		shop.remaingingRewardedVideos = Add<Text>("VideosLeft", shop.rewardedVideoImage.transform);
		shop.power = Add<Image>("PowerBar", s);
	}

	static void Gameplay()
	{
		Add<GameManager>("GameManager");
		UIManager ui = Add<UIManager>("UI");
		// The order fixes the GetChild indices below: 0 is HUD, 2 LevelComplete, 5 Objective.
		foreach (string panel in new[] { "HUD", "Pause", "LevelComplete", "Panel3", "Panel4", "Objective", "TimeUp", "TimeOver" })
			Add(panel, ui.transform);
		Transform hud = ui.transform.GetChild(0);
		ui.m_Timer = Add<Timer>("Timer", hud);
		ui.m_Timer.levelTime = new float[] { 60, 90, 120 };
		Add<Text>("Time", ui.m_Timer.transform);
		ui.rageSlider = Add<Slider>("RageSlider", hud);
		ui.removeAds = AddPurchase("RemoveAds", "remove_ads", hud).GetComponent<Button>();
		ui.levelCash = Add<Text>("LevelCash", ui.transform.GetChild(2));
		ui.totalCash = Add<Text>("TotalCash", ui.transform.GetChild(2));
		ui.objText = Add<Text>("ObjectiveText", ui.transform.GetChild(5));
		ui.house = Objectives("house");
		ui.classroom = Objectives("classroom");
		ui.office = Objectives("office");
	}

	static string[] Objectives(string place)
	{
		// Numbered from 1, so index 4 of office reads Level 5: wreck the office.
		return Enumerable.Range(1, 5).Select(level => "Level " + level + ": wreck the " + place).ToArray();
	}
}
