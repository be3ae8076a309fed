/*
 * Acts as a pickup trigger: when a character with CharParameters enters, it adds itemCount
 * grenades or molotovs to the inventory, saves it, and marks the enclosing quest as won.
 */
using UnityEngine;

public class FindItemJob : MonoBehaviour {

    public enum TYPE_ITEM
    {
        NONE,
        MOLOTOV,
        GRENADES,
    }

    public TYPE_ITEM typeItem = TYPE_ITEM.NONE;
    public int itemCount = 10;

	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            if(typeItem == TYPE_ITEM.GRENADES)
            {
                CharParameters.inst.InventarGrenades += itemCount;
                CharParameters.inst.ForceToSaveParams();
            }
            else if(typeItem == TYPE_ITEM.MOLOTOV)
            {
                CharParameters.inst.InventarMolotov += itemCount;
                CharParameters.inst.ForceToSaveParams();
            }

            // This runs for every item type, including NONE, which grants no item but still wins
            // the quest.
            GetComponentInParent<BaseQuest>().Completed(true);
        }
    }
}
