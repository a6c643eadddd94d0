/*
 * Builds the current level as a coroutine from loaded level data. It sizes the path grid and flips
 * the flat map list's row order. It then walks the cells, spawning ants and blocks by cell code
 * and queueing hard-block meshes. Next it scatters loose sweets, shuffles blockList and antList,
 * and hands the exit hole and sweets to blocks first, then ants, then a loose fallback exit.
 * Finally it bakes the hard blocks, updates the enemy counters on mySingleton and clears the spawn
 * lists and flags. It yields WaitForFixedUpdate at intervals so spawning spreads over several
 * physics steps.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;


public partial class Holder_Instantiator : MonoBehaviour {

	/// <summary>
	/// Run through StartCoroutine; the level is only complete, and isSpawning false, once the final
	/// steps after the last yield have run.
	/// </summary>
	private IEnumerator SpawnLevel() {
		// Empties the per-type fresh lists so this run starts from nothing; of these, only
		// freshHardBlock is filled and then baked in this method.
		freshAntArmy.Clear();
		freshAntBigHead.Clear();
		freshAntBlack.Clear();
		freshAntBullet.Clear();
		freshAntCrazy.Clear();
		freshAntFire.Clear();
		freshAntGhost.Clear();
		freshAntHoneyPot.Clear();
		freshAntLeafCutter.Clear();
		freshAntLemon.Clear();
		freshAntOdor.Clear();
		freshAntPharaoh.Clear();
		freshAntSlaveMaster.Clear();
		freshHardBlock.Clear();
		freshSoftBlockAlpha.Clear();
		freshSoftBlockAlphaJpeg.Clear();
		freshSoftBlockJpeg.Clear();

		// The anonymous object gives Cast the shape to read: map cell codes, three sweets count
		// lists indexed 0 to 3, the timer and the grid size.
		var levelInfo = Cast(myLevelData.LoadLevelInfo(mySingleton.LevelCurrent), new {
			MapDataList = new List<int>(),
			SweetsBlocksList = new List<int>(),
			SweetsAntsList = new List<int>(),
			MapTimer = 0,
			MapDimensionRow = 0,
			MapDimensionCol = 0,
			SweetsLitterList = new List<int>()
		});

		timerMax = levelInfo.MapTimer;
		// One cell per map entry, so a 9 by 13 map gives 117.
		maxThings = levelInfo.MapDimensionRow * levelInfo.MapDimensionCol;
		pathGrid = mySingleton.GetPathGridComponent();
		pathGrid.SetRowAndColThenReAwakePathGrid(levelInfo.MapDimensionRow, levelInfo.MapDimensionCol);

		// Reversing the whole list and then each row of MapDimensionCol entries flips the row
		// order but keeps each row left to right: with 3 columns, a b c d e f becomes f e d c b a,
		// then d e f a b c.
		levelInfo.MapDataList.Reverse();
		yield return new WaitForFixedUpdate();

		int count = levelInfo.MapDataList.Count;
		int i = 0;
		// MapDimensionCol must be positive and divide the list length, since List.Reverse throws
		// on a range that runs past the end.
		for (i = 0; i < count; i += levelInfo.MapDimensionCol) {
			levelInfo.MapDataList.Reverse(i, levelInfo.MapDimensionCol);
		}

		// Codes 11 to 23 are enemies and each raises EnemyCount; 10 is the hero and not counted;
		// 31 to 36 and 1 are hard blocks whose cell index goes into BlockSpaces; 41 to 76 are
		// other blocks; any other code spawns nothing.
		for (i = 0; i < count; i++) {
			switch (levelInfo.MapDataList[i]) {
			case 10:
				InstantiateAndTrackPrefab("Ants", "Hero", GetCellCenter(i), ObjectType.antType);
				break;
			case 11:
				InstantiateAndTrackPrefab("Ants", "Army", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 12:
				InstantiateAndTrackPrefab("Ants", "BigHead", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 13:
				InstantiateAndTrackPrefab("Ants", "Black", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 14:
				InstantiateAndTrackPrefab("Ants", "Bullet", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 15:
				InstantiateAndTrackPrefab("Ants", "Crazy", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 16:
				InstantiateAndTrackPrefab("Ants", "Fire", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 17:
				InstantiateAndTrackPrefab("Ants", "Ghost", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 18:
				InstantiateAndTrackPrefab("Ants", "HoneyPot", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 19:
				InstantiateAndTrackPrefab("Ants", "LeafCutter", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 20:
				InstantiateAndTrackPrefab("Ants", "Lemon", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 21:
				InstantiateAndTrackPrefab("Ants", "Odor", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 22:
				InstantiateAndTrackPrefab("Ants", "Pharaoh", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				// Each Pharaoh also raises EnemyCap by 2, on top of the per-enemy rise applied at
				// the end.
				mySingleton.EnemyCap += 2;
				break;
			case 23:
				InstantiateAndTrackPrefab("Ants", "SlaveMaster", GetCellCenter(i), ObjectType.antType);
				mySingleton.EnemyCount++;
				break;
			case 31:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Grass 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 32:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Branch 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 33:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Plant 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 34:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Trash 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 35:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Rock 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 36:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Pyramid 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			case 41:
				InstantiateAndTrackPrefab("Blocks", "Splat Honey Block", GetCellCenter(i), ObjectType.blockType);
				break;
			case 42:
				InstantiateAndTrackPrefab("Blocks", "Splat Lemon Block", GetCellCenter(i), ObjectType.blockType);
				break;
			case 43:
				InstantiateAndTrackPrefab("Blocks", "Splat Odor Block", GetCellCenter(i), ObjectType.blockType);
				break;
			case 44:
				InstantiateAndTrackPrefab("Blocks", "Splat Resin Block", GetCellCenter(i), ObjectType.blockType);
				break;
			case 51:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Grass 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 52:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Branch 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 53:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Plant 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 54:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Trash 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 55:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Rock 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 56:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Pyramid 1", GetCellCenter(i), ObjectType.blockType);
				break;
			case 61:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Grass 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 62:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Branch 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 63:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Plant 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 64:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Trash 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 65:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Rock 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 66:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Pyramid 2", GetCellCenter(i), ObjectType.blockType);
				break;
			case 71:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Grass 3", GetCellCenter(i), ObjectType.blockType);
				break;
			case 72:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Branch 3", GetCellCenter(i), ObjectType.blockType);
				break;
			case 73:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Plant 3", GetCellCenter(i), ObjectType.blockType);
				break;
			case 74:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Trash 3", GetCellCenter(i), ObjectType.blockType);
				break;
			case 75:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Rock 3", GetCellCenter(i), ObjectType.blockType);
				break;
			case 76:
				InstantiateAndTrackPrefab("Blocks", "Soft Block Pyramid 3", GetCellCenter(i), ObjectType.blockType);
				break;
			// Code 1 spawns the same prefab as code 36 and is handled as a hard block below.
			case 1:
				InstantiateAndTrackPrefab("Blocks", "Hard Block Pyramid 1", GetCellCenter(i), ObjectType.blockType);
				mySingleton.BlockSpaces.Add(i);
				break;
			default:
				break;
			}

			if (prefabClone != null) {
				// && binds tighter than ||, so this reads as a code from 31 to 36, or a code of 1.
				if (levelInfo.MapDataList[i] >= 31 && levelInfo.MapDataList[i] <= 36 || levelInfo.MapDataList[i] == 1) {
					pCCollider = prefabClone.GetComponent<Props_Child_Collider>();
					if (pCCollider != null) {
						pCCollider.myMesh.enabled = false;
						pCCollider.enabled = false;
					}

					// Picks out border cells: i below the column count is the first row, i % cols
					// == 0 the first column. With 13 columns, i = 5 and i = 26 both match.
					if (i < levelInfo.MapDimensionCol || i % levelInfo.MapDimensionCol == 0) {
						if (meshToBakeGO != null) {
							freshHardBlock.Add(meshToBakeGO);
						}
						if (prefabClone.collider != null) {
							prefabClone.collider.enabled = false;
						}
					} else if ((i / levelInfo.MapDimensionCol + 1) % levelInfo.MapDimensionRow == 0) {
						if (meshToBakeGO != null) {
							freshHardBlock.Add(meshToBakeGO);
						}
						if (prefabClone.collider != null) {
							prefabClone.collider.enabled = false;
						}
					} else if ((i + 1) % levelInfo.MapDimensionCol == 0) {
						if (meshToBakeGO != null) {
							freshHardBlock.Add(meshToBakeGO);
						}
						if (prefabClone.collider != null) {
							prefabClone.collider.enabled = false;
						}
					} else {
						if (meshToBakeGO != null) {
							freshHardBlock.Add(meshToBakeGO);
						}
						if (prefabClone.collider != null) {
							prefabClone.collider.enabled = true;
						}
					}
				}
			}

			// Yields once every ten cells (i = 0, 10, 20, ...).
			if (i % 10 == 0) {
				yield return new WaitForFixedUpdate();
			}
		}

		// Entry 0 is candy, 1 cookie, 2 chocolate and 3 cake; each value is how many loose items
		// of that kind drop at random spots, and entries past index 3 spawn nothing.
		count = levelInfo.SweetsLitterList.Count;
		for (i = 0; i < count; i++) {
			switch (i) {
			case 0:
				while (levelInfo.SweetsLitterList[i] > 0) {
					InstantiateAndTrackPrefab("Items", ChooseCandyType(), ChooseRandomDestination(), ObjectType.none);
					// Counts down in place, so each entry is zero when its loop ends.
					levelInfo.SweetsLitterList[i]--;
				}
				break;
			case 1:
				while (levelInfo.SweetsLitterList[i] > 0) {
					InstantiateAndTrackPrefab("Items", ChooseCookieType(), ChooseRandomDestination(), ObjectType.none);
					levelInfo.SweetsLitterList[i]--;
				}
				break;
			case 2:
				while (levelInfo.SweetsLitterList[i] > 0) {
					InstantiateAndTrackPrefab("Items", ChooseChocoType(), ChooseRandomDestination(), ObjectType.none);
					levelInfo.SweetsLitterList[i]--;
				}
				break;
			case 3:
				while (levelInfo.SweetsLitterList[i] > 0) {
					InstantiateAndTrackPrefab("Items", ChooseCakeType(), ChooseRandomDestination(), ObjectType.none);
					levelInfo.SweetsLitterList[i]--;
				}
				break;
			default:
				break;
			}

			if (i % 10 == 0) {
				yield return new WaitForFixedUpdate();
			}
		}

		bool exitPlaced = false;
		int index = 0;
		Transform temp;

		// Fisher–Yates shuffle: Random.Range with int bounds excludes the upper bound, so each
		// slot swaps with a random slot from i to the end.
		count = blockList.Count;
		for (i = 0; i < count; i++) {
			temp = blockList[i];
			index = UnityEngine.Random.Range(i, count);
			blockList[i] = blockList[index];
			blockList[index] = temp;
		}

		index = 0;
		count = levelInfo.SweetsBlocksList.Count;
		// On a level that is a multiple of maxLevelPerStage (5 and 10 when it is 5), the exit is
		// marked as placed, so no block, ant or loose exit hole is made.
		if (mySingleton.LevelCurrent % maxLevelPerStage == 0) {
			exitPlaced = true;
		}

		// When the exit goes into a block, it takes the first shuffled block in the first pass; the
		// sweets of every kind follow on the next blocks.
		for (i = 0; i < count; i++) {
			// Checked on every pass but fires at most once. If SweetsBlocksList is empty this loop
			// never runs, and the exit falls to the ant pass.
			if (index < blockList.Count && !exitPlaced) {
				blockList[index].GetComponent<Obstacle_Box>().SetItemOutput("ExitHole");
				Debug.Log("blockList\t" + blockList[index].name);
				exitPlaced = true;
				index++;
			}
			switch (i) {
			case 0:
				// When blocks run out, the count is zeroed to end the loop, and SweetsPickMax
				// counts only assigned sweets. With 3 blocks, the exit takes the first and a candy
				// count of 4 fills two, then stops.
				while (levelInfo.SweetsBlocksList[0] > 0) {
					if (index < blockList.Count) {
						blockList[index].GetComponent<Obstacle_Box>().SetItemOutput(ChooseCandyType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsBlocksList[0]--;
						index++;
					} else {
						levelInfo.SweetsBlocksList[0] = 0;
					}
				}
				break;
			case 1:
				while (levelInfo.SweetsBlocksList[1] > 0) {
					if (index < blockList.Count) {
						blockList[index].GetComponent<Obstacle_Box>().SetItemOutput(ChooseCookieType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsBlocksList[1]--;
						index++;
					} else {
						levelInfo.SweetsBlocksList[1] = 0;
					}
				}
				break;
			case 2:
				while (levelInfo.SweetsBlocksList[2] > 0) {
					if (index < blockList.Count) {
						blockList[index].GetComponent<Obstacle_Box>().SetItemOutput(ChooseChocoType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsBlocksList[2]--;
						index++;
					} else {
						levelInfo.SweetsBlocksList[2] = 0;
					}
				}
				break;
			case 3:
				while (levelInfo.SweetsBlocksList[3] > 0) {
					if (index < blockList.Count) {
						blockList[index].GetComponent<Obstacle_Box>().SetItemOutput(ChooseCakeType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsBlocksList[3]--;
						index++;
					} else {
						levelInfo.SweetsBlocksList[3] = 0;
					}
				}
				break;
			default:
				break;
			}
		}

		// Ants are shuffled and filled the same way; index restarts at 0 because antList is a
		// separate list.
		index = 0;
		count = antList.Count;
		for (i = 0; i < count; i++) {
			temp = antList[i];
			index = UnityEngine.Random.Range(i, count);
			antList[i] = antList[index];
			antList[index] = temp;
		}

		index = 0;
		count = levelInfo.SweetsAntsList.Count;
		for (i = 0; i < count; i++) {
			// Only reached with exitPlaced false when no block took the exit, for example when
			// blockList is empty.
			if (index < antList.Count && !exitPlaced) {
				antList[index].GetComponent<AI_UponDeath>().SetItemOutput("ExitHole");
				Debug.Log("antList\t" + antList[index].name);
				exitPlaced = true;
				index++;
			}
			switch (i) {
			case 0:
				while (levelInfo.SweetsAntsList[0] > 0) {
					if (index < antList.Count) {
						antList[index].GetComponent<AI_UponDeath>().SetItemOutput(ChooseCandyType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsAntsList[0]--;
						index++;
					} else {
						levelInfo.SweetsAntsList[0] = 0;
					}
				}
				break;
			case 1:
				while (levelInfo.SweetsAntsList[1] > 0) {
					if (index < antList.Count) {
						antList[index].GetComponent<AI_UponDeath>().SetItemOutput(ChooseCookieType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsAntsList[1]--;
						index++;
					} else {
						levelInfo.SweetsAntsList[1] = 0;
					}
				}
				break;
			case 2:
				while (levelInfo.SweetsAntsList[2] > 0) {
					if (index < antList.Count) {
						antList[index].GetComponent<AI_UponDeath>().SetItemOutput(ChooseChocoType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsAntsList[2]--;
						index++;
					} else {
						levelInfo.SweetsAntsList[2] = 0;
					}
				}
				break;
			case 3:
				while (levelInfo.SweetsAntsList[3] > 0) {
					if (index < antList.Count) {
						antList[index].GetComponent<AI_UponDeath>().SetItemOutput(ChooseCakeType());
						mySingleton.SweetsPickMax++;
						levelInfo.SweetsAntsList[3]--;
						index++;
					} else {
						levelInfo.SweetsAntsList[3] = 0;
					}
				}
				break;
			default:
				break;
			}
		}

		// Fallback when neither a block nor an ant carries the exit; the hole is raised 0.5 on y
		// above the chosen spot.
		if (!exitPlaced) {
			InstantiateAndTrackPrefab("Items", "ExitHole", ChooseRandomDestination() + new Vector3(0f, 0.5f, 0f), ObjectType.none);
			exitPlaced = true;
		}

		yield return new WaitForFixedUpdate();

		// Bakes after every hard block has been queued, so the border and interior blocks go into
		// one bake.
		meshBakerProcedure.BakeBlockHard(freshHardBlock);
		mySingleton.EnemyNumRef = mySingleton.EnemyCount;
		// EnemyNumRef keeps the spawned enemy count, and the cap grows by that count plus any
		// Pharaoh bonus: 4 enemies with one Pharaoh add 2 + 4 = 6.
		mySingleton.EnemyCap += mySingleton.EnemyCount;
		// Clearing the shuffled lists and resetting the flags leaves the next spawn starting
		// empty.
		antList.Clear();
		blockList.Clear();
		isSpawning = false;
		isSofBlockAlphaToReBake = false;
		isSoftBlockAlphaJpegToReBake = false;
		isSofBlockJpegToReBake = false;

		if (mySingleton.LevelCurrent % maxLevelPerStage == 0) {
			// Starts a coroutine found by name on this MonoBehaviour, such as RoadRage010 on level
			// 10, so a method with that exact name must exist.
			StartCoroutine("RoadRage0" + mySingleton.LevelCurrent);
		}
	}
}
