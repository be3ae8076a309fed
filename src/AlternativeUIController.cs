using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Drives a ThirdPersonCharacter from two inputs: holding mouse button 0 (a touch on mobile) moves
/// forward, and tilting the device steers sideways.
/// </summary>
public class AlternativeUIController : MonoBehaviour
{
    private ThirdPersonCharacter m_Character;   // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;
    private bool m_Jump;
    
    
    private void Start()
    {

        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use self-relative controls in this case, which may feel weird as it's not what most would be used to.
        }

        // get the third person character ( this should never be null due to require component )
        m_Character = GetComponent<ThirdPersonCharacter>();
    }
    
    // Fixed update is called in sync with physics
    private void FixedUpdate()
    {

        float h = 0f;
        // There is no backward input, so forward speed is only ever 0 or 1.
        if(Input.GetMouseButton(0)) h = 1;
        float v = 0f;
        // Tilt smaller than 0.3 counts as zero so a roughly level phone doesn't drift. Past that
        // the raw value is used, so sideways speed jumps from 0 to about 0.3.
        if (Mathf.Abs(Input.acceleration.x) > 0.3f) v = Input.acceleration.x;
        
        // calculate move direction to pass to character
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            m_Move =  h*m_CamForward + v*m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = h*Vector3.forward + v*Vector3.right;
        }
        // Crouch and jump are always passed as false.
        m_Character.Move(m_Move, false, false);
    }
    
    
}
