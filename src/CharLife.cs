/*
 * Tracks a character's health and fire resistance and applies hits from collisions, explosions and
 * fire. Those hits reach SetDamage, which knocks the character down or plays a hit reaction,
 * subtracts health, and on the killing hit either ends the game for the player or ragdolls and
 * removes a non-player character, dropping money. Fire damage first drains fire resistance,
 * refilled in Start, before it reaches health. OnHealthChanged listeners get the remaining and
 * maximum health after each hit.
 */
using UnityEngine;

public class CharLife : MonoBehaviour,IFire
{
    public Transform money;
    public float lifes = 10;

	private float maxLife = 100;
    public float MaxLife
    {
        get { return maxLife; }
    }
    public float maxFireResistance = 50;
    private float fireResistance;
    public float MaxFireResistance
    {
        get
        {
            return maxFireResistance;
        }
    }
    public float FireResistance
    {
        get
        {
            return fireResistance;
        }
        set
        {
            fireResistance = value;
        }
    }

	void Start () {
		RenewFireResistance();
	}
	
	void Update () {
	
    }
    void OnCollisionEnter (Collision c) {
		foreach (ContactPoint item in c.contacts) {
			float v=0;
			if(item.otherCollider.transform.root.GetComponent<Rigidbody>()){
				// A body with a root Rigidbody deals its speed times mass over 1000, e.g. 10 m/s
				// with mass 1500 gives 15; otherwise half this character's own speed is used.
				v=item.otherCollider.transform.root.GetComponent<Rigidbody>().velocity.magnitude*item.otherCollider.transform.root.GetComponent<Rigidbody>().mass/1000;
			}else{
				v=GetComponent<Rigidbody>().velocity.magnitude/2;
			}
			// Only the first contact is examined; impacts of 5 or less deal nothing.
			if(v>5){
                this.SetDamage(v);
            }
			break;
		}
	}
    public void SetDamage (float v, float knockDownProbability = 1)
    {
        // Without a ThirdPersonCharacter the hit has no effect at all.
        if (!this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>())
        {
            return;
        }

        // With the default probability of 1 nearly every hit knocks down; lower values sometimes
        // play the ResivePunch trigger instead.
        if (Random.value < knockDownProbability)
        {
            this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);
        } else
        {
            this.GetComponent<Animator>().SetTrigger("ResivePunch");
            
        }

        bool wasAlive = this.lifes > 0;
        this.lifes -= v;

        if (this.GetComponent<AIChar>())
        {
            this.GetComponent<AIChar>().FightingOn();
        }
        // Death handling runs once, on the hit that brings lifes to zero or below.
        if (wasAlive && this.lifes <= 0) {
            this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);

            bool is_player = false;
            if (this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() && this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().enabled == true)
            {
                is_player = true;
            } else
            {
                if (this.GetComponent<AttakeOnPlayer>() != null)
                {
                    // Experience goes only to non-player characters carrying AttakeOnPlayer.
                    CharParameters.inst.AddExp(100);
                }
            }

            if (!is_player) {
                GetComponent<Collider>().enabled=false;
                Destroy (GetComponent<AIChar> ());
                Destroy (GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl> ());
                Destroy (GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter> ());
                GetComponent<Animator>().enabled=false;
                Destroy (GetComponent<Rigidbody> ());
                if (GetComponentInChildren<RagdollEnabler>()) {
                    GetComponentInChildren<RagdollEnabler>().ActivateRagdoll ();
                }

                // Destroy takes effect at the end of the frame, so the ThirdPersonCharacter is
                // still reachable here.
                this.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(false);

            }
            if (is_player) {
                GameMenu.Instance.OnEnd (false, 0, 0, -1);
                // The handler removes itself, so each death restores health on one replay.
                System.Action restore = null;
                restore = delegate {
                    // Replay health is Max_health times 100, e.g. 2 gives 200.
                    lifes = CharParameters.inst.Max_health * 100;
                    GameMenu.Instance.OnReplaySuccess -= restore;
                };
                GameMenu.Instance.OnReplaySuccess += restore;
            } else {
                // The body stays in the scene for 10 seconds before removal.
                Destroy (gameObject, 10);
                if (money) {
                    Instantiate (money, transform.position + Vector3.up, new Quaternion ());
                }
                if (this.GetComponent<AttakeOnPlayer>() != null)
                {
                    Dostizhenia.inst.KilledPeople++;
                    
                }
            }
            
        }
        // Fires on every hit, including hits after death, reporting lifes against maxLife, which
        // is fixed at 100.
        if (OnHealthChanged != null)
        {
            OnHealthChanged(lifes, maxLife);
        }
    }
    public event System.Action<float, float> OnHealthChanged;

    public void DealFireDamage(float damage)
    {
        // Any positive resistance absorbs the whole hit, however large; only hits arriving at zero
        // or below reach SetDamage, with full knockdown chance.
        if (FireResistance > 0)
        {
            FireResistance -= damage;
        }
        else
        {
            SetDamage(damage, 1);
        }
    }

    public void RenewFireResistance()
    {
        FireResistance = MaxFireResistance;
    }
}
