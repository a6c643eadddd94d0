/*
 * Runs the enemy spawn schedules of four levels as Unity coroutines on one MonoBehaviour. Each
 * level loads its per-wave enemy counts and litter counts by a level key, adds the total from
 * LoopCounter to the singleton's EnemyNumRef and EnemyCap, starts the hero and then walks its
 * waves in order. At each wave it may drop sweets, spawns every listed enemy type if
 * mySingleton.EnemyCount is at most 15, and waits before the next wave. A wave blocked by that
 * limit is retried every 15 seconds, and ExitInstantiation starts 15 seconds after the last wave.
 * All spawning goes through PoofInstantiation and SweetsInstantiation, which are started by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Holder_Instantiator : MonoBehaviour
{
    #region BIG HEAD
    /// <summary>
    /// Big Head level. Waves are counted by BigHeadAntList, so LeafCutterAntList, LemonAntList and
    /// GhostAntList need at least as many entries, or indexing them with i throws. Its waits only
    /// take effect when it is run through StartCoroutine.
    /// </summary>
    public IEnumerator BigHeadLevelIt()
    {
        // The key is "RoadRage0" with LevelCurrent appended, so a LevelCurrent of 3 gives
        // "RoadRage03". The anonymous object supplies the names and List<int> types of the fields
        // read below, one list per enemy type plus LitterList.
        var waveData = Cast(this.myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new
        {
            BigHeadAntList = new List<int>(),
            LeafCutterAntList = new List<int>(),
            LemonAntList = new List<int>(),
            GhostAntList = new List<int>(),
            LitterList = new List<int>()
        });

        //WAVE 1
        int waveCounts = LoopCounter(waveData.BigHeadAntList);
        // Only enemy lists are added up; LitterList is left out, so sweets never raise EnemyNumRef
        // or EnemyCap.
        waveCounts += LoopCounter(waveData.LeafCutterAntList);
        waveCounts += LoopCounter(waveData.LemonAntList);
        waveCounts += LoopCounter(waveData.GhostAntList);
        // Both counters rise by the same total for the whole level at once, before any ant of the
        // first wave has been started.
        mySingleton.EnemyNumRef += waveCounts;
        mySingleton.EnemyCap += waveCounts;

        // The hero is not part of waveCounts. It is started first and gets a one-second lead
        // before the first wave.
        StartCoroutine("PoofInstantiation", AntType.hero);

        yield return new WaitForSeconds(1f);

        // Each pass of this loop handles wave i. The held-back branch decrements i, so a wave is
        // repeated until it spawns, and the loop ends only after the last index has spawned.
        for (int i = 0; i < waveData.BigHeadAntList.Count; i++)
        {
            // z is reused as the spawn counter for every enemy type in this wave and is reset to 0
            // before each one.
            int z = 0;

            // Each litter index with a count left gets one chance per pass to drop a sweet. This
            // runs before the enemy-count check, so a held-back wave uses up litter again on every
            // retry.
            for (int c = 0; c < waveData.LitterList.Count; c++)
            {
                if (waveData.LitterList[c] > 0)
                {
                    // The index picks the sweet kind: 0 candy, 1 cookie, 2 chocolate, 3 cake. Any
                    // index from 4 up falls back to candy.
                    switch (c)
                    {
                        case 0:
                            // Random.Range with int bounds excludes the upper bound, so it returns
                            // 0 or 1, and it is rolled again on every test. With d = 0 the loop
                            // runs when the roll is 1, half the time. With d = 1 the test always
                            // fails, so at most one sweet drops.
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                        case 1:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCookieType());
                            break;
                        case 2:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseChocoType());
                            break;
                        case 3:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCakeType());
                            break;
                        default:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                    }
                    // The count drops whether or not a sweet appeared, so LitterList[c] is the
                    // number of passes at which index c gets its roll. For example, a 2 gives
                    // rolls on the first two passes and none after.
                    waveData.LitterList[c] -= 1;
                }
            }

            // A count of 16 or more skips all spawning for this wave and goes to the 15-second
            // retry below.
            if (mySingleton.EnemyCount <= 15)
            {
                #region BigHeadAnt
                // Entry i of each list is how many of that type wave i spawns. A 0 spawns none,
                // and so does a negative value, because the loop test fails at once.
                while (z < waveData.BigHeadAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bigHead);
                    z += 1;
                }
                #endregion

                #region LeafCutterAnt
                z = 0;
                while (z < waveData.LeafCutterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.leafCutter);
                    z += 1;
                }
                #endregion

                #region LemonAnt
                z = 0;
                while (z < waveData.LemonAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.lemon);
                    z += 1;
                }
                #endregion

                #region GhostAnt
                z = 0;
                while (z < waveData.GhostAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.ghost);
                    z += 1;
                }
                #endregion

                // Gives up to three 10-second waits, so at most 30 seconds pass between waves.
                // After each wait, an EnemyCount of 2 or less moves on to the next wave early. For
                // example, if 2 remain after the first wait, the next wave comes 10 seconds after
                // this one.
                for (int j = 0; j < 3; j++)
                {
                    // The last wave skips these waits. The 15-second wait after the loop is its
                    // only delay before the exit.
                    if (i != waveData.BigHeadAntList.Count - 1)
                    {
                        yield return new WaitForSeconds(10f);

                        if (mySingleton.EnemyCount <= 2)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Waits 15 seconds and then re-tests the same wave. Nothing else changes while it
                // waits, so the wave waits as long as EnemyCount stays above 15.
                yield return new WaitForSeconds(15f);
                // Cancels the loop's i++, so the next pass handles the same index again and
                // re-runs its litter rolls.
                i--;
            }
        }
        // After the last wave spawns, 15 seconds pass before ExitInstantiation is started by name
        // on this component.
        yield return new WaitForSeconds(15f);
        StartCoroutine("ExitInstantiation");
    }
    #endregion
    #region ODOR ARMY
    /// <summary>
    /// Odor Army level, run the same way as the Big Head level. Waves are counted by OdorAntList,
    /// so the other five enemy lists need at least as many entries as it does.
    /// </summary>
    public IEnumerator OdorArmyLevelIt()
    {
        var waveData = Cast(this.myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new
        {
            OdorAntList = new List<int>(),
            ArmyAntList = new List<int>(),
            BigHeadAntList = new List<int>(),
            LeafCutterAntList = new List<int>(),
            LemonAntList = new List<int>(),
            GhostAntList = new List<int>(),
            LitterList = new List<int>()
        });

        //WAVE 1
        int waveCounts = LoopCounter(waveData.OdorAntList);
        // Adds LoopCounter's result for all six enemy lists, but not LitterList.
        waveCounts += LoopCounter(waveData.ArmyAntList);
        waveCounts += LoopCounter(waveData.BigHeadAntList);
        waveCounts += LoopCounter(waveData.LeafCutterAntList);
        waveCounts += LoopCounter(waveData.LemonAntList);
        waveCounts += LoopCounter(waveData.GhostAntList);
        mySingleton.EnemyNumRef += waveCounts;
        mySingleton.EnemyCap += waveCounts;

        // The hero goes first, with a one-second lead, and is not counted in waveCounts.
        StartCoroutine("PoofInstantiation", AntType.hero);

        yield return new WaitForSeconds(1f);

        // The wave index follows OdorAntList. The held-back branch below can repeat the same
        // index.
        for (int i = 0; i < waveData.OdorAntList.Count; i++)
        {
            int z = 0;

            // Same litter pass as the Big Head level: each index with a count left rolls for at
            // most one sweet, and its count drops by one either way.
            for (int c = 0; c < waveData.LitterList.Count; c++)
            {
                if (waveData.LitterList[c] > 0)
                {
                    switch (c)
                    {
                        case 0:
                            // Random.Range(0, 2) is rolled on each test, giving zero or one sweet
                            // of the indexed kind.
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                        case 1:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCookieType());
                            break;
                        case 2:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseChocoType());
                            break;
                        case 3:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCakeType());
                            break;
                        default:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                    }
                    // The litter count is used up even on a pass where the wave is later held
                    // back.
                    waveData.LitterList[c] -= 1;
                }
            }

            // Above 15 live enemies, the wave is held back. It is retried after 15 seconds.
            if (mySingleton.EnemyCount <= 15)
            {
                #region BigHeadAnt
                // The four types shared with the Big Head level are started first, each as many
                // times as its entry i.
                while (z < waveData.BigHeadAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bigHead);
                    z += 1;
                }
                #endregion

                #region LeafCutterAnt
                z = 0;
                while (z < waveData.LeafCutterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.leafCutter);
                    z += 1;
                }
                #endregion

                #region LemonAnt
                z = 0;
                while (z < waveData.LemonAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.lemon);
                    z += 1;
                }
                #endregion

                #region GhostAnt
                z = 0;
                while (z < waveData.GhostAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.ghost);
                    z += 1;
                }
                #endregion

                #region Odor
                // Odor and army ants are started after the other four types in the same wave, with
                // no wait between them.
                z = 0;
                while (z < waveData.OdorAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.odor);
                    z += 1;
                }
                #endregion

                #region GrinderAnt
                z = 0;
                while (z < waveData.ArmyAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.army);
                    z += 1;
                }
                #endregion

                // Between waves, up to three 10-second waits, cut short once EnemyCount is 2 or
                // less. The last index of OdorAntList skips them.
                for (int j = 0; j < 3; j++)
                {
                    if (i != waveData.OdorAntList.Count - 1)
                    {
                        yield return new WaitForSeconds(10f);

                        if (mySingleton.EnemyCount <= 2)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Held back: after 15 seconds, i-- makes the loop handle the same wave again.
                yield return new WaitForSeconds(15f);
                i--;
            }
        }
        // After the last wave there is a 15-second pause before ExitInstantiation.
        yield return new WaitForSeconds(15f);
        StartCoroutine("ExitInstantiation");
    }
    #endregion
    #region BULLET TRAIN
    /// <summary>
    /// Bullet Train level. Waves are counted by BulletAntList, and the other six enemy lists need
    /// at least as many entries. Its wave flow matches the other levels.
    /// </summary>
    public IEnumerator BulletTrainLevelIt()
    {


        // Eight lists are read. Lemon ants have no list here, so none spawn in this level.
        var waveData = Cast(this.myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new
        {
            BulletAntList = new List<int>(),
            SlaveMasterAntList = new List<int>(),
            CrazyAntList = new List<int>(),
            BigHeadAntList = new List<int>(),
            LeafCutterAntList = new List<int>(),
            GhostAntList = new List<int>(),
            ArmyAntList = new List<int>(),
            LitterList = new List<int>()
        });


        //WAVE 1
        int waveCounts = LoopCounter(waveData.BulletAntList);
        // The combined total for all seven enemy lists goes into both singleton counters before
        // the first spawn.
        waveCounts += LoopCounter(waveData.SlaveMasterAntList);
        waveCounts += LoopCounter(waveData.CrazyAntList);
        waveCounts += LoopCounter(waveData.BigHeadAntList);
        waveCounts += LoopCounter(waveData.LeafCutterAntList);
        waveCounts += LoopCounter(waveData.GhostAntList);
        waveCounts += LoopCounter(waveData.ArmyAntList);
        mySingleton.EnemyNumRef += waveCounts;
        mySingleton.EnemyCap += waveCounts;

        // The hero is started first, with one second before the first wave.
        StartCoroutine("PoofInstantiation", AntType.hero);

        yield return new WaitForSeconds(1f);

        // The index follows BulletAntList and can repeat when a wave is held back.
        for (int i = 0; i < waveData.BulletAntList.Count; i++)
        {
            int z = 0;



            // Same litter pass as the other levels: at most one sweet per index per pass, with the
            // index choosing the kind.
            for (int c = 0; c < waveData.LitterList.Count; c++)
            {
                if (waveData.LitterList[c] > 0)
                {
                    switch (c)
                    {
                        case 0:
                            // d < Random.Range(0, 2) is re-rolled at each test, so the body runs
                            // at most once.
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                        case 1:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCookieType());
                            break;
                        case 2:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseChocoType());
                            break;
                        case 3:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCakeType());
                            break;
                        default:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                    }
                    // The count drops by one on each pass, including passes that are then held
                    // back.
                    waveData.LitterList[c] -= 1;
                }
            }

            // Spawning here happens only when EnemyCount is 15 or less.
            if (mySingleton.EnemyCount <= 15)
            {
                #region 2-1 CrazyAnt
                // Order of starts in this level: crazy, big head, leaf cutter, ghost, army,
                // bullet, slave master. Each is started entry i times.
                while (z < waveData.CrazyAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.crazy);
                    z += 1;
                }
                #endregion

                #region 2-2 BigHeadAnt
                z = 0;
                while (z < waveData.BigHeadAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bigHead);
                    z += 1;
                }

                #endregion

                #region 2-3 LeafCutterAnt
                z = 0;
                while (z < waveData.LeafCutterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.leafCutter);
                    z += 1;
                }
                #endregion

                #region 2-5 GhostAnt
                z = 0;

                while (z < waveData.GhostAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.ghost);
                    z += 1;
                }
                #endregion

                #region 2-7 GrinderAnt
                z = 0;
                while (z < waveData.ArmyAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.army);
                    z += 1;
                }
                #endregion

                #region 2-8 BulletAnt
                // Bullet ants are started near the end of the wave, although BulletAntList sets
                // the number of waves.
                z = 0;
                while (z < waveData.BulletAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bullet);
                    z += 1;


                }
                #endregion

                #region 2-9 SlaveMaster
                z = 0;

                while (z < waveData.SlaveMasterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.slaveMaster);
                    z += 1;
                }

                #endregion

                // Up to 30 seconds pass between waves, checked every 10 seconds, and the wait ends
                // early once EnemyCount is 2 or less. The last index skips it.
                for (int j = 0; j < 3; j++)
                {
                    if (i != waveData.BulletAntList.Count - 1)
                    {
                        yield return new WaitForSeconds(10f);

                        if (mySingleton.EnemyCount <= 2)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Over the limit: wait 15 seconds, then step i back so this wave is tried again.
                yield return new WaitForSeconds(15f);
                i--;
            }

        }
        // A 15-second pause after the final wave, then ExitInstantiation.
        yield return new WaitForSeconds(15f);
        StartCoroutine("ExitInstantiation");

    }
    #endregion
    #region LORD INSTAFIRE
    /// <summary>
    /// Lord Instafire level, with thirteen enemy lists. Waves are counted by PharaohAntList, and
    /// every other enemy list needs at least that many entries. Pharaoh spawns also raise EnemyCap
    /// beyond the level total.
    /// </summary>
    public IEnumerator LordInstafireLevelIt()
    {
        // The template lists all thirteen enemy lists plus LitterList, and the loaded level info
        // must provide each of them.
        var waveData = Cast(this.myLevelData.LoadLevelInfo("RoadRage0" + mySingleton.LevelCurrent), new
        {
            BlackAntList = new List<int>(),
            FireAntList = new List<int>(),
            CrazyAntList = new List<int>(),
            HoneyPotAntList = new List<int>(),
            BigHeadAntList = new List<int>(),
            LeafCutterAntList = new List<int>(),
            LemonAntList = new List<int>(),
            GhostAntList = new List<int>(),
            OdorAntList = new List<int>(),
            ArmyAntList = new List<int>(),
            BulletAntList = new List<int>(),
            SlaveMasterAntList = new List<int>(),
            PharaohAntList = new List<int>(),
            LitterList = new List<int>()
        });

        //WAVE 1
        int waveCounts = LoopCounter(waveData.BlackAntList);
        // All thirteen enemy lists, including PharaohAntList, go into waveCounts, so each pharaoh
        // is already counted once in EnemyCap before the extra raise below.
        waveCounts += LoopCounter(waveData.FireAntList);
        waveCounts += LoopCounter(waveData.CrazyAntList);
        waveCounts += LoopCounter(waveData.HoneyPotAntList);
        waveCounts += LoopCounter(waveData.BigHeadAntList);
        waveCounts += LoopCounter(waveData.LeafCutterAntList);
        waveCounts += LoopCounter(waveData.LemonAntList);
        waveCounts += LoopCounter(waveData.GhostAntList);
        waveCounts += LoopCounter(waveData.OdorAntList);
        waveCounts += LoopCounter(waveData.ArmyAntList);
        waveCounts += LoopCounter(waveData.BulletAntList);
        waveCounts += LoopCounter(waveData.SlaveMasterAntList);
        waveCounts += LoopCounter(waveData.PharaohAntList);

        mySingleton.EnemyNumRef += waveCounts;
        mySingleton.EnemyCap += waveCounts;

        // The hero is started first, with one second before the first wave.
        StartCoroutine("PoofInstantiation", AntType.hero);

        yield return new WaitForSeconds(1f);

        // The index follows PharaohAntList. A held-back wave repeats the same index.
        for (int i = 0; i < waveData.PharaohAntList.Count; i++)
        {
            int z = 0;

            // Same litter pass as the other levels. Each index with a count left rolls once per
            // pass, and the count drops whether or not a sweet appeared.
            for (int c = 0; c < waveData.LitterList.Count; c++)
            {
                if (waveData.LitterList[c] > 0)
                {
                    switch (c)
                    {

                        case 0:
                            // The re-rolled Random.Range(0, 2) lets this body run zero or one
                            // time.
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                        case 1:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCookieType());
                            break;
                        case 2:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseChocoType());
                            break;
                        case 3:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCakeType());
                            break;
                        default:
                            for (int d = 0; d < UnityEngine.Random.Range(0, 2); d++)
                                StartCoroutine("SweetsInstantiation", ChooseCandyType());
                            break;
                    }
                    // Also decremented on passes that end up held back by the enemy-count limit.
                    waveData.LitterList[c] -= 1;
                }
            }

            // At most 15 in EnemyCount lets the wave spawn; otherwise it is retried after 15
            // seconds.
            if (mySingleton.EnemyCount <= 15)
            {
                #region 1-C Pharaoh

                // Pharaohs are started first in each wave, before every other type.
                while (z < waveData.PharaohAntList[i])
                {
                    // Each pharaoh started adds 2 more to EnemyCap on top of its share in
                    // waveCounts. For example, a wave with 2 pharaohs raises EnemyCap by 4 as it
                    // spawns. A held-back wave adds nothing until it actually spawns.
                    mySingleton.EnemyCap += 2;
                    StartCoroutine("PoofInstantiation", AntType.pharaoh);
                    z += 1;
                }
                #endregion
                #region 1-1 BlackAnt
                z = 0;
                // The other twelve types then follow in this fixed order, each started entry i
                // times with no wait between them.
                while (z < waveData.BlackAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.black);
                    z += 1;
                }
                #endregion

                #region 1-5 Fire
                z = 0;
                while (z < waveData.FireAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.fire);
                    z += 1;

                }
                #endregion

                #region 1-6 CrazyAnt
                z = 0;
                while (z < waveData.CrazyAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.crazy);
                    z += 1;

                }
                #endregion

                #region 1-5 Honey
                z = 0;
                while (z < waveData.HoneyPotAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.honeyPot);
                    z += 1;

                }
                #endregion

                #region 1-3 BigHeadAnt
                z = 0;
                
                while (z < waveData.BigHeadAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bigHead);
                    z += 1;
                }

                #endregion

                #region 1-4 LeafCutterAnt
                z = 0;
                while (z < waveData.LeafCutterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.leafCutter);
                    z += 1;
                }
                #endregion

                #region 1-7 LemonAnt
                z = 0;
                
                while (z < waveData.LemonAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.lemon);
                    z += 1;
                }
                #endregion

                #region 1-8 GhostAnt
                z = 0;
                
                while (z < waveData.GhostAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.ghost);
                    z += 1;
                }
                #endregion

                #region 1-9 Odor
                z = 0;

                while (z < waveData.OdorAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.odor);
                    z += 1;
                }
                #endregion

                #region 1-A GrinderAnt
                z = 0;
                while (z < waveData.ArmyAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.army);
                    z += 1;
                }
                #endregion

                #region 1-2 BulletAnt
                z = 0;
                // Bullet ants and slave masters are the last types started in a wave.
                while (z < waveData.BulletAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.bullet);
                    z += 1;
                   
                        
                }
                #endregion

                #region 1-B SlaveMaster
                z = 0;

                while (z < waveData.SlaveMasterAntList[i])
                {
                    StartCoroutine("PoofInstantiation", AntType.slaveMaster);
                    z += 1;
                }
                #endregion

                // Up to three 10-second waits between waves, ending early once EnemyCount is 2 or
                // less. The last pharaoh index skips them.
                for (int j = 0; j < 3; j++)
                {

                    if (i != waveData.PharaohAntList.Count - 1)
                    {
                        yield return new WaitForSeconds(10f);

                        if (mySingleton.EnemyCount <= 2)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Held back: the 15-second wait and i-- retry the same wave. The retry re-runs the
                // litter pass first.
                yield return new WaitForSeconds(15f);
                i--;
            }

        }
        // After the last wave, 15 seconds pass before ExitInstantiation is started by name.
        yield return new WaitForSeconds(15f);
        StartCoroutine("ExitInstantiation");

    }
    #endregion
}
