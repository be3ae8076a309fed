using UnityEngine;


/// <summary>
/// Item that attaches itself to parentTransform at its local origin on Start.
/// </summary>
public class ItemInHand : MonoBehaviour
{
    protected bool isOn;
    public Transform parentTransform;
    // Use this for initialization
    void Start()
    {
        this.transform.SetParent(parentTransform);
        this.transform.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
    }


    public virtual void On()
    {
        isOn = true;
    }

    public virtual void Off()
    {
        isOn = false;
    }
}
