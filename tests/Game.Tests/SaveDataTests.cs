/*
 * Tests the save store, account handling, account-name parsing and the game's start-up read of the
 * saved account. Each test works against its own temporary save folder. The constructor resets the
 * simulation, creates that folder and makes it Application.persistentDataPath. Dispose resets
 * again and deletes the folder with everything the test wrote. xUnit builds a new instance for
 * each test, so every test starts with no saved keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyDataStorage;
using UnityEngine;
using Xunit;

// MyLoadSaveDelete and MyStringToNumber through their public calls, each test on a fresh save folder.
public class SaveDataTests : IDisposable
{
	/// <summary>
	/// The seven keys kept for each account, stored as "name/field", for example "bob/starData";
	/// tests check them with ES2.Exists after saving and after deleting.
	/// </summary>
	static readonly string[] Fields = { "totalSweets", "totalScore", "levelCurrent", "levelAchieved", "abilityData", "scoreData", "starData" };

	/// <summary>
	/// A GUID in "N" format (32 hex digits, no dashes) keeps concurrent or repeated runs from
	/// sharing a folder.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "SaveDataTests-" + Guid.NewGuid().ToString("N"));
	readonly MyLoadSaveDelete save = new MyLoadSaveDelete();

	public SaveDataTests()
	{
		Simulation.Reset();
		Directory.CreateDirectory(dir);
		// Points Unity's per-user save location at the fresh folder for this test only.
		Application.persistentDataPath = dir;
	}

	public void Dispose()
	{
		Simulation.Reset();
		// The recursive delete removes every file the test wrote; without it a later test could
		// read stale keys.
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Returns count copies of value, used for the six-entry ability lists and the 78-entry score
	/// and star lists.
	/// </summary>
	static List<int> Repeat(int value, int count)
	{
		return Enumerable.Repeat(value, count).ToList();
	}

	void SaveAccount(string name, int sweets, int score, int level, int achieved, List<int> abilities)
	{
		// Stores the score itself in all 78 score slots and 3 in all 78 star slots, so loads can
		// be compared against Repeat(score, 78) and Repeat(3, 78).
		save.SaveOldAccountData(name, sweets, score, level, achieved, abilities, Repeat(score, 78), Repeat(3, 78));
	}

	[Fact]
	public void SoundSettingsDefaultToOnSaveThatDefaultAndCanBeSavedAndDeleted()
	{
		// With nothing saved, both loads return true and also write that default, which is why
		// both keys exist right afterwards.
		Assert.True(save.LoadEffectsSound());
		Assert.True(save.LoadBackGroundSound());
		Assert.True(ES2.Exists("isEffectsSound") && ES2.Exists("isBackGroundSound"));

		// Setting one sound flag leaves the other unchanged.
		save.SaveEffectsSound(false);
		Assert.False(save.LoadEffectsSound());
		Assert.True(save.LoadBackGroundSound());
		save.SaveBackGroundSound(false);
		Assert.False(save.LoadBackGroundSound());

		// Once deleted, both keys are gone and the loads fall back to true again.
		save.DeleteEffectsSound();
		save.DeleteBackGroundSound();
		Assert.False(ES2.Exists("isEffectsSound") || ES2.Exists("isBackGroundSound"));
		Assert.True(save.LoadEffectsSound() && save.LoadBackGroundSound());
	}

	[Fact]
	public void AccountsListCurrentNameNewDataOverwriteAndSweets()
	{
		// A fresh folder gives an empty account list and "tae" as the current account.
		Assert.Empty(save.LoadAccountList());
		Assert.Equal("tae", save.LoadCurrentAccount());

		save.SaveAccountToList(new List<string> { "alice", "bob" });
		save.SaveCurrentAccount("bob");
		Assert.Equal(new[] { "alice", "bob" }, save.LoadAccountList());
		Assert.Equal("bob", save.LoadCurrentAccount());

		// An old account is overwritten as given ...
		SaveAccount("bob", 250, 1234, 5, 6, new List<int> { 2, 3, 4, 5, 6, 7 });
		Assert.Equal(new[] { 250, 1234, 5, 6 }, new[] { save.LoadTotalSweets("bob"), save.LoadTotalScore("bob"), save.LoadLevelCurrent("bob"), save.LoadLevelAchieved("bob") });
		Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, save.LoadAbilityData("bob"));
		Assert.Equal(Repeat(1234, 78), save.LoadScoreData("bob"));
		Assert.Equal(Repeat(3, 78), save.LoadStarData("bob"));
		// ... the total sweets alone ...
		save.SaveTotalSweets("bob", 40);
		Assert.Equal(40, save.LoadTotalSweets("bob"));
		Assert.Equal(1234, save.LoadTotalScore("bob"));

		// ... and a new account writes the starting values over all seven keys.
		save.SaveNewAccountData("bob");
		// The starting values are sweets 0, score 0, current and achieved level 1, six abilities
		// of 1, and 78 zero scores and stars.
		Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { save.LoadTotalSweets("bob"), save.LoadTotalScore("bob"), save.LoadLevelCurrent("bob"), save.LoadLevelAchieved("bob") });
		Assert.Equal(Repeat(1, 6), save.LoadAbilityData("bob"));
		Assert.Equal(Repeat(0, 78), save.LoadScoreData("bob"));
		Assert.Equal(Repeat(0, 78), save.LoadStarData("bob"));
		Assert.All(Fields, f => Assert.True(ES2.Exists("bob/" + f)));
	}

	[Fact]
	public void AbilityDataShorterThanSixIsPaddedWithOnesLongerIsKept()
	{
		// An account that was never saved loads six abilities of 1.
		Assert.Equal(Repeat(1, 6), save.LoadAbilityData("alice"));
		// Five values come back with a sixth entry of 1 appended. Seven values come back
		// unchanged, so a load never returns fewer than six.
		save.SaveOldAbilityData("alice", new List<int> { 4, 3, 2, 5, 3 });
		Assert.Equal(new[] { 4, 3, 2, 5, 3, 1 }, save.LoadAbilityData("alice"));
		save.SaveOldAbilityData("alice", new List<int> { 2, 2, 2, 2, 2, 2, 9 });
		Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 9 }, save.LoadAbilityData("alice"));
	}

	[Fact]
	public void DeletingAnAccountRemovesItsKeysAndNameAndMovesTheCurrentAccount()
	{
		// All three accounts get the same data, so only the deleted one's keys should disappear.
		foreach (string name in new[] { "alice", "bob", "carol" }) {
			SaveAccount(name, 10, 20, 3, 4, Repeat(2, 6));
		}
		save.SaveAccountToList(new List<string> { "alice", "bob", "carol" });
		save.SaveCurrentAccount("carol");

		// Deleting an account that is not current still makes the first remaining name current.
		save.DeleteAccount("bob");
		Assert.All(Fields, f => Assert.False(ES2.Exists("bob/" + f)));
		Assert.All(Fields, f => Assert.True(ES2.Exists("alice/" + f)));
		Assert.Equal(new[] { "alice", "carol" }, save.LoadAccountList());
		Assert.Equal("alice", save.LoadCurrentAccount());

		// After alice goes, carol is first and becomes current. Deleting the last name empties the
		// list and the current account falls back to "tae".
		save.DeleteAccount("alice");
		Assert.Equal("carol", save.LoadCurrentAccount());
		save.DeleteAccount("carol");
		Assert.Empty(save.LoadAccountList());
		Assert.Equal("tae", save.LoadCurrentAccount());
	}

	[Fact]
	public void ItemCostsAndStageConfigAreReadBackByIndex()
	{
		// Cost lists are read by index 0 to 5: index 0 has five entries and the others seven.
		// Index 6 and -1 give an empty list rather than throwing.
		save.SaveItemCountAndCost();
		Assert.Equal(new[] { 100, 200, 400, 600, 800 }, save.LoadItemCountAndCostList(0));
		Assert.Equal(new[] { 100, 200, 400, 700, 1000, 1500, 2000 }, save.LoadItemCountAndCostList(1));
		Assert.Equal(new[] { 100, 200, 400, 700, 1000, 1500, 2000 }, save.LoadItemCountAndCostList(2));
		Assert.Equal(new[] { 100, 200, 300, 400, 500, 1000, 1500 }, save.LoadItemCountAndCostList(3));
		Assert.Equal(new[] { 100, 200, 300, 400, 500, 750, 1000 }, save.LoadItemCountAndCostList(4));
		Assert.Equal(new[] { 100, 200, 300, 400, 500, 750, 1000 }, save.LoadItemCountAndCostList(5));
		Assert.Empty(save.LoadItemCountAndCostList(6));
		Assert.Empty(save.LoadItemCountAndCostList(-1));

		// Every stage holds 13 codes; the first and last tell the six stages apart.
		save.SaveConfigStage();
		int[] first = { 11011, 11011, 11017, 13019, 15015, 17017 };
		int[] last = { 13021, 15025, 17021, 19019, 21017, 21025 };
		for (int i = 0; i < 6; i++) {
			List<int> stage = save.LoadConfigStage(i);
			Assert.Equal(13, stage.Count);
			Assert.Equal(first[i], stage[0]);
			Assert.Equal(last[i], stage[12]);
		}
		// Stage 1's first six codes show that repeats within a stage are kept, for example 13019
		// twice.
		Assert.Equal(new[] { 11011, 11013, 11017, 13013, 13019, 13019 }, save.LoadConfigStage(1).Take(6));
		Assert.Empty(save.LoadConfigStage(6));
		Assert.Empty(save.LoadConfigStage(-1));
	}

	[Fact]
	public void MenuFlagIsSavedLoadedDeletedAndQuittingSavesFalse()
	{
		// The flag reads false before it is saved and again after it is deleted.
		Assert.False(save.LoadIsMenuBoolean());
		save.SaveIsMenuBoolean(true);
		Assert.True(save.LoadIsMenuBoolean());
		save.DeleteIsMenuBoolean();
		Assert.False(save.LoadIsMenuBoolean());

		save.SaveIsMenuBoolean(true);
		// With a Holder_Instantiator in the scene, quitting writes false rather than deleting the
		// key, so the key still exists.
		new GameObject("Holder_Instantiator").AddComponent<Holder_Instantiator>();
		Simulation.Quit();
		Assert.False(save.LoadIsMenuBoolean());
		Assert.True(ES2.Exists("isMenuBoolean"));
	}

	[Fact]
	public void StageAndButtonNamesGiveTheirNumbersAndAnyOtherNameZero()
	{
		MyStringToNumber names = new MyStringToNumber();
		// "Stage" plus a three-digit number from 000 to 010 gives that number; "Img Btn" accepts
		// 000 to 013.
		for (int n = 0; n <= 10; n++) {
			Assert.Equal(n, names.GetStageNumber("Stage" + n.ToString("000")));
		}
		for (int n = 0; n <= 13; n++) {
			Assert.Equal(n, names.GetLevelNumber("Img Btn" + n.ToString("000")));
		}
		// A number past the range, wrong case, missing zero padding, a missing space, a trailing
		// space, an empty string and null all give 0 from both calls.
		foreach (string other in new[] { "Stage011", "stage001", "Stage1", "Img Btn014", "ImgBtn001", "Img Btn001 ", "", null }) {
			Assert.Equal(0, names.GetStageNumber(other));
			Assert.Equal(0, names.GetLevelNumber(other));
		}
	}

	[Fact]
	public void TheGameStartsWithTheSavedCurrentAccount()
	{
		save.SaveAccountToList(new List<string> { "alice", "bob" });
		save.SaveCurrentAccount("bob");
		SaveAccount("alice", 1, 1, 2, 2, Repeat(1, 6));
		SaveAccount("bob", 250, 1234, 5, 6, new List<int> { 2, 3, 4, 5, 6, 7 });

		// Seeding Unity's random generator makes the scene's random choices repeat on every run.
		UnityEngine.Random.seed = 1;
		Scene_Game.Load();
		// Half a second of simulated time lets the scene's start-up code read the saved current
		// account.
		Simulation.Advance(0.5f);

		MySingleton game = new MySingleton();
		Assert.Equal("bob", game.CurrentAccount);
		Assert.Equal(new[] { 5, 6, 250, 1234 }, new[] { game.LevelCurrent, game.LevelAchieved, game.TotalSweets, game.TotalScore });
		// The six ability entries map in order to boots speed, fly bomb max, fly bomb range, trap
		// bug leg max, spinneret max and spinneret duration.
		Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, new[] { game.BootsSpeed, game.FlyBombMax, game.FlyBombRange, game.TrapBugLegMax, game.SpinneretMax, game.SpinneretDuration });
		Assert.Equal(Repeat(1234, 78), game.ScoreData);
		Assert.Equal(Repeat(3, 78), game.StarData);
	}
}
