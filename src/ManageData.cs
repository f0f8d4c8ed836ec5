/*
 * Holds the game's saved progress: three maps of twelve levels each, the current map and level,
 * audio switches and a few counters. All of it is kept in PlayerPrefs under keys built from map
 * and level indices. Start runs InitData, which loads every key, or builds fresh progress and
 * saves it at once when the marker key is absent. Start then keeps the object alive across scene
 * loads. SaveData writes everything back and also runs on destroy. UnlockLevel changes level
 * states in memory only, and they persist on the next SaveData.
 */
using System;
using UnityEngine;

public class ManageData : MonoBehaviour
{
	/// <summary>
	/// Per-level record. CurrentScore is the only field that is neither loaded nor saved. Star
	/// values are summed into each map's stored star count.
	/// </summary>
	public class LevelData
	{
		public string LevelName;
		public int Type;
		public int State;
		public int BestScore;
		public int CurrentScore;
		public int Star;
	}
	/// <summary>
	/// Per-map record. The constructor always fills LD with twelve fresh LevelData objects, and the
	/// load and default loops write into those objects instead of allocating their own.
	/// </summary>
	public class MapData
	{
		public int MapType;
		public int StarTotal;
		public int StarGet;
		public int MapState;
		public LevelData[] LD;
		public MapData ()
		{
			this.LD = new LevelData[12];
			for (int i = 0; i < 12; i++) {
				this.LD [i] = new LevelData ();
			}
		}
	}
	public int CurrentMap;
	public int CurrentLevel;
	/// <summary>
	/// The three entries stay null until InitData runs from Start.
	/// </summary>
	public MapData[] Map = new MapData[3];
	/// <summary>
	/// A load overwrites this with the stored TotalStar key, which SaveData fills with the sum of
	/// earned stars rather than with this field.
	/// </summary>
	public int TotalStar = 108;
	public int EnableMusic = 1;
	public int EnableSound = 1;
	public int FoodType = 1;
	public int RateCount;
	public int bRate = 1;
	/// <summary>
	/// Frame interval for the forced collection in Update. A value of zero would make the modulo
	/// throw.
	/// </summary>
	public int frameFreq = 30;
	private void Awake ()
	{
	}
	private void Start ()
	{
		this.InitData ();
		// Keeps this object and its progress alive when Application.LoadLevel swaps scenes.
		DontDestroyOnLoad (this);
		if (this.CurrentMap >= 3) {
			this.CurrentMap = 0;
		}
	}
	private void InitData ()
	{
		this.Map [0] = new MapData ();
		this.Map [1] = new MapData ();
		this.Map [2] = new MapData ();
		// Every SaveData writes the marker key first, so its presence means a full save exists.
		// Keys follow DinoMapData_<map>_LD_<level>_<field>; for example, the star count of map 1,
		// level 4 is DinoMapData_1_LD_4_Star.
		if (PlayerPrefs.HasKey ("DinoMapData")) {
			for (int i = 0; i < 3; i++) {
				this.Map [i].MapType = PlayerPrefs.GetInt ("DinoMapData_" + i + "_MapType");
				this.Map [i].StarTotal = PlayerPrefs.GetInt ("DinoMapData_" + i + "_StarTotal");
				this.Map [i].StarGet = PlayerPrefs.GetInt ("DinoMapData_" + i + "_StarGet");
				this.Map [i].MapState = PlayerPrefs.GetInt ("DinoMapData_" + i + "_MapState");
				for (int j = 0; j < 12; j++) {
					this.Map [i].LD [j].Type = PlayerPrefs.GetInt ("DinoMapData_" + i + "_LD_" + j + "_Type");
					this.Map [i].LD [j].Star = PlayerPrefs.GetInt ("DinoMapData_" + i + "_LD_" + j + "_Star");
					this.Map [i].LD [j].BestScore = PlayerPrefs.GetInt ("DinoMapData_" + i + "_LD_" + j + "_BestScore");
					this.Map [i].LD [j].State = PlayerPrefs.GetInt ("DinoMapData_" + i + "_LD_" + j + "_State");
					this.Map [i].LD [j].LevelName = PlayerPrefs.GetString ("DinoMapData_" + i + "_LD_" + j + "_LevelName");
				}
			}
			this.CurrentMap = PlayerPrefs.GetInt ("DinoMapData_CurrentMap");
			// A stored map index outside 0..2 is reset to the first map.
			if (this.CurrentMap < 0 || this.CurrentMap > 2) {
				this.CurrentMap = 0;
			}
			this.CurrentLevel = PlayerPrefs.GetInt ("DinoMapData_CurrentLevel");
			this.TotalStar = PlayerPrefs.GetInt ("DinoMapData_TotalStar");
			this.EnableMusic = PlayerPrefs.GetInt ("DinoMapData_EnableMusic");
			this.EnableSound = PlayerPrefs.GetInt ("DinoMapData_EnableSound");
			// Defaults here only matter for saves made before these keys existed; FoodType then
			// reads as the first food, 1.
			this.FoodType = PlayerPrefs.GetInt ("DinoMapData_FoodType", 1);
			this.RateCount = PlayerPrefs.GetInt ("DinoMapData_RateCount", 0);
			this.bRate = PlayerPrefs.GetInt ("DinoMapData_bRate", 1);
		} else {
			// Fresh progress: each map gets 36 possible stars, only map 0 starts with MapState 2,
			// and only its first three levels start with State 1.
			this.bRate = 1;
			print ("Go To NoKey");
			for (int i = 0; i < 3; i++) {
				this.Map [i].MapType = i;
				this.Map [i].StarTotal = 36;
				this.Map [i].StarGet = 0;
				if (i == 0) {
					this.Map [i].MapState = 2;
				} else {
					this.Map [i].MapState = 0;
				}
				for (int j = 0; j < 12; j++) {
					// Level names count across maps from 1. For example, map 1, slot 4 gives
					// 1*12+4+1 = 17 and the name sce17.
					int levelNumber = i * 12 + j + 1;
					this.Map [i].LD [j].LevelName = "sce" + levelNumber;
					this.Map [i].LD [j].Type = i;
					this.Map [i].LD [j].BestScore = 0;
					this.Map [i].LD [j].Star = 0;
					if (i == 0 && (j == 0 || j == 1 || j == 2)) {
						this.Map [i].LD [j].State = 1;
					} else {
						this.Map [i].LD [j].State = 0;
					}
				}
			}
			// Saving here writes the marker, so the next launch takes the load branch.
			this.SaveData ();
		}
	}
	private void Update ()
	{
		// Forces a full garbage collection every frameFreq frames, for example on every 30th frame
		// with the default.
		if (Time.frameCount % this.frameFreq == 0) {
			System.GC.Collect ();
		}
	}
	private void OnDestroy ()
	{
		this.SaveData ();
	}
	public void SaveData ()
	{
		// Star counts are recomputed from the levels rather than taken from StarGet or TotalStar.
		// Only the stored values change; the Map[i].StarGet fields keep their loaded values.
		int totalStar = 0;
		PlayerPrefs.SetInt ("DinoMapData", 1);
		for (int i = 0; i < 3; i++) {
			int mapStar = 0;
			PlayerPrefs.SetInt ("DinoMapData_" + i + "_MapType", this.Map [i].MapType);
			PlayerPrefs.SetInt ("DinoMapData_" + i + "_StarTotal", this.Map [i].StarTotal);
			PlayerPrefs.SetInt ("DinoMapData_" + i + "_MapState", this.Map [i].MapState);
			for (int j = 0; j < 12; j++) {
				mapStar += this.Map [i].LD [j].Star;
				PlayerPrefs.SetInt ("DinoMapData_" + i + "_LD_" + j + "_Type", this.Map [i].LD [j].Type);
				PlayerPrefs.SetInt ("DinoMapData_" + i + "_LD_" + j + "_Star", this.Map [i].LD [j].Star);
				PlayerPrefs.SetInt ("DinoMapData_" + i + "_LD_" + j + "_BestScore", this.Map [i].LD [j].BestScore);
				PlayerPrefs.SetInt ("DinoMapData_" + i + "_LD_" + j + "_State", this.Map [i].LD [j].State);
				PlayerPrefs.SetString ("DinoMapData_" + i + "_LD_" + j + "_LevelName", this.Map [i].LD [j].LevelName);
			}
			totalStar += mapStar;
			PlayerPrefs.SetInt ("DinoMapData_" + i + "_StarGet", mapStar);
		}
		// A map index of 3 or more is reset to 0 before it is stored.
		if (this.CurrentMap >= 3) {
			this.CurrentMap = 0;
		}
		PlayerPrefs.SetInt ("DinoMapData_CurrentMap", this.CurrentMap);
		PlayerPrefs.SetInt ("DinoMapData_CurrentLevel", this.CurrentLevel);
		PlayerPrefs.SetInt ("DinoMapData_TotalStar", totalStar);
		PlayerPrefs.SetInt ("DinoMapData_EnableMusic", this.EnableMusic);
		PlayerPrefs.SetInt ("DinoMapData_EnableSound", this.EnableSound);
		PlayerPrefs.SetInt ("DinoMapData_FoodType", this.FoodType);
		PlayerPrefs.SetInt ("DinoMapData_RateCount", this.RateCount);
		PlayerPrefs.SetInt ("DinoMapData_bRate", this.bRate);
	}
	/// <summary>
	/// Keeps up to three open levels without stars on a map. It counts levels with State 1 and no
	/// stars, then opens locked levels (State 0) from index onward until that count would reach
	/// three or the map ends. For example, one such open level gives toOpen = 2, so the next two
	/// locked levels at or after index open. A mapindex of 3 or more does nothing.
	/// </summary>
	public void UnlockLevel (int mapindex, int index)
	{
		int openCount = 0;
		if (mapindex < 3) {
			for (int i = 0; i < 12; i++) {
				if (this.Map [mapindex].LD [i].State == 1 && this.Map [mapindex].LD [i].Star == 0) {
					openCount++;
				}
			}
			int toOpen = 3 - openCount;
			if (toOpen > 0) {
				for (int i = index; i < 12; i++) {
					if (this.Map [mapindex].LD [i].State == 0) {
						this.Map [mapindex].LD [i].State = 1;
						toOpen--;
						if (toOpen == 0) {
							break;
						}
					}
				}
			}
		}
	}
}
