/*
 * Plays the aftermath of an enemy's death through pooled objects: two splat boxes, a splash
 * particle with its sound, a coloured soul particle and an optional item drop. splatType,
 * soulColor and itemOutput choose which of these appear, and the caller triggers each effect with
 * its own method. The spawned splat boxes are kept so DespawnSplat can return them later.
 * OnDespawned clears them and itemOutput so a pooled instance reused for another enemy starts
 * empty.
 */
using UnityEngine;

public class AI_UponDeath : MonoBehaviour
{
    public Transform transformPrefab;
    public Transform transformClone;
    private Transform splatHor;
    private Transform splatVer;
    public SplatType splatType = SplatType.none;
    public string itemOutput = string.Empty;
    public float duration = 10;
    public SoulType soulColor = SoulType.white;

    /// <summary>
    /// Nothing is spawned for SplatType.none. Otherwise a horizontal and a vertical splat box are
    /// spawned at the same point, and each gets distance for both of its distance arguments along
    /// with splatType and duration; transformPrefab is overwritten on each lookup.
    /// </summary>
    public void SplatSpawning(Vector3 position, int distance = 3)
    {
        if (splatType != SplatType.none)
        {
            transformPrefab = PoolManager.Pools["Objects"].prefabs["Splat Box Hor"];
            splatHor        = PoolManager.Pools["Objects"]
                .Spawn(this.transformPrefab, position, this.transformPrefab.rotation);
            splatHor.GetComponent<Item_Explosion_Splat>()
                .SetDistanceAndTypeAndDurationOfSplat(distance, distance, splatType, duration);

            transformPrefab = PoolManager.Pools["Objects"].prefabs["Splat Box Ver"];
            splatVer        = PoolManager.Pools["Objects"]
                .Spawn(this.transformPrefab, position, transformPrefab.rotation);
            splatVer.GetComponent<Item_Explosion_Splat>()
                .SetDistanceAndTypeAndDurationOfSplat(distance, distance, splatType, duration);
        }
    }

    public void SpawnAudio(string clipName,float volume = 1)
    {
        var aSource = SoundManager.PlaySFX(SoundManager.Load(clipName), volume, Random.Range(0.8f, 1f), transform.position);
        aSource.minDistance = 2;
    }

    /// <summary>
    /// Only a splat still active in the hierarchy has its particle stopped and is returned to the
    /// Objects pool; an inactive one is treated as already gone and only forgotten. Both references
    /// end up null, so a second call does nothing.
    /// </summary>
    public void DespawnSplat()
    {
        if (splatHor != null)
        {
            if (splatHor.gameObject.activeSelf)
            {
                splatHor.GetComponent<Item_Explosion_Splat>()
                    .DespawnParticle();
                PoolManager.Pools["Objects"]
                    .Despawn(splatHor);
            }
            splatHor = null;
        }

        if (splatVer != null)
        {
            if (splatVer.gameObject.activeSelf)
            {
                splatVer.GetComponent<Item_Explosion_Splat>()
                    .DespawnParticle();
                PoolManager.Pools["Objects"]
                    .Despawn(splatVer);
            }

            splatVer = null;
        }
    }

    /// <summary>
    /// The splash is placed 5 units below the given point. Only acid, deadly and slow splats get a
    /// splash and a sound; none and any other type spawn nothing.
    /// </summary>
    public void SplashSpawning(Vector3 position)
    {
        position += new Vector3(0, -5, 0);
        switch (this.splatType)
        {
            case SplatType.acid:

                InstantiateObject("Particles", "Splash Acid", position);
                SpawnAudio("splash lemon");
                break;
            case SplatType.deadly:
                InstantiateObject("Particles", "Splash Fart", position);
                SpawnAudio("splash fart");
                break;
            case SplatType.slow:
                InstantiateObject("Particles", "Splash Honey", position);
                SpawnAudio("splash honey");
                break;
        }
    }

    public void SetItemOutput(string type)
    {
        this.itemOutput = type;
    }

    public void InstantiateObject(string pool, string prefab, Vector3 position)
    {
        transformPrefab = PoolManager.Pools[pool].prefabs[prefab];
        PoolManager.Pools[pool].Spawn(this.transformPrefab, position, this.transformPrefab.rotation);
    }

    /// <summary>
    /// The soul always appears at height 0.5, whatever y was passed. SoulType.none matches no case,
    /// so it spawns no particle and, by the check below, plays no sound.
    /// </summary>
    public void SpawnSoul(Vector3 position)
    {
        position.y = 0.5f;
        switch (this.soulColor)
        {
            case SoulType.black:
                InstantiateObject("Particles", "Soul Black", position);
                break;
            case SoulType.green:
                InstantiateObject("Particles", "Soul Green", position);
                break;
            case SoulType.orange:
                InstantiateObject("Particles", "Soul Orange", position);
                break;
            case SoulType.red:
                InstantiateObject("Particles", "Soul Red", position);
                break;
            case SoulType.white:
                InstantiateObject("Particles", "Soul White", position);
                break;
            case SoulType.yellow:
                InstantiateObject("Particles", "Soul Yellow", position);
                break;
        }

        if (this.soulColor != SoulType.none)
        {
            SpawnAudio("spirit flew up",0.5f);
        }
    }

    /// <summary>
    /// itemOutput names a prefab in the Items pool, and an ExitHole is lifted to height 0.5. The
    /// field is cleared even when it was already empty, so each death drops the item at most once
    /// until SetItemOutput is called again.
    /// </summary>
    public void ItemSpawning(Vector3 position)
    {
        if (itemOutput != string.Empty)
        {
            if (this.itemOutput == "ExitHole")
            {
                position.y = 0.5f;
            }
            this.InstantiateObject("Items", itemOutput, position);
        }
        itemOutput = string.Empty;
    }

    void OnDespawned()
    {
        splatHor   = null;
        splatVer   = null;
        itemOutput = string.Empty;
    }
}
