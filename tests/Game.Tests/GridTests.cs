using System.Linq;
using MyDataStorage;
using SimpleAI.Navigation;
using UnityEngine;
using Xunit;

// Holder_Grid (through MySingleton, as the game calls it) and Props_Child_Collider, on a started level.
public class GridTests
{
	[Fact]
	public void BlockSpawnedOnACellClosesItForTheAntsPathGridAndItsDespawnOpensIt()
	{
		MySingleton ms = Play.Started(1);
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
		// A block added by position closes its cell, as one added by index does.
		ms.AddToGridList(antGrid.GetCellCenter(cell), true);
		Assert.True(antGrid.IsBlocked(cell));
		Assert.True(ms.IfCellClose(cell));
	}

	[Fact]
	public void MeshRenderingDoesNotShowTheMeshWhileAnAbilityHidesIt()
	{
		Play.Started(1);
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
