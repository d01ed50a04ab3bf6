/*
 * Moves, tilts and fires the player's ship each frame from input. Movement scales the Horizontal
 * and Vertical axes by moveSpeed and frame time, then clamps the local position to the border
 * fields. Rotation is derived from that clamped position plus the same frame's axis values, so
 * ShipMovement must run before ShipRotation. Holding Space turns on emission for every laser
 * particle system, and releasing it turns emission off.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{ 
    [Header ("Ship Speed Parameters")]
    [SerializeField] float moveSpeed = 5f;

    [Header ("Ship Rotation Parameters")]
    [SerializeField] float rotationAngleX = 5f;
    [SerializeField] float rotationAngleY = 5f;
    [SerializeField] float rotationFactorX = 3f;
    [SerializeField] float rotationFactorZ = 3f;
    
    [Header ("Ship Movement Borders")]
    [SerializeField] float xBorderRange = 8f;
    [SerializeField] float yBorderPosMin = -1f;
    [SerializeField] float yBorderPosMax = 6f;

    [Header ("Ship Lasers")]

    [SerializeField] ParticleSystem[] lasers;

    float xMove;
    float yMove;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ShipMovement();
        ShipRotation();
        ShipFiring();
    }

    private void ShipMovement()
    {
        xMove = Input.GetAxis("Horizontal");
        yMove = Input.GetAxis("Vertical");

        // Example: full right input at 60 fps gives 1 * 0.0167 * 5 ≈ 0.083 units per frame before
        // clamping.
        float xOffset = xMove * Time.deltaTime * moveSpeed;
        float yOffset = yMove * Time.deltaTime * moveSpeed;
        
        float shipXPos = transform.localPosition.x + xOffset;
        float shipYPos = transform.localPosition.y + yOffset;

        float xClampedPos = Mathf.Clamp(shipXPos ,-xBorderRange, xBorderRange);
        float yClampedPos = Mathf.Clamp(shipYPos , yBorderPosMin , yBorderPosMax);
        
        transform.localPosition = new Vector3(xClampedPos, yClampedPos,transform.localPosition.z) ;
    }

    private void ShipRotation()
    {
        // Pitch grows with height: at y = 2 the position term is 2 * 5 = 10 degrees, and full up
        // input adds 1 * 3 = 3, giving 13.
        float cubeRotationX = transform.localPosition.y * rotationAngleX;
        float shipRotationX = yMove * rotationFactorX;
        float shipXRotation = cubeRotationX + shipRotationX;
        
        float cubeRotationY = transform.localPosition.x * rotationAngleY;
        float shipRotationZ = xMove * rotationFactorZ;
        
        transform.localRotation = Quaternion.Euler(shipXRotation, cubeRotationY, shipRotationZ);
    }

    private void ShipFiring()
    {
        if (Input.GetKey(KeyCode.Space))
        {
           ActivateLasers(); 
        }
        else
        {
            DiactivateLasers();
        }
    }

    private void ActivateLasers()
    {
        foreach (ParticleSystem laser in lasers)
        {
            // Emission is toggled instead of calling Play or Stop, so particles already emitted
            // keep flying.
            var particleEmmision = laser.GetComponent<ParticleSystem>().emission;
            particleEmmision.enabled = true; 
        }
           
    }
     private void DiactivateLasers()
    {
       foreach (ParticleSystem laser in lasers)
        {
            var particleEmmision = laser.GetComponent<ParticleSystem>().emission;
            particleEmmision.enabled = false; 
        }
    }
}
