/*
 * Saves game settings and per-account progress as ES2 key-value entries, and maps fixed object
 * names to integers. MyLoadSaveDelete checks that a key exists before loading it, so a missing key
 * yields a default instead of a load. Account fields are stored under the account name plus "/"
 * plus a field suffix. SaveNewAccountData and SaveOldAccountData write the same seven suffixes,
 * the Load methods read them, and DeleteAccountData removes them. LoadItemCountAndCostList and
 * LoadConfigStage skip the existence check, so SaveItemCountAndCost and SaveConfigStage must run
 * first. MyStringToNumber returns 0 for any name it does not list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using MyDataStorage;

#region Load - Save - Delete Data

namespace MyDataStorage {
	public class MyLoadSaveDelete {
		#region Music Effects Sound
		/// <summary>
		/// The first call finds no key, saves true and returns true, so later calls read the stored
		/// value and effects sound starts on.
		/// </summary>
		public bool LoadEffectsSound() {
			if (ES2.Exists ("isEffectsSound")) {
				return ES2.Load<bool> ("isEffectsSound");
			} else {
				SaveEffectsSound (true);
				return true;
			}
		}

		public void SaveEffectsSound(bool isOn) {
			ES2.Save (isOn, "isEffectsSound");
		}
		#endregion

		#region Music Back Ground Sound
		/// <summary>
		/// Uses the same pattern as the effects flag: a missing key is saved as true and true is
		/// returned.
		/// </summary>
		public bool LoadBackGroundSound() {
			if (ES2.Exists ("isBackGroundSound")) {
				return ES2.Load<bool> ("isBackGroundSound");
			} else {
				SaveBackGroundSound (true);
				return true;
			}
		}

		public void SaveBackGroundSound(bool isOn) {
			ES2.Save (isOn, "isBackGroundSound");
		}
		#endregion

		#region Delete Sound
		/// <summary>
		/// Once the key is removed, the next LoadEffectsSound writes true again.
		/// </summary>
		public void DeleteEffectsSound() {
			ES2.Delete ("isEffectsSound");
		}

		public void DeleteBackGroundSound() {
			ES2.Delete ("isBackGroundSound");
		}
		#endregion

		#region Load Account List - Current Account Name
		/// <summary>
		/// A missing list gives a new empty list, so callers can add to it and pass it to
		/// SaveAccountToList.
		/// </summary>
		public List<string> LoadAccountList() {
			if (ES2.Exists ("accountNameList")) {
				return ES2.LoadList<string> ("accountNameList");
			} else {
				return new List<string> ();
			}
		}

		/// <summary>
		/// With no saved current account, this returns a fixed fallback name and writes nothing.
		/// </summary>
		public string LoadCurrentAccount() {
			if (ES2.Exists ("currentAccountName")) {
				return ES2.Load<string> ("currentAccountName");
			} else {
				return "tae";
			}
		}
		#endregion

		#region Load IsMenu Boolean
		/// <summary>
		/// Unlike the sound loaders, a missing key returns false without saving it.
		/// </summary>
		public bool LoadIsMenuBoolean() {
			if (ES2.Exists ("isMenuBoolean")) {
				return ES2.Load<bool> ("isMenuBoolean");
			} else {
				return false;
			}
		}

		public void SaveIsMenuBoolean(bool isMenu) {
			ES2.Save (isMenu, "isMenuBoolean");
		}

		public void DeleteIsMenuBoolean() {
			ES2.Delete ("isMenuBoolean");
		}
		#endregion

		#region Load Account Data
		/// <summary>
		/// The key is the account name, a slash and the field. For account "p1" the key is
		/// "p1/totalSweets". A missing key returns 0 and nothing is written.
		/// </summary>
		public int LoadTotalSweets(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"totalSweets")) {
				return ES2.Load<int> (currentAccountData+"/"+"totalSweets");
			} else {
				return 0;
			}
		}

		public int LoadTotalScore(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"totalScore")) {
				return ES2.Load<int> (currentAccountData+"/"+"totalScore");
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Both level fields fall back to 1 rather than 0, the same start value SaveNewAccountData
		/// writes.
		/// </summary>
		public int LoadLevelCurrent(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"levelCurrent")) {
				return ES2.Load<int> (currentAccountData+"/"+"levelCurrent");
			} else {
				return 1;
			}
		}

		public int LoadLevelAchieved(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"levelAchieved")) {
				return ES2.Load<int> (currentAccountData+"/"+"levelAchieved");
			} else {
				return 1;
			}
		}

		/// <summary>
		/// A stored list shorter than six is padded with 1s up to six entries, so indexes 0 to 5
		/// are always valid. For example, [3,2,1,1] becomes [3,2,1,1,1,1]. The padded list is only
		/// returned, not saved back. A list of six or more entries is returned unchanged.
		/// </summary>
		public List<int> LoadAbilityData(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"abilityData")) {
				// for saving new version
				List<int> holder = ES2.LoadList<int> (currentAccountData + "/" + "abilityData");
				if (holder.Count < 6) {
					for (int count = holder.Count; count < 6; count++) {
						holder.Add (1);
					}
				}
				return holder;
			} else {
				return new List<int> (){ 1, 1, 1, 1, 1, 1 };
			}
		}

		/// <summary>
		/// A missing key yields 78 zeros, the same length SaveNewAccountData writes. A stored list
		/// is returned without any length check.
		/// </summary>
		public List<int> LoadScoreData(string currentAccountData){
			if (ES2.Exists (currentAccountData+"/"+"scoreData")) {
				return ES2.LoadList<int> (currentAccountData+"/"+"scoreData");
			} else {
				List<int> holder = new List<int> ();
				for (int count = 0; count < 78; count++) {
					holder.Add (0);
				}
				return holder;
			}
		}

		/// <summary>
		/// Falls back to 78 zeros just as LoadScoreData does.
		/// </summary>
		public List<int> LoadStarData(string currentAccountData) {
			if (ES2.Exists (currentAccountData+"/"+"starData")) {
				return ES2.LoadList<int> (currentAccountData+"/"+"starData");
			} else {
				List<int> holder = new List<int> ();
				for (int count = 0; count < 78; count++) {
					holder.Add (0);
				}
				return holder;
			}
		}
		#endregion

		#region Save Account List _ Current Account Name
		public void SaveAccountToList(List<string> accountNames) {
			ES2.Save (accountNames, "accountNameList");
		}

		public void SaveCurrentAccount(string currentAccount) {
			ES2.Save (currentAccount, "currentAccountName");
		}
		#endregion

		#region Save Account Data
		/// <summary>
		/// Every value written here matches the fallback the matching Load method gives for a
		/// missing key. A new account therefore reads the same whether or not this has run.
		/// </summary>
		public void SaveNewAccountData(string newAccount) {
			int totalSweets = 0;
			int totalScore = 0;
			int levelCurrent = 1;
			int levelAchieved = 1;
			List<int> abilityData = new List<int> (){ 1, 1, 1, 1, 1, 1 };
			List<int> scoreData = new List<int> ();
			for (int count = 0; count < 78; count++) {
				scoreData.Add (0);
			}
			ES2.Save (totalSweets, newAccount + "/" + "totalSweets");
			ES2.Save (totalScore, newAccount + "/" + "totalScore");
			ES2.Save (levelCurrent, newAccount + "/" + "levelCurrent");
			ES2.Save (levelAchieved, newAccount + "/" + "levelAchieved");
			ES2.Save (abilityData, newAccount + "/" + "abilityData");
			ES2.Save (scoreData, newAccount + "/" + "scoreData");
			// Star data is saved from the same 78-zero list as score data.
			ES2.Save (scoreData, newAccount + "/" + "starData");
		}

		/// <summary>
		/// Overwrites only the ability entry and leaves the other six account keys as they are.
		/// </summary>
		public void SaveOldAbilityData(string oldAccount, List<int> abilityData) {
			ES2.Save (abilityData, oldAccount + "/" + "abilityData");
		}

		/// <summary>
		/// Overwrites all seven account keys at once. The three lists are positional, so swapping
		/// scoreData and starData would store each under the other's key.
		/// </summary>
		public void SaveOldAccountData(string oldAccount, 
			int totalSweets, int totalScore, int levelCurrent, int levelAchieved, 
			List<int> abilityData, List<int> scoreData, List<int> starData) {
			ES2.Save (totalSweets, oldAccount + "/" + "totalSweets");
			ES2.Save (totalScore, oldAccount + "/" + "totalScore");
			ES2.Save (levelCurrent, oldAccount + "/" + "levelCurrent");
			ES2.Save (levelAchieved, oldAccount + "/" + "levelAchieved");
			ES2.Save (abilityData, oldAccount + "/" + "abilityData");
			ES2.Save (scoreData, oldAccount + "/" + "scoreData");
			ES2.Save (starData, oldAccount + "/" + "starData");
		}

		public void SaveTotalSweets(string oldAccount, int totalSweets) {
			ES2.Save (totalSweets, oldAccount + "/" + "totalSweets");
		}
		#endregion

		#region Free Feature
		/// <summary>
		/// The second argument only lets the compiler infer T, and its value is never read. The
		/// cast throws InvalidCastException when obj cannot convert to T.
		/// </summary>
		private static T Cast<T>(object obj, T type)
		{
			return (T)obj;
		}
		#endregion

		#region Delete Account
		/// <summary>
		/// Deletes the seven data keys first, then updates the account list and the current
		/// account.
		/// </summary>
		public void DeleteAccount(string account) {
			DeleteAccountData (account);
			DeleteAccountToList (account);
		}

		/// <summary>
		/// Removes the same seven suffixes SaveNewAccountData writes. It changes neither the
		/// account list nor the current account.
		/// </summary>
		public void DeleteAccountData(string account) {
			ES2.Delete (account + "/" + "totalSweets");
			ES2.Delete (account + "/" + "totalScore");
			ES2.Delete (account + "/" + "levelCurrent");
			ES2.Delete (account + "/" + "levelAchieved");
			ES2.Delete (account + "/" + "abilityData");
			ES2.Delete (account + "/" + "scoreData");
			ES2.Delete (account + "/" + "starData");
		}

		/// <summary>
		/// Loads the list, removes the name and saves the list back even when nothing changed. The
		/// current account is then reset to the first remaining name, whichever account was current
		/// before. When no names remain, the current-account key is deleted, so LoadCurrentAccount
		/// falls back.
		/// </summary>
		public void DeleteAccountToList(string account) {
			List<string> accountList = LoadAccountList ();
			// List.Remove drops only the first match, so a duplicated name stays in the list once
			// more.
			if (accountList.IndexOf (account) != -1) {
				accountList.Remove (account);
			}
			SaveAccountToList (accountList);
			if (accountList.Count > 0) {
				SaveCurrentAccount (accountList [0]);
			} else {
				DeleteCurrentAccount ();
			}
		}

		public void DeleteCurrentAccount() {
			ES2.Delete ("currentAccountName");
		}
		#endregion

		#region Item Count And Cost
		/// <summary>
		/// Writes six price tables. Their order here matches the indexes of
		/// LoadItemCountAndCostList, from 0 for boots speed up to 5 for spinneret duration. The
		/// boots table has five entries and each other table has seven.
		/// </summary>
		public void SaveItemCountAndCost() {
			List<int> speedUp = new List<int> () {
				100, 200, 400, 600, 800
			};
			List<int> boomCountFly = new List<int>() {
				100, 200, 400, 700, 1000, 1500, 2000
			};
			List<int> boomRangeFly = new List<int>() {
				100, 200, 400, 700, 1000, 1500, 2000
			};
			List<int> hogCountTrapBugLeg = new List<int>() {
				100, 200, 300, 400, 500, 1000, 1500
			};
			List<int> silkCountSpinneret = new List<int>() {
				100, 200, 300, 400, 500, 750, 1000
			};
			List<int> silkDurationSpinneret = new List<int> () {
				100, 200, 300, 400, 500, 750, 1000
			};
			ES2.Save (speedUp, "itemCost/boots/speed");
			ES2.Save (boomCountFly, "itemCost/flyBomb/max");
			ES2.Save (boomRangeFly, "itemCost/flyBomb/range");
			ES2.Save (hogCountTrapBugLeg, "itemCost/trapBugLeg/max");
			ES2.Save (silkCountSpinneret, "itemCost/spinneret/max");
			ES2.Save (silkDurationSpinneret, "itemCost/spinneret/duration");
		}

		/// <summary>
		/// Writes six stage lists under configStage001 to configStage006. The row comments group
		/// entries by row, and the code here does not read the integers themselves.
		/// </summary>
		public void SaveConfigStage(){
			List<int> stage001 = new List<int> () {
				// row 1
				11011, 11011, 
				// row 2
				11013, 11013, 
				// row 3
				11017, 11017, 13013, 13013, 
				// row 4
				13019, 13019, 13019, 13021, 13021
			};
			List<int> stage002 = new List<int> () {
				// row 1
				11011, 
				// row 2
				11013, 
				// row 3
				11017, 13013,
				// row 4
				13019, 13019, 13021, 13021,
				// row 5
				15015, 15015, 15017, 15017, 15025
			};
			List<int> stage003 = new List<int> () {
				// row 1
				11017, 
				// row 2
				13013,
				// row 3
				13019, 13021,
				// row 4
				15015, 15015, 15017, 15017,
				// row 5
				15025, 15025, 17017, 17017,
				// row 6
				17021
			};
			List<int> stage004 = new List<int> () {
				// row 1
				13019, 
				// row 2
				13021,
				// row 3
				15015, 15017,
				// row 4
				15025, 15025, 17017, 17017,
				// row 5
				17021, 17021, 17023, 17023,
				// row 6
				19019
			};
			List<int> stage005 = new List<int> () {
				// row 1
				15015, 
				// row 2
				15017,
				// row 3
				15025, 17017,
				// row 4
				17021, 17021, 17023, 17023,
				// row 5
				19015, 19015, 19019, 19019,
				// row 6
				21017
			};
			List<int> stage006 = new List<int> () {
				// row 1
				17017, 
				// row 2
				17021,
				// row 3
				17023, 17023,
				// row 4
				19015, 19015, 19019, 19019,
				// row 5
				21017, 21017, 21021, 21021, 21025
			};
			ES2.Save (stage001, "configStage001");
			ES2.Save (stage002, "configStage002");
			ES2.Save (stage003, "configStage003");
			ES2.Save (stage004, "configStage004");
			ES2.Save (stage005, "configStage005");
			ES2.Save (stage006, "configStage006");
		}

		/// <summary>
		/// Index 0 loads configStage001, and so on up to index 5 for configStage006. Any other
		/// index returns the new empty list. There is no existence check, so SaveConfigStage must
		/// have run first.
		/// </summary>
		public List<int> LoadConfigStage(int stageIndex) {
			List<int> holder = new List<int> ();
			switch (stageIndex) {
				case 0 :
					holder = ES2.LoadList<int> ("configStage001");
					break;
				case 1 :
					holder = ES2.LoadList<int> ("configStage002");
					break;
				case 2 :
					holder = ES2.LoadList<int> ("configStage003");
					break;
				case 3 :
					holder = ES2.LoadList<int> ("configStage004");
					break;
				case 4 :
					holder = ES2.LoadList<int> ("configStage005");
					break;
				case 5 :
					holder = ES2.LoadList<int> ("configStage006");
					break;
			default:
				break;
			}
			return holder;
		}

		/// <summary>
		/// Indexes 0 to 5 choose one of the six itemCost keys saved by SaveItemCountAndCost, and
		/// any other index returns an empty list. There is no existence check here either.
		/// </summary>
		public List<int> LoadItemCountAndCostList(int itemIndex) {
			List<int> holder = new List<int>();
			switch(itemIndex) {
				case 0 : 
					holder = ES2.LoadList<int> ("itemCost/boots/speed");
					break;
				case 1 : 
					holder = ES2.LoadList<int> ("itemCost/flyBomb/max");
					break;
				case 2 : 
					holder = ES2.LoadList<int> ("itemCost/flyBomb/range");
					break;
				case 3 : 
					holder = ES2.LoadList<int> ("itemCost/trapBugLeg/max");
					break;
				case 4 : 
					holder = ES2.LoadList<int> ("itemCost/spinneret/max");
					break;
				case 5 : 
					holder = ES2.LoadList<int> ("itemCost/spinneret/duration");
					break;
				default :
					break;
			}
			return holder;
		}
		#endregion
	}
}
#endregion

#region String To Number
namespace MyDataStorage {
	public class MyStringToNumber {
		/// <summary>
		/// The match is exact and case-sensitive: "Stage000" to "Stage010" map to 0 to 10. Any
		/// other name, such as "Stage011", also returns 0, the same as "Stage000".
		/// </summary>
		public int GetStageNumber(string name) {
			int answer = 0;
			switch (name) {
				case "Stage000" :
					answer = 0;
					break;
				case "Stage001" :
					answer = 1;
					break;
				case "Stage002" :
					answer = 2;
					break;
				case "Stage003" :
					answer = 3;
					break;
				case "Stage004" :
					answer = 4;
					break;
				case "Stage005" :
					answer = 5;
					break;
				case "Stage006" :
					answer = 6;
					break;
				case "Stage007" :
					answer = 7;
					break;
				case "Stage008" :
					answer = 8;
					break;
				case "Stage009" :
					answer = 9;
					break;
				case "Stage010" :
					answer = 10;
					break;
				default :
					break;
			}
			return answer;
		}

		/// <summary>
		/// "Img Btn000" to "Img Btn013" map to 0 to 13, with the space required. Any other name
		/// returns 0, the same as "Img Btn000".
		/// </summary>
		public int GetLevelNumber(string name) {
			int answer = 0;
			switch (name) {
				case "Img Btn000" :
					answer = 0;
					break;
				case "Img Btn001" :
					answer = 1;
					break;
				case "Img Btn002" :
					answer = 2;
					break;
				case "Img Btn003" :
					answer = 3;
					break;
				case "Img Btn004" :
					answer = 4;
					break;
				case "Img Btn005" :
					answer = 5;
					break;
				case "Img Btn006" :
					answer = 6;
					break;
				case "Img Btn007" :
					answer = 7;
					break;
				case "Img Btn008" :
					answer = 8;
					break;
				case "Img Btn009" :
					answer = 9;
					break;
				case "Img Btn010" :
					answer = 10;
					break;
				case "Img Btn011" :
					answer = 11;
					break;
				case "Img Btn012" :
					answer = 12;
					break;
				case "Img Btn013" :
					answer = 13;
					break;
				default :
					break;
			}
			return answer;
		}
	}
}
#endregion
