using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lives on "Localization" and is kept across scene loads. Reads the translations from
/// Resources/menuStrings.csv and Resources/dialogBoxStrings.csv: one row per menuKeys (or
/// dialogBoxKeys) value in that enum's order, the key first, then one column per language value in
/// that enum's order. A UILabel shows a menu text when its object is named after the menuKeys value.
/// </summary>
public class Localization_Script : MonoBehaviour {

	public static Localization_Script instance;

	public string[] menuStrings;
	public string[] dialogBoxStrings;

	string[][] menuTable;
	string[][] dialogBoxTable;

	void Awake () {
		Init();
	}

	public void Init(){
		instance = this;
		DontDestroyOnLoad(gameObject);
		menuTable = ReadTable("menuStrings");
		dialogBoxTable = ReadTable("dialogBoxStrings");
		SetStrings();
	}

	/// <summary>
	/// Fills the strings for GameControler_Script.currentLanugage and sets every active label that
	/// is named after a menu key.
	/// </summary>
	public void ChangeLanguage(){
		SetStrings();
		foreach(UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel))){
			SetLabel((UILabel)o);
		}
	}

	/// <summary>
	/// For a language just chosen: the menus are all switched on while their labels change, and the
	/// choice is saved.
	/// </summary>
	public void RechangeLanguage(){
		MenuSelect_Script menu = null;
		if(GameObject.Find("MenuGroup")){
			menu = GameObject.Find("MenuGroup").GetComponent<MenuSelect_Script>();
			menu.EnableAllMenusForTranslation();
		}
		ChangeLanguage();
		if(menu){
			menu.DisableSomeMenusAfterTranslation();
		}
		if(GameControler_Script.instance){
			GameControler_Script.instance.SaveData();
		}
	}

	public void ChangeExitGameText(Transform screen){ SetLabels(screen); }
	public void ChangeRemoveAdsScreenText(Transform screen){ SetLabels(screen); }
	public void ChangeVideoAdScreenText(Transform screen){ SetLabels(screen); }
	public void ChangeSettingsScreenText(Transform screen){ SetLabels(screen); }
	public void ChangeShopScreenText(Transform screen){ SetLabels(screen); }

	void SetStrings(){
		int column = 1 + (int)GameControler_Script.currentLanugage;
		menuStrings = Column(menuTable, column);
		dialogBoxStrings = Column(dialogBoxTable, column);
	}

	void SetLabels(Transform screen){
		UILabel label = screen.GetComponent<UILabel>();
		if(label){
			SetLabel(label);
		}
		foreach(Transform child in screen){
			SetLabels(child);
		}
	}

	void SetLabel(UILabel label){
		if(Enum.IsDefined(typeof(menuKeys), label.name)){
			label.text = menuStrings[(int)Enum.Parse(typeof(menuKeys), label.name)];
		}
	}

	static string[] Column(string[][] table, int column){
		string[] texts = new string[table.Length];
		for(int i = 0; i < table.Length; i++){
			texts[i] = table[i][column];
		}
		return texts;
	}

	/// <summary>
	/// Plain CSV: a field holding a comma or a quote is quoted, and a quote inside it is doubled.
	/// </summary>
	public static string[][] ReadTable(string resource){
		List<string[]> rows = new List<string[]>();
		foreach(string line in ((TextAsset)Resources.Load(resource)).text.Split('\n')){
			if(line.Trim() == ""){
				continue;
			}
			List<string> fields = new List<string>();
			string field = "";
			bool quoted = false;
			for(int i = 0; i < line.Length; i++){
				char c = line[i];
				if(quoted){
					if(c == '"' && i + 1 < line.Length && line[i + 1] == '"'){ field += '"'; i++; }
					else if(c == '"'){ quoted = false; }
					else{ field += c; }
				}else if(c == '"'){ quoted = true; }
				else if(c == ','){ fields.Add(field); field = ""; }
				else if(c != '\r'){ field += c; }
			}
			fields.Add(field);
			rows.Add(fields.ToArray());
		}
		return rows.ToArray();
	}
}
