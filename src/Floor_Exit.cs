/*
 * Runs a level exit. When spawned from the pool it shows a spawn particle, keeps its trigger
 * collider off and checks every half second until the enemy count reaches zero. Then it spawns a
 * pointer and a hole aura on the ground and opens the hole by enabling the collider. The first
 * hero collider to enter finishes the level through Player_Collider_Child and plays the pointer's
 * flight animation and sound. Despawning stops the checking.
 */
using UnityEngine;

public class Floor_Exit : MonoBehaviour
{
    private MyDataStorage.MySingleton mySingleton;
    private bool isHoleOpen;
    public Transform myTransform;
    private Transform prefab;
    private Transform prefabClone;
    private Transform prefabAura;
    private Player_Collider_Child pcc;

    void OnSpawned()
    {
        if (myTransform == null)
        {
            myTransform = this.transform;
        }

        this.prefab = null;
        this.prefab = PoolManager.Pools["Particles"].prefabs["Item Spawn"];
        if (this.prefab != null)
        {
            this.prefabClone = PoolManager.Pools["Particles"].Spawn(this.prefab, myTransform.position + new Vector3(0, 0.25f, 0), this.prefab.rotation);
        }

        // The collider stays off until the hole opens, so nothing can trigger the exit early.
        this.collider.enabled = false;
        this.isHoleOpen       = false;
        this.mySingleton      = new MyDataStorage.MySingleton();
        StartCoroutine("IsAllAntDead");
    }

    private System.Collections.IEnumerator IsAllAntDead()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // prefabClone is switched from the spawn particle to the pointer clone, which
            // OnTriggerEnter searches later. Both effects sit at y 0 under the exit.
            if (this.mySingleton.EnemyCount <= 0){
                this.prefab  = null;
                this.prefabClone = null;
                var groundPosition = myTransform.position;
                groundPosition.y = 0;
                this.prefab  = PoolManager.Pools["Items"].prefabs["Pointer"];
                if (this.prefab != null)
                {
                    this.prefabClone = PoolManager.Pools["Items"].Spawn(prefab, groundPosition, this.prefab.rotation);
                }

                this.prefab = null;
                this.prefab = PoolManager.Pools["Particles"].prefabs["Hole Aura"];
                if (this.prefab != null)
                {
                    PoolManager.Pools["Particles"].Spawn(this.prefab, groundPosition, this.prefab.rotation);
                }

                this.isHoleOpen = true;
                this.collider.enabled = true;
                break;
            }
        }
    }
    
    void SpawnAudio(string clipName,float volume = 1,float minDistance = 2)
    {
        var aSource = SoundManager.PlaySFX(SoundManager.Load(clipName), volume, Random.Range(0.8f, 1f),
            myTransform.position);
        aSource.minDistance = minDistance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (this.isHoleOpen && other.tag == "heroCollider" && this.gameObject.activeSelf)
        {
            // The collider is turned off first so the finish fires only once, even if more
            // contacts follow.
            this.collider.enabled = false;
            pcc = other.GetComponent<Player_Collider_Child>();
            if (pcc != null)
            {
                pcc.TriggerLevelFinish(myTransform.position);
            }
            if (this.prefabClone != null)
            {
                // Iterating a Transform walks its direct children; only the first child named
                // FBX_Pointer 1 gets the animation and the sound.
                foreach (Transform tran in prefabClone)
                {
                    if (tran.name == "FBX_Pointer 1")
                    {
                        tran.animation.Play("flew up");
                        SpawnAudio("fireworks launch", 1, 2);
                        break;
                    }
                }
            }
        }
    }

    void OnDespawned()
    {
        this.StopAllCoroutines();
    }
}
