using System.Linq;
using UnityEngine;
using Xunit;

// Each enemy kind's ability (after the 20 s cool-down) on level 1, with the ant placed on row 7.
public class EnemyAbilityTests
{
	static AI_Locomotion PlaceOnLevel1(string kind)
	{
		Play.Start(1);
		Play.Run(1f);
		return Enemy.Place(kind, 5, 7, 90);
	}

	/// <summary>Level 1 with a bullet ant heading left on row 7 that sees the hero come into the row's far end
	/// and winds up its charge.</summary>
	static AI_Locomotion BulletWindingUpAtTheHero()
	{
		Play.Start(1);
		Play.Run(1f);
		AI_Locomotion bullet = Enemy.Place("Bullet", 8, 7, 270);
		Play.Run(24f);
		// The hero leaves its spawn cell when the bullet ant heads its way from the far end of row 7.
		Assert.True(Play.RunUntil(() => bullet.transform.position.z == 7.5f && bullet.transform.position.x > 6.4f
			&& bullet.directionState == DirectionState.left && bullet.oldDirection == DirectionState.left, 40f));
		Play.Stick(0, -1);
		Play.Run(1f);
		Play.Stick(0, 0);
		Assert.True(Play.RunUntil(() => bullet.m_steeringAgent.bulletSpeedController == 0.001f, 4f));
		return bullet;
	}

	[Fact]
	public void BulletChargesAlongTheLineToTheHeroItSeesFarAwayAndBreaksTheFirstBlockInIt()
	{
		AI_Locomotion bullet = BulletWindingUpAtTheHero();
		Assert.True(Play.RunUntil(() => bullet.m_steeringAgent.bulletSpeedController == 30f, 4f));
		Assert.Single(Play.Spawned("Bullet Bang"));
		Assert.True(Play.RunUntil(() => !Play.Hero().transform.Find("HeroCollider").collider.enabled, 2f));
		bool shaken = false;
		MyDataStorage.MySingleton.OnDoShake += distance => shaken = true;
		Assert.True(Play.RunUntil(() => shaken, 2f));

		// Two soft blocks in the line: the charge breaks the first and stops, sparing the one behind and the hero.
		bullet = BulletWindingUpAtTheHero();
		Transform first = Play.Put("Blocks", "Soft Block Grass 1", 7, 4);
		Transform behind = Play.Put("Blocks", "Soft Block Grass 1", 7, 3);
		Assert.True(Play.RunUntil(() => !first.gameObject.activeSelf, 3f));
		Play.Run(2f);
		Assert.True(behind.gameObject.activeSelf);
		// Its aim is over before the charge, so nothing pulls it back to where it aimed from.
		Assert.InRange(bullet.transform.position.x, 5f, 6f);
		Assert.True(Play.Hero().transform.Find("HeroCollider").collider.enabled);
	}

	[Fact]
	public void CrazyRunsFourTimesAsFast()
	{
		AI_Locomotion crazy = PlaceOnLevel1("Crazy");
		Assert.True(Play.RunUntil(() => crazy.m_steeringAgent.runSpeedController == 4f, 30f));
		Assert.Single(Play.Spawned("Run Yey"));
		Assert.True(Play.RunUntil(() => crazy.m_steeringAgent.runSpeedController == 1f, 12f));
	}

	[Fact]
	public void GhostTurnsInvisibleAndWalksOnThroughTheHero()
	{
		AI_Locomotion ghost = PlaceOnLevel1("Ghost");
		Renderer mesh = ghost.pCCollider.myMesh;
		Assert.True(Play.RunUntil(() => ghost.aiAbility.isOnAbility, 30f));
		Assert.True(Play.RunUntil(() => Play.Spawned("Show Hide").Count > 0, 2f));
		Vector3 at = ghost.transform.position;
		// The hero walks down column 1 into the invisible ghost's way; the ghost passes it and the hero lives.
		Play.Stick(0, -1);
		Play.Run(1f);
		Play.Stick(0, 0);
		Collider hero = Play.Hero().transform.Find("HeroCollider").collider;
		Assert.True(Play.RunUntil(() => Vector3.Distance(ghost.transform.position, hero.transform.position) < 0.2f, 3f));
		Play.Run(2f);
		Assert.True(hero.enabled);
		Assert.False(mesh.enabled);
		Assert.NotEqual(at, ghost.transform.position);
		Assert.True(Play.RunUntil(() => mesh.enabled && !ghost.aiAbility.isOnAbilityOnce, 10f));

		// A hit turns it invisible at once and it walks back along row 7 into a web, which shows it
		// again as it ends.
		ghost = PlaceOnLevel1("Ghost");
		Play.Run(5f);
		Play.Blast(ghost.transform.position);
		Play.Run(0.5f);
		Assert.False(ghost.pCCollider.myMesh.enabled);
		Play.Put("Objects", "ProtoType Spinneret", 7, 3);
		Assert.True(Play.RunUntil(() => ghost.isOnTrap, 4f));
		Assert.True(Play.RunUntil(() => !ghost.isOnTrap, 6f));
		Assert.True(ghost.pCCollider.myMesh.enabled);
	}

	static Transform Summoner()
	{
		return Object.FindObjectsOfType<Props_Summoner>().Where(s => s.gameObject.activeInHierarchy).Select(s => s.transform).FirstOrDefault();
	}

	[Fact]
	public void PharaohSummonsAnAntThatRisesAndStartsUnlessABlastHitsTheSummoner()
	{
		PlaceOnLevel1("Pharaoh");
		Assert.True(Play.RunUntil(() => Summoner() != null, 30f));
		int ants = Enemy.Ants().Count;
		Assert.True(Play.RunUntil(() => Enemy.Ants().Count == ants + 1, 8f));
		AI_Locomotion risen = Enemy.Ants().Last();
		Assert.True(Play.RunUntil(() => risen.behaviourState != BehaviourState.none, 4f));

		PlaceOnLevel1("Pharaoh");
		Assert.True(Play.RunUntil(() => Summoner() != null, 30f));
		ants = Enemy.Ants().Count;
		// A blast reaches the summoner once it starts to rise out of the ground.
		Assert.True(Play.RunUntil(() => Summoner().position.y > -1f, 2f));
		Play.Blast(Summoner().position);
		Play.Run(8f);
		Assert.Null(Summoner());
		Assert.Equal(ants, Enemy.Ants().Count);
	}

	[Fact]
	public void HoneyPotSpawnsItsSplatWhileAlive()
	{
		AI_Locomotion honeyPot = PlaceOnLevel1("HoneyPot");
		Assert.True(Play.RunUntil(() => Play.Spawned("Splat Box Hor").Count > 0, 35f));
		Assert.True(honeyPot.gameObject.activeSelf);
		Assert.Equal(SplatType.slow, Object.FindObjectsOfType<Item_Explosion_Splat>().First(s => s.gameObject.activeInHierarchy).splatType);
	}

	[Fact]
	public void SlaveMasterEatsBombsAndSweetsAndExplodesWithTheBombsAtDeath()
	{
		AI_Locomotion master = PlaceOnLevel1("SlaveMaster");
		Play.Run(3.5f);
		Transform bomb = Play.Put("Objects", "ProtoType Fly", 7, 7);
		Assert.True(Play.RunUntil(() => master.aiAbility.bombsEaten == 1, 3f));
		Assert.False(bomb.gameObject.activeSelf);
		for (int i = 0; i < 4; i++) {
			Play.Blast(master.transform.position);
			Play.Run(1.1f);
		}
		Assert.True(Play.RunUntil(() => Play.Spawned("Explosion Collada Hor Ant").Count > 0, 3f));

		master = PlaceOnLevel1("SlaveMaster");
		Play.Run(3.5f);
		Transform candy = Play.Put("Items", "Candy 1", 7, 7);
		Assert.True(Play.RunUntil(() => master.aiAbility.sweetsList.Contains("Candy 1"), 3f));
		// A second meal as the first one's cool-down runs out starts a new cool-down at its end.
		Assert.True(Play.RunUntil(() => master.behaviourState != BehaviourState.ability, 3f));
		Play.Run(16.3f);
		Play.Put("Items", "Candy 1", 7, 3);
		Assert.True(Play.RunUntil(() => master.aiAbility.sweetsList.Count == 2, 3f));
		Play.Run(3f);
		Assert.True(master.aiAbility.isOnAbility);
	}

	[Fact]
	public void ArmyFreezesABomb()
	{
		AI_Locomotion army = PlaceOnLevel1("Army");
		Play.Run(3.5f);
		Item_Bomb_FlyHead bomb = Play.Put("Objects", "ProtoType Fly", 7, 7).GetComponent<Item_Bomb_FlyHead>();
		Assert.True(Play.RunUntil(() => bomb.renderer.sharedMaterial.name.EndsWith("Stop"), 3f));
		Assert.True(bomb.IsStop);
		Play.Run(2f);
		Assert.True(bomb.gameObject.activeSelf);
	}

	[Fact]
	public void LeafCutterCutsABombAndFreesAWebbedAnt()
	{
		PlaceOnLevel1("LeafCutter");
		Play.Run(3.5f);
		Transform bomb = Play.Put("Objects", "ProtoType Fly", 7, 7);
		Assert.True(Play.RunUntil(() => Play.Spawned("Leaf Slash").Count > 0, 3f));
		Assert.True(Play.RunUntil(() => !bomb.gameObject.activeSelf, 0.5f));

		PlaceOnLevel1("LeafCutter");
		Play.Run(3.5f);
		AI_Locomotion black = Enemy.Place("Black", 7, 7, 270);
		Play.Run(0.5f);
		Play.Put("Objects", "ProtoType Spinneret", 7, 7);
		Assert.True(Play.RunUntil(() => black.isOnTrap, 2f));
		// A web lasts 5 s at web level 1; the cutter frees the ant well before.
		Assert.True(Play.RunUntil(() => !black.isOnTrap, 4f));

		// With nothing to cut, its turns past the cool-down never put its own sensor on itself.
		PlaceOnLevel1("LeafCutter");
		Assert.False(Play.RunUntil(() => Play.Spawned("Leaf Slash").Count > 0, 35f));
	}
}
