using System.Linq;
using MyDataStorage;
using SimpleAI.Navigation;
using UnityEngine;
using Xunit;

// Holder_Grid (through MySingleton, as the game calls it) and Props_Child_Collider, on a started level.
public class GridTests
{
	static MySingleton Started(int level)
	{
		Play.Start(level);
		Holder_Instantiator holder = Object.FindObjectsOfType<Holder_Instantiator>()[0];
		Assert.True(Play.RunUntil(() => holder.isSpawning, 0.1f) && Play.RunUntil(() => !holder.isSpawning, 3f));
		return new MySingleton();
	}

	[Fact]
	public void BlockSpawnedOnACellClosesItForTheAntsPathGridAndItsDespawnOpensIt()
	{
		MySingleton ms = Started(1);
		// The grid the ants plan on, as an ant's navigation agent sees it.
		PathGrid antGrid = (PathGrid)Play.Spawned("Black")[0].GetComponent<NavigationAgentComponent>().PathTerrain;
		int cell = Enumerable.Range(0, ms.CountRow * ms.CountCol).First(c => !ms.IfCellClose(c));
		Assert.False(antGrid.IsBlocked(cell));

		SpawnPool blocks = PoolManager.Pools["Blocks"];
		Transform block = blocks.Spawn(blocks.prefabs["Soft Block Grass 1"], antGrid.GetCellCenter(cell), Quaternion.identity);
		Assert.True(antGrid.IsBlocked(cell));
		Assert.True(ms.IfCellClose(cell));

		blocks.Despawn(block);
		Assert.False(antGrid.IsBlocked(cell));
		Assert.False(ms.IfCellClose(cell));
	}

	[Fact]
	public void CellsRunRowByRowAsTheLevelDataAndPositionsSnapToTheCellCentre()
	{
		MySingleton ms = Started(5);
		// An inner hard block, placed by SpawnLevel at the centre of its data index.
		int cell = ms.BlockSpaces.First(c => ms.GetRow(c) == 2 && ms.GetCol(c) > 0);
		Vector3 centre = ms.GetPathGridComponent().PathGrid.GetCellCenter(cell);
		Assert.Equal(cell / 17, ms.GetRow(cell));
		Assert.Equal(cell % 17, ms.GetCol(cell));
		Assert.Contains(Object.FindObjectsOfType<Obstacle_Box>(), b => b.gameObject.activeInHierarchy
			&& b.transform.position.x == centre.x && b.transform.position.z == centre.z);

		Vector3 off = centre + new Vector3(0.4f, 0f, -0.4f);
		Assert.Equal(cell, ms.GetCellIndex(off));
		Assert.Equal(centre, ms.GetCellPosition(off));
		Assert.True(ms.IfCellClose(cell));
	}

	[Fact]
	public void ALevelOfAnotherSizeResizesTheCountsAndRefitsTheFloor()
	{
		MySingleton ms = Started(5);
		Assert.Equal(11, ms.CountRow);
		Assert.Equal(17, ms.CountCol);
		Assert.Equal(1f, ms.CellSize);
		Transform floor = Object.FindObjectsOfType<Floor_Update>()[0].transform;
		Assert.Equal(new Vector3(17f, 1f, 11f), floor.localScale);
		Assert.Equal(new Vector3(8.5f, 0f, 5.5f), floor.localPosition);
	}

	[Fact]
	public void MeshRenderingDoesNotShowTheMeshWhileAnAbilityHidesIt()
	{
		Started(1);
		Props_Child_Collider props = Play.Spawned("Black")[0].GetComponent<Props_Child_Collider>();
		Renderer mesh = props.myMesh;
		Assert.True(mesh.enabled);

		props.MeshRenderingAbility(false);
		Assert.True(props.isOnAbility);
		props.MeshRendering(true);
		Assert.False(mesh.enabled);

		props.MeshRenderingAbility(true);
		Assert.False(props.isOnAbility);
		Assert.True(mesh.enabled);
		props.MeshRendering(false);
		Assert.False(mesh.enabled);
		props.MeshRendering(true);
		Assert.True(mesh.enabled);
	}
}
