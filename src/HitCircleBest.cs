/*
 * Debug marker: when the debug manager's isHitCircle is on, it shows its mesh under the player
 * side's chase character, or under the enemy side's if the player side has none, and stretches it
 * to that character's dive-receive collision in x and z. Otherwise the mesh is hidden.
 */
using UnityEngine;

/// <summary>
/// コリジョンの大きさを示すためのクラス.
/// </summary>
public class HitCircleBest : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
    {
        // The player side is checked first, so it wins when both managers report a chase
        // character.
        if (Singleton<GameManager>.Instance.DebugManager.isHitCircle && CharacterSingleton< PlayerManager>.Instance.ChaseCharactor != null)
        {
            GetComponent<MeshRenderer>().enabled = true;
            Vector3 pos = CharacterSingleton<PlayerManager>.Instance.ChaseCharactor.transform.position;
            // The marker keeps its own height; only x and z follow the character.
            pos.y = transform.position.y;
            transform.position = pos;
            // The y scale is left as set, so the marker's thickness stays fixed.
            Vector3 size = transform.localScale;
            size.x = CharacterSingleton<PlayerManager>.Instance.ChaseCharactor.ReceiveDiveCollision.size.x;
            size.z = CharacterSingleton<PlayerManager>.Instance.ChaseCharactor.ReceiveDiveCollision.size.z;
            transform.localScale = size;
        }
        else if (Singleton<GameManager>.Instance.DebugManager.isHitCircle && CharacterSingleton<EnemyManager>.Instance.ChaseCharactor != null
            )
        {
            GetComponent<MeshRenderer>().enabled = true;
            Vector3 pos = CharacterSingleton<EnemyManager>.Instance.ChaseCharactor.transform.position;
            pos.y = transform.position.y;
            transform.position = pos;
            Vector3 size = transform.localScale;
            size.x = CharacterSingleton<EnemyManager>.Instance.ChaseCharactor.ReceiveDiveCollision.size.x;
            size.z = CharacterSingleton<EnemyManager>.Instance.ChaseCharactor.ReceiveDiveCollision.size.z;
            transform.localScale = size;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
