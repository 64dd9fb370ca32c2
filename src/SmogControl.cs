/*
 * Spawns pooled smog over tiles, clears it, and moves it to tree markers on the current player's
 * board. Each tile keeps its spawned smog in tile.smog. MoveSmogTo's one-second tween calls
 * SmogMoved, which restores GUI input and checks the target tree, while TakeTree marks the first
 * unmarked tree directly.
 */
using UnityEngine;
using PathologicalGames;

public class SmogControl : MonoBehaviour {

    public Transform smogPrefab;

    public Tree3dControl tree3d;

    /// <summary>
    /// Awake sets this, so other code reaches the most recently woken instance without holding a
    /// reference.
    /// </summary>
    public static SmogControl instance;

    public void Awake()
	{
		instance = this;
	}

    /// <summary>
    /// Smog generators make smog when the die lands from the throw 
    /// </summary>
    public void CreateSmogAt(Tile tile)
    {
		// The smog sits 0.5 along x from the tile centre and takes its height from this object,
		// not from the tile.
		Transform smog = PoolManager.Pools["Smog"].Spawn(smogPrefab, new Vector3(tile.transform.position.x + 0.5f, transform.position.y, tile.transform.position.z), Quaternion.identity);
        smog.gameObject.GetComponent<ParticleSystem>().loop = true;
        tile.smog = smog;

    }

    public void RemoveAllSmogButSelected(Tile selectedTile)
    {
        foreach (Tile tile in GameController.instance.currentTiles)
        {
            // Instance IDs compare object identity, and only active smog is despawned. The
            // tile.smog reference is left pointing at the despawned Transform.
            if (tile.smog != null && tile.GetInstanceID() != selectedTile.GetInstanceID() && tile.smog.gameObject.activeSelf)
            {
                PoolManager.Pools["Smog"].Despawn(tile.smog);
            }
        }
    }

    /// <summary>
    /// Destroy all smog.
    /// </summary>
    public void DestroyAllSmog()
    {
        DebugSettings.DebugLog("Destroy all smog");
        PoolManager.Pools["Smog"].DespawnAll();

        // After the pool is emptied, each tile's reference is cleared so tile.smog != null no
        // longer reports smog.
        foreach (Tile tile in GameController.instance.currentTiles)
        {
            if (tile.smog != null)
            {
                tile.smog = null;
            }
        }
    }

    public void MoveSmogTo(Tile tile)
    {

		bool treeOverride = false;
        int i = 0;
        // The target is the tree just before the first unmarked entry: marked, marked, unmarked
        // gives trees[1]. With no unmarked entry, the last tree is used.
        foreach (TreeData t in GameController.instance.GetCurrentPlayer().playerBoard.treeData)
        {
            if (t.marked == false && !treeOverride)
            {
                tree3d = GUIInteractionControl.instance.trees[i -1];
                treeOverride = true;
            }
            i++;
        }

		if(!treeOverride) tree3d = GUIInteractionControl.instance.trees[GUIInteractionControl.instance.trees.Count -1];

        LeanTween.move(tile.smog.gameObject, tree3d.gameObject.transform.position, 1.0f).setOnComplete(SmogMoved);
    }

    public void SmogMoved()
    {
        GUIInteractionControl.instance.SetGuiState("Normal");   //enables input after being disabled by recycle
        GUIInteractionControl.EnableControl();

        tree3d.TreeChecked(true);
        GameController.instance.selectedTile.smog.gameObject.GetComponent<ParticleSystem>().loop = false;
    }




    public void TakeTree()
    {

		bool treeOverride = false; //prevent 7th tree..
        int i = 0;
        // Only the first unmarked entry is marked, and its tree gets TreeChecked(false). If all
        // entries are already marked, nothing changes.
        foreach (TreeData t in GameController.instance.GetCurrentPlayer().playerBoard.treeData)
        {
            if (t.marked == false && !treeOverride)
            {
                tree3d = GUIInteractionControl.instance.trees[i];
                tree3d.TreeChecked(false);
                t.marked = true;
                treeOverride = true;
            }
            i++;
        }


    }
}
