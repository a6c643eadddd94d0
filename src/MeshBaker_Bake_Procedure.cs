/*
 * Keeps seventeen MB2_MeshBaker instances, thirteen for ant kinds and four for block kinds, in
 * step with lists of scene objects handed in on each call. Each Bake method compares the incoming
 * list with the one it stored on the previous call. When both are non-empty it sends additions and
 * deletions to the baker together. When only the incoming list has objects it sends additions
 * alone, and when the incoming list is empty it clears the baker. After adding, the incoming list
 * is copied into the matching expired field, so the next call removes exactly those objects. The
 * ant bakes also find, cache and enable or disable the SkinnedMeshRenderer under the baker's
 * combined result; the block bakes leave renderers alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshBaker_Bake_Procedure : MonoBehaviour {
	
	/// <summary>
	/// One combiner per kind; each Bake and FindSMR method dereferences only its own baker, so an
	/// unassigned baker fails only when the methods for that kind run.
	/// </summary>
	public MB2_MeshBaker bakerAntArmy;
	public MB2_MeshBaker bakerAntBigHead;
	public MB2_MeshBaker bakerAntBlack;
	public MB2_MeshBaker bakerAntBullet;
	public MB2_MeshBaker bakerAntCrazy;
	public MB2_MeshBaker bakerAntFire;
	public MB2_MeshBaker bakerAntGhost;
	public MB2_MeshBaker bakerAntHoneyPot;
	public MB2_MeshBaker bakerAntLeafCutter;
	public MB2_MeshBaker bakerAntLemon;
	public MB2_MeshBaker bakerAntOdor;
	public MB2_MeshBaker bakerAntPharaoh;
	public MB2_MeshBaker bakerAntSlaveMaster;
	public MB2_MeshBaker bakerBlocksHard;
	public MB2_MeshBaker bakerBlocksSoftAlpha;
	public MB2_MeshBaker bakerBlocksSoftAlphaJpeg;
	public MB2_MeshBaker bakerBlocksSoftJpeg;

	/// <summary>
	/// Per-kind record of the objects passed to the baker on the previous call, held as a private
	/// copy of that call's list. It becomes the deletion set for the next call and is replaced on
	/// every call, never appended to.
	/// </summary>
	public List<GameObject> expiredAntArmy;
	public List<GameObject> expiredAntBigHead;
	public List<GameObject> expiredAntBlack;
	public List<GameObject> expiredAntBullet;
	public List<GameObject> expiredAntCrazy;
	public List<GameObject> expiredAntFire;
	public List<GameObject> expiredAntGhost;
	public List<GameObject> expiredAntHoneyPot;
	public List<GameObject> expiredAntLeafCutter;
	public List<GameObject> expiredAntLemon;
	public List<GameObject> expiredAntOdor;
	public List<GameObject> expiredAntPharaoh;
	public List<GameObject> expiredAntSlaveMaster;
	public List<GameObject> expiredBlockHard;
	public List<GameObject> expiredBlockSoftAlpha;
	public List<GameObject> expiredBlockSoftAlphaJpeg;
	public List<GameObject> expiredBlockSoftJpeg;

	/// <summary>
	/// Cached renderer from under each ant baker's resultSceneObject, filled by the matching
	/// FindSMR method. This class never sets it back to null, so the child search runs again only
	/// while the field compares equal to null.
	/// </summary>
	public SkinnedMeshRenderer smrArmyAnt;
	public SkinnedMeshRenderer smrBigHeadAnt;
	public SkinnedMeshRenderer smrBlackAnt;
	public SkinnedMeshRenderer smrBulletAnt;
	public SkinnedMeshRenderer smrCrazyAnt;
	public SkinnedMeshRenderer smrFireAnt;
	public SkinnedMeshRenderer smrGhostAnt;
	public SkinnedMeshRenderer smrHoneyPotAnt;
	public SkinnedMeshRenderer smrLeafCutterAnt;
	public SkinnedMeshRenderer smrLemonAnt;
	public SkinnedMeshRenderer smrOdorAnt;
	public SkinnedMeshRenderer smrPharaohAnt;
	public SkinnedMeshRenderer smrSlaveMasterAnt;

	/// <summary>
	/// Replaces every expired list with a new empty one, dropping anything assigned in the
	/// Inspector. As a result, the first bake of each kind after Start takes the add-only branch
	/// and deletes nothing.
	/// </summary>
	void Start() {
		this.expiredAntArmy = new List<GameObject>();
		this.expiredAntBigHead = new List<GameObject>();
		this.expiredAntBlack = new List<GameObject>();
		this.expiredAntBullet = new List<GameObject>();
		this.expiredAntCrazy = new List<GameObject>();
		this.expiredAntFire = new List<GameObject>();
		this.expiredAntGhost = new List<GameObject>();
		this.expiredAntHoneyPot = new List<GameObject>();
		this.expiredAntLeafCutter = new List<GameObject>();
		this.expiredAntLemon = new List<GameObject>();
		this.expiredAntOdor = new List<GameObject>();
		this.expiredAntPharaoh = new List<GameObject> ();
		this.expiredAntSlaveMaster = new List<GameObject>();
		this.expiredBlockHard = new List<GameObject>();
		this.expiredBlockSoftAlpha = new List<GameObject>();
		this.expiredBlockSoftAlphaJpeg = new List<GameObject>();
		this.expiredBlockSoftJpeg = new List<GameObject>();
	}

	/// <summary>
	/// Finds and caches the skinned renderer under the baker's combined result. The lookup runs
	/// only while the cached field is null and the baker's resultSceneObject exists; a clear before
	/// the first bake has none, and the field stays null.
	/// </summary>
	public void FindSMRArmyAnt() {
		if (this.smrArmyAnt == null && this.bakerAntArmy.resultSceneObject != null) {
			this.smrArmyAnt = this.bakerAntArmy.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			// Set only at the moment the renderer is first cached, so Unity keeps updating this
			// combined skinned mesh even while no camera sees it.
			this.smrArmyAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup as FindSMRArmyAnt, reading bakerAntBigHead and caching into smrBigHeadAnt.
	/// </summary>
	public void FindSMRBigHeadAnt() {
		if (this.smrBigHeadAnt == null && this.bakerAntBigHead.resultSceneObject != null) {
			this.smrBigHeadAnt = this.bakerAntBigHead.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrBigHeadAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntBlack into smrBlackAnt.
	/// </summary>
	public void FindSMRBlackAnt() {
		if (this.smrBlackAnt == null && this.bakerAntBlack.resultSceneObject != null) {
			this.smrBlackAnt = this.bakerAntBlack.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrBlackAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntBullet into smrBulletAnt.
	/// </summary>
	public void FindSMRBulletAnt() {
		if (this.smrBulletAnt == null && this.bakerAntBullet.resultSceneObject != null) {
			this.smrBulletAnt = this.bakerAntBullet.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrBulletAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntCrazy into smrCrazyAnt.
	/// </summary>
	public void FindSMRCrazyAnt() {
		if (this.smrCrazyAnt == null && this.bakerAntCrazy.resultSceneObject != null) {
			this.smrCrazyAnt = this.bakerAntCrazy.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrCrazyAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntFire into smrFireAnt.
	/// </summary>
	public void FindSMRFireAnt() {
		if (this.smrFireAnt == null && this.bakerAntFire.resultSceneObject != null) {
			this.smrFireAnt = this.bakerAntFire.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrFireAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntGhost into smrGhostAnt.
	/// </summary>
	public void FindSMRGhostAnt() {
		if (this.smrGhostAnt == null && this.bakerAntGhost.resultSceneObject != null) {
			this.smrGhostAnt = this.bakerAntGhost.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrGhostAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntHoneyPot into smrHoneyPotAnt.
	/// </summary>
	public void FindSMRHoneyPotAnt() {
		if (this.smrHoneyPotAnt == null && this.bakerAntHoneyPot.resultSceneObject != null) {
			this.smrHoneyPotAnt = this.bakerAntHoneyPot.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrHoneyPotAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntLeafCutter into smrLeafCutterAnt.
	/// </summary>
	public void FindSMRLeafCutterAnt() {
		if (this.smrLeafCutterAnt == null && this.bakerAntLeafCutter.resultSceneObject != null) {
			this.smrLeafCutterAnt = this.bakerAntLeafCutter.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrLeafCutterAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntLemon into smrLemonAnt.
	/// </summary>
	public void FindSMRLemonAnt() {
		if (this.smrLemonAnt == null && this.bakerAntLemon.resultSceneObject != null) {
			this.smrLemonAnt = this.bakerAntLemon.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrLemonAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntOdor into smrOdorAnt.
	/// </summary>
	public void FindSMROdorAnt() {
		if (this.smrOdorAnt == null && this.bakerAntOdor.resultSceneObject != null) {
			this.smrOdorAnt = this.bakerAntOdor.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrOdorAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntPharaoh into smrPharaohAnt.
	/// </summary>
	public void FindSMRPharaohAnt() {
		if (this.smrPharaohAnt == null && this.bakerAntPharaoh.resultSceneObject != null) {
			this.smrPharaohAnt = this.bakerAntPharaoh.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrPharaohAnt.updateWhenOffscreen = true;
		}
	}
	/// <summary>
	/// Same lazy lookup, from bakerAntSlaveMaster into smrSlaveMasterAnt.
	/// </summary>
	public void FindSMRSlaveMasterAnt() {
		if (this.smrSlaveMasterAnt == null && this.bakerAntSlaveMaster.resultSceneObject != null) {
			this.smrSlaveMasterAnt = this.bakerAntSlaveMaster.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
			this.smrSlaveMasterAnt.updateWhenOffscreen = true;
		}
	}
	
	/// <summary>
	/// freshGO must be non-null because its Count is read first, but it may be empty. Example:
	/// calls with [A,B], then [C], then []. The first adds A and B with no deletions, the second
	/// adds C and deletes A and B, and the third clears the mesh and leaves expiredAntArmy empty.
	/// </summary>
	public void BakeAntArmy (List<GameObject> freshGO) {
		// Both lists are non-empty, so a single AddDeleteGameObjects call adds the new set and
		// removes the previous call's set; Apply runs before the renderer is looked at.
		if (freshGO.Count > 0 && this.expiredAntArmy.Count > 0) {
			this.bakerAntArmy.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntArmy.ToArray());
			this.bakerAntArmy.Apply();
			// Copied, not aliased, so later changes the caller makes to freshGO do not change what
			// the next call deletes.
			this.expiredAntArmy = new List<GameObject>(freshGO);
			// The renderer is enabled only when a result object exists and a SkinnedMeshRenderer
			// was found under it; otherwise the bake still stands and the renderer's state is left
			// as it was.
			if (this.bakerAntArmy.resultSceneObject != null) {
				FindSMRArmyAnt ();
				if (this.smrArmyAnt != null) {
					this.smrArmyAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntArmy.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntArmy.Apply();
			this.expiredAntArmy = new List<GameObject>(freshGO);
			if (this.bakerAntArmy.resultSceneObject != null) {
				FindSMRArmyAnt ();
				if (this.smrArmyAnt != null) {
					this.smrArmyAnt.enabled = true;
				} 
			}
		} else {
			// An empty freshGO clears the whole baker with ClearMesh instead of deleting the
			// recorded objects one by one; Apply is not called on this path.
			this.bakerAntArmy.ClearMesh();
			this.expiredAntArmy = new List<GameObject>();
			// The renderer is hidden only if the combiner reports zero objects after the clear.
			// FindSMRArmyAnt runs first, so a renderer not yet cached can still be found and
			// disabled, provided a result object exists.
			if (this.bakerAntArmy.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRArmyAnt ();
				if (this.smrArmyAnt != null) {
					this.smrArmyAnt.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Same three-way flow as BakeAntArmy over bakerAntBigHead, expiredAntBigHead and
	/// smrBigHeadAnt: swap the previous set for the new one, add only, or clear and hide the
	/// renderer.
	/// </summary>
	public void BakeAntBigHead (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntBigHead.Count > 0) {
			this.bakerAntBigHead.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntBigHead.ToArray());
			this.bakerAntBigHead.Apply();
			this.expiredAntBigHead = new List<GameObject>(freshGO);
			if (this.bakerAntBigHead.resultSceneObject != null) {
				FindSMRBigHeadAnt ();
				if (this.smrBigHeadAnt != null) {
					this.smrBigHeadAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntBigHead.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntBigHead.Apply();
			this.expiredAntBigHead = new List<GameObject>(freshGO);
			if (this.bakerAntBigHead.resultSceneObject != null) {
				FindSMRBigHeadAnt ();
				if (this.smrBigHeadAnt != null) {
					this.smrBigHeadAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntBigHead.ClearMesh();
			this.expiredAntBigHead = new List<GameObject>();
			// Disable is skipped whenever the combiner still lists any object after ClearMesh.
			if (this.bakerAntBigHead.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRBigHeadAnt ();
				if (this.smrBigHeadAnt != null) {
					this.smrBigHeadAnt.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntBlack, expiredAntBlack and smrBlackAnt; an empty list
	/// clears the baker and records nothing to delete next time.
	/// </summary>
	public void BakeAntBlack (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntBlack.Count > 0) {
			this.bakerAntBlack.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntBlack.ToArray());
			this.bakerAntBlack.Apply();
			this.expiredAntBlack = new List<GameObject>(freshGO);
			if (this.bakerAntBlack.resultSceneObject != null) {
				FindSMRBlackAnt ();
				if (this.smrBlackAnt != null) {
					this.smrBlackAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntBlack.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntBlack.Apply();
			this.expiredAntBlack = new List<GameObject>(freshGO);
			if (this.bakerAntBlack.resultSceneObject != null) {
				FindSMRBlackAnt ();
				if (this.smrBlackAnt != null) {
					this.smrBlackAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntBlack.ClearMesh();
			this.expiredAntBlack = new List<GameObject>();
			if (this.bakerAntBlack.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRBlackAnt ();
				if (this.smrBlackAnt != null) {
					this.smrBlackAnt.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntBullet, expiredAntBullet and smrBulletAnt. Only the enable
	/// steps follow Apply; the clear path never calls Apply.
	/// </summary>
	public void BakeAntBullet (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntBullet.Count > 0) {
			this.bakerAntBullet.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntBullet.ToArray());
			this.bakerAntBullet.Apply();
			this.expiredAntBullet = new List<GameObject>(freshGO);
			if (this.bakerAntBullet.resultSceneObject != null) {
				FindSMRBulletAnt ();
				if (this.smrBulletAnt != null) {
					this.smrBulletAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntBullet.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntBullet.Apply();
			this.expiredAntBullet = new List<GameObject>(freshGO);
			if (this.bakerAntBullet.resultSceneObject != null) {
				FindSMRBulletAnt ();
				if (this.smrBulletAnt != null) {
					this.smrBulletAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntBullet.ClearMesh();
			this.expiredAntBullet = new List<GameObject>();
			if (this.bakerAntBullet.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRBulletAnt ();
				if (this.smrBulletAnt != null) {
					this.smrBulletAnt.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntCrazy, expiredAntCrazy and smrCrazyAnt; the stored list is
	/// always a fresh copy of the incoming one.
	/// </summary>
	public void BakeAntCrazy (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntCrazy.Count > 0) {
			this.bakerAntCrazy.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntCrazy.ToArray());
			this.bakerAntCrazy.Apply();
			this.expiredAntCrazy = new List<GameObject>(freshGO);
			if (this.bakerAntCrazy.resultSceneObject != null) {
				FindSMRCrazyAnt ();
				if (this.smrCrazyAnt != null) {
					this.smrCrazyAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntCrazy.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntCrazy.Apply();
			this.expiredAntCrazy = new List<GameObject>(freshGO);
			if (this.bakerAntCrazy.resultSceneObject != null) {
				FindSMRCrazyAnt ();
				if (this.smrCrazyAnt != null) {
					this.smrCrazyAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntCrazy.ClearMesh();
			this.expiredAntCrazy = new List<GameObject>();
			if (this.bakerAntCrazy.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRCrazyAnt ();
				if (this.smrCrazyAnt != null) {
					this.smrCrazyAnt.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntFire, expiredAntFire and smrFireAnt. Passing the same
	/// objects twice sends them as both additions and deletions on the second call.
	/// </summary>
	public void BakeAntFire (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntFire.Count > 0) {
			this.bakerAntFire.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntFire.ToArray());
			this.bakerAntFire.Apply();
			this.expiredAntFire = new List<GameObject>(freshGO);
			if (this.bakerAntFire.resultSceneObject != null) {
				FindSMRFireAnt ();
				if (this.smrFireAnt != null) {
					this.smrFireAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntFire.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntFire.Apply();
			this.expiredAntFire = new List<GameObject>(freshGO);
			if (this.bakerAntFire.resultSceneObject != null) {
				FindSMRFireAnt ();
				if (this.smrFireAnt != null) {
					this.smrFireAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntFire.ClearMesh();
			this.expiredAntFire = new List<GameObject>();
			if (this.bakerAntFire.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRFireAnt ();
				if (this.smrFireAnt != null) {
					this.smrFireAnt.enabled = false;
				}
			}
		}	
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntGhost, expiredAntGhost and smrGhostAnt; the renderer is
	/// looked up lazily on whichever path first finds a result object.
	/// </summary>
	public void BakeAntGhost (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntGhost.Count > 0) {
			this.bakerAntGhost.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntGhost.ToArray());
			this.bakerAntGhost.Apply();
			this.expiredAntGhost = new List<GameObject>(freshGO);
			if (this.bakerAntGhost.resultSceneObject != null) {
				FindSMRGhostAnt ();
				if (this.smrGhostAnt != null) {
					this.smrGhostAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntGhost.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntGhost.Apply();
			this.expiredAntGhost = new List<GameObject>(freshGO);
			if (this.bakerAntGhost.resultSceneObject != null) {
				FindSMRGhostAnt ();
				if (this.smrGhostAnt != null) {
					this.smrGhostAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntGhost.ClearMesh();
			this.expiredAntGhost = new List<GameObject>();
			if (this.bakerAntGhost.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRGhostAnt ();
				if (this.smrGhostAnt != null) {
					this.smrGhostAnt.enabled = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntHoneyPot, expiredAntHoneyPot and smrHoneyPotAnt.
	/// </summary>
	public void BakeAntHoneyPot (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntHoneyPot.Count > 0) {
			this.bakerAntHoneyPot.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntHoneyPot.ToArray());
			this.bakerAntHoneyPot.Apply();
			this.expiredAntHoneyPot = new List<GameObject>(freshGO);
			if (this.bakerAntHoneyPot.resultSceneObject != null) {
				FindSMRHoneyPotAnt ();
				if (this.smrHoneyPotAnt != null) {
					this.smrHoneyPotAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntHoneyPot.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntHoneyPot.Apply();
			this.expiredAntHoneyPot = new List<GameObject>(freshGO);
			if (this.bakerAntHoneyPot.resultSceneObject != null) {
				FindSMRHoneyPotAnt ();
				if (this.smrHoneyPotAnt != null) {
					this.smrHoneyPotAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntHoneyPot.ClearMesh();
			this.expiredAntHoneyPot = new List<GameObject>();
			if (this.bakerAntHoneyPot.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRHoneyPotAnt ();
				if (this.smrHoneyPotAnt != null) {
					this.smrHoneyPotAnt.enabled = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntLeafCutter, expiredAntLeafCutter and smrLeafCutterAnt.
	/// </summary>
	public void BakeAntLeafCutter (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntLeafCutter.Count > 0) {
			this.bakerAntLeafCutter.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntLeafCutter.ToArray());
			this.bakerAntLeafCutter.Apply();
			this.expiredAntLeafCutter = new List<GameObject>(freshGO);
			if (this.bakerAntLeafCutter.resultSceneObject != null) {
				FindSMRLeafCutterAnt ();
				if (this.smrLeafCutterAnt != null) {
					this.smrLeafCutterAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntLeafCutter.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntLeafCutter.Apply();
			this.expiredAntLeafCutter = new List<GameObject>(freshGO);
			if (this.bakerAntLeafCutter.resultSceneObject != null) {
				FindSMRLeafCutterAnt ();
				if (this.smrLeafCutterAnt != null) {
					this.smrLeafCutterAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntLeafCutter.ClearMesh();
			this.expiredAntLeafCutter = new List<GameObject>();
			if (this.bakerAntLeafCutter.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRLeafCutterAnt ();
				if (this.smrLeafCutterAnt != null) {
					this.smrLeafCutterAnt.enabled = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntLemon, expiredAntLemon and smrLemonAnt.
	/// </summary>
	public void BakeAntLemon (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntLemon.Count > 0) {
			this.bakerAntLemon.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntLemon.ToArray());
			this.bakerAntLemon.Apply();
			this.expiredAntLemon = new List<GameObject>(freshGO);
			if (this.bakerAntLemon.resultSceneObject != null) {
				FindSMRLemonAnt ();
				if (this.smrLemonAnt != null) {
					this.smrLemonAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntLemon.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntLemon.Apply();
			this.expiredAntLemon = new List<GameObject>(freshGO);
			if (this.bakerAntLemon.resultSceneObject != null) {
				FindSMRLemonAnt ();
				if (this.smrLemonAnt != null) {
					this.smrLemonAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntLemon.ClearMesh();
			this.expiredAntLemon = new List<GameObject>();
			if (this.bakerAntLemon.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRLemonAnt ();
				if (this.smrLemonAnt != null) {
					this.smrLemonAnt.enabled = false;
				}
			}
			
		}		
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntOdor, expiredAntOdor and smrOdorAnt.
	/// </summary>
	public void BakeAntOdor (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntOdor.Count > 0) {
			this.bakerAntOdor.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntOdor.ToArray());
			this.bakerAntOdor.Apply();
			this.expiredAntOdor = new List<GameObject>(freshGO);
			if (this.bakerAntOdor.resultSceneObject != null) {
				FindSMROdorAnt ();
				if (this.smrOdorAnt != null) {
					this.smrOdorAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntOdor.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntOdor.Apply();
			this.expiredAntOdor = new List<GameObject>(freshGO);
			if (this.bakerAntOdor.resultSceneObject != null) {
				FindSMROdorAnt ();
				if (this.smrOdorAnt != null) {
					this.smrOdorAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntOdor.ClearMesh();
			this.expiredAntOdor = new List<GameObject>();
			if (this.bakerAntOdor.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMROdorAnt ();
				if (this.smrOdorAnt != null) {
					this.smrOdorAnt.enabled = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Same three-way flow over bakerAntPharaoh, expiredAntPharaoh and smrPharaohAnt.
	/// </summary>
	public void BakeAntPharaoh (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntPharaoh.Count > 0) {
			this.bakerAntPharaoh.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntPharaoh.ToArray());
			this.bakerAntPharaoh.Apply();
			this.expiredAntPharaoh = new List<GameObject>(freshGO);
			if (this.bakerAntPharaoh.resultSceneObject != null) {
				FindSMRPharaohAnt ();
				if (this.smrPharaohAnt != null) {
					this.smrPharaohAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntPharaoh.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntPharaoh.Apply();
			this.expiredAntPharaoh = new List<GameObject>(freshGO);
			if (this.bakerAntPharaoh.resultSceneObject != null) {
				FindSMRPharaohAnt ();
				if (this.smrPharaohAnt != null) {
					this.smrPharaohAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntPharaoh.ClearMesh();
			this.expiredAntPharaoh = new List<GameObject>();
			if (this.bakerAntPharaoh.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRPharaohAnt ();
				if (this.smrPharaohAnt != null) {
					this.smrPharaohAnt.enabled = false;
				}
			}
		}		
	}
	
	
	/// <summary>
	/// Same three-way flow over bakerAntSlaveMaster, expiredAntSlaveMaster and smrSlaveMasterAnt,
	/// the last of the thirteen ant kinds.
	/// </summary>
	public void BakeAntSlaveMaster (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredAntSlaveMaster.Count > 0) {
			this.bakerAntSlaveMaster.AddDeleteGameObjects(freshGO.ToArray(), this.expiredAntSlaveMaster.ToArray());
			this.bakerAntSlaveMaster.Apply();
			this.expiredAntSlaveMaster = new List<GameObject>(freshGO);
			if (this.bakerAntSlaveMaster.resultSceneObject != null) {
				FindSMRSlaveMasterAnt ();
				if (this.smrSlaveMasterAnt != null) {
					this.smrSlaveMasterAnt.enabled = true;
				} 
			}
		} else if (freshGO.Count > 0) {
			this.bakerAntSlaveMaster.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerAntSlaveMaster.Apply();
			this.expiredAntSlaveMaster = new List<GameObject>(freshGO);
			if (this.bakerAntSlaveMaster.resultSceneObject != null) {
				FindSMRSlaveMasterAnt ();
				if (this.smrSlaveMasterAnt != null) {
					this.smrSlaveMasterAnt.enabled = true;
				} 
			}
		} else {
			this.bakerAntSlaveMaster.ClearMesh();
			this.expiredAntSlaveMaster = new List<GameObject>();
			if (this.bakerAntSlaveMaster.meshCombiner.GetObjectsInCombined().Count == 0) {
				FindSMRSlaveMasterAnt ();
				if (this.smrSlaveMasterAnt != null) {
					this.smrSlaveMasterAnt.enabled = false;
				}
			}
		}		
	}
	
	/// <summary>
	/// Same add, delete and clear flow as the ant bakes for bakerBlocksHard, with no renderer
	/// lookup or enable step. Example: [A], then [], then [B]: A is added, then the mesh is
	/// cleared, then B is added with nothing to delete.
	/// </summary>
	public void BakeBlockHard (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredBlockHard.Count > 0) {
			this.bakerBlocksHard.AddDeleteGameObjects(freshGO.ToArray(), this.expiredBlockHard.ToArray());
			this.bakerBlocksHard.Apply();
			this.expiredBlockHard = new List<GameObject>(freshGO);
		} else if (freshGO.Count > 0) {
			this.bakerBlocksHard.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerBlocksHard.Apply();
			this.expiredBlockHard = new List<GameObject>(freshGO);
		} else {
			// Clearing leaves expiredBlockHard empty, so the next non-empty call takes the
			// add-only branch.
			this.bakerBlocksHard.ClearMesh();
			this.expiredBlockHard = new List<GameObject>();
		}
	}
	
	/// <summary>
	/// Block flow for bakerBlocksSoftAlpha and expiredBlockSoftAlpha: swap, add only, or clear,
	/// with no renderer handling.
	/// </summary>
	public void BakeBlockSoftAlpha (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredBlockSoftAlpha.Count > 0) {
			this.bakerBlocksSoftAlpha.AddDeleteGameObjects(freshGO.ToArray(), this.expiredBlockSoftAlpha.ToArray());
			this.bakerBlocksSoftAlpha.Apply();
			this.expiredBlockSoftAlpha = new List<GameObject>(freshGO);
		} else if (freshGO.Count > 0) {
			this.bakerBlocksSoftAlpha.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerBlocksSoftAlpha.Apply();
			this.expiredBlockSoftAlpha = new List<GameObject>(freshGO);
		} else {
			this.bakerBlocksSoftAlpha.ClearMesh();
			this.expiredBlockSoftAlpha = new List<GameObject>();
		}
	}
	
	/// <summary>
	/// Block flow for bakerBlocksSoftAlphaJpeg and expiredBlockSoftAlphaJpeg; freshGO must be
	/// non-null here as well.
	/// </summary>
	public void BakeBlockSoftAlphaJpeg (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredBlockSoftAlphaJpeg.Count > 0) {
			this.bakerBlocksSoftAlphaJpeg.AddDeleteGameObjects(freshGO.ToArray(), this.expiredBlockSoftAlphaJpeg.ToArray());
			this.bakerBlocksSoftAlphaJpeg.Apply();
			this.expiredBlockSoftAlphaJpeg = new List<GameObject>(freshGO);
		} else if (freshGO.Count > 0) {
			this.bakerBlocksSoftAlphaJpeg.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerBlocksSoftAlphaJpeg.Apply();
			this.expiredBlockSoftAlphaJpeg = new List<GameObject>(freshGO);
		} else {
			this.bakerBlocksSoftAlphaJpeg.ClearMesh();
			this.expiredBlockSoftAlphaJpeg = new List<GameObject>();
		}		
	}
	
	/// <summary>
	/// Block flow for bakerBlocksSoftJpeg and expiredBlockSoftJpeg, the last of the four block
	/// kinds.
	/// </summary>
	public void BakeBlockSoftJpeg (List<GameObject> freshGO) {
		if (freshGO.Count > 0 && this.expiredBlockSoftJpeg.Count > 0) {
			this.bakerBlocksSoftJpeg.AddDeleteGameObjects(freshGO.ToArray(), this.expiredBlockSoftJpeg.ToArray());
			this.bakerBlocksSoftJpeg.Apply();
			this.expiredBlockSoftJpeg = new List<GameObject>(freshGO);
		} else if (freshGO.Count > 0) {
			this.bakerBlocksSoftJpeg.AddDeleteGameObjects(freshGO.ToArray(), null);
			this.bakerBlocksSoftJpeg.Apply();
			this.expiredBlockSoftJpeg = new List<GameObject>(freshGO);
		} else {
			this.bakerBlocksSoftJpeg.ClearMesh();
			this.expiredBlockSoftJpeg = new List<GameObject>();	
		}		
	}
	
	
}
