/*
 * Moves the player and handles input. AllowMovement waits until a key press (off mobile) or a long
 * enough swipe sets _GM.isAlive. From then on it handles swipes and double taps each frame, where
 * double taps trigger ghost or rampage in ItemSlotController, and it calls Move. PlayFootSteps
 * plays a step sound every 0.2 seconds during the same alive period. Trigger callbacks collect
 * coins and keys, kill enemies on contact and push the player out from roofs.
 */
using System.Collections;
using UnityEngine;

public class Movement : MonoBehaviour
{
    public GameManager _GM;
    public ItemSlotController _ISC;

    /// <summary>
    /// Shared transform reference; Move reassigns it every frame.
    /// </summary>
    public TransformVariable player;
    public float movementspeed;
    private float h;
    private float v;

    // for input
    public float MinimumMoveDistanceThreshold = 0.01f;
    public float DoubleTapTimeThreshold = 0.3f;
    public float DoubleTapDistanceThreshold = 0.1f;
    public Vector2 startPos;
    public Vector2 direction;
    public bool directionChosen;
    public bool isMobile = false;
    public Animator anim;

    private float fingerTravelDistance;
    private float minimumNeededDistance;
    private float longestScreenSideResolution;
    private float firstTapTime;
    private Vector2 firstTapPos;

    /// <summary>
    /// Seconds spent inside Roof triggers; each overlapping roof adds to it, and leaving any roof
    /// resets it to zero.
    /// </summary>
    private float RoofChecker = 0;

    void Start()
    {
        player.thisTransform = transform;

        longestScreenSideResolution = Mathf.Max(Screen.width, Screen.height);
        // On a 1920 by 1080 screen, this is 19.2 pixels of finger travel.
        minimumNeededDistance = longestScreenSideResolution * MinimumMoveDistanceThreshold;

        StartCoroutine(AllowMovement());
        StartCoroutine(PlayFootSteps());
    }


    IEnumerator AllowMovement()
    {
        // wait on 1st tap/move
        while (!_GM.isAlive)
        {
            // On desktop any key starts play. On touch the first qualifying swipe starts play and
            // also sets the initial direction.
            if (!isMobile && Input.anyKeyDown)
            {
                _GM.isAlive = true;
            }

            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        startPos = touch.position;
                        break;

                    case TouchPhase.Moved:
                        // calculate distance
                        float fingerTravelDistance = Vector2.Distance(touch.position, startPos);
                        if (fingerTravelDistance > minimumNeededDistance)
                        {
                            // start the game
                            _GM.isAlive = true;

                            // clamp it down to -1 to 1 for animator purposes
                            direction = touch.position - startPos;
                            direction.Normalize();
                        }
                        break;
                }
            }

            yield return null;
        }

        // execute if isAlive == true
        while (_GM.isAlive)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    // only for checking ability tap
                    // have to do here or else isAlive will set back to false
                    case TouchPhase.Began:
                        startPos = touch.position;

                        // A second Began within DoubleTapTimeThreshold of the first counts as a
                        // double tap only if it lands within 10% of the longest side from the
                        // first tap, 192 pixels at 1920. Ghost takes priority over rampage, and at
                        // most one fires per tap.
                        if (Time.time < firstTapTime + DoubleTapTimeThreshold)
                        {
                            // The tap time is refreshed but firstTapPos is not, so a quick third
                            // tap is still measured from the original first tap.
                            firstTapTime = Time.time;
                            float tapDistance = Vector2.Distance(firstTapPos, touch.position);

                            // resolution based
                            float maxDistance = longestScreenSideResolution * DoubleTapDistanceThreshold;

                            if (tapDistance < maxDistance)
                            {
                                if (_ISC.GhostIsReady)
                                {
                                    _ISC.GhostIsReady = false;
                                    _ISC.Ghost();
                                }
                                else if (_ISC.RageIsReady)
                                {
                                    _ISC.RageIsReady = false;
                                    _ISC.RageMode();
                                }
                            }
                        }
                        else
                        {
                            firstTapTime = Time.time;
                            firstTapPos = startPos;
                        }

                        break;

                    case TouchPhase.Moved:
                        // calculate distance
                        float fingerTravelDistance = Vector2.Distance(touch.position, startPos);
                        if (fingerTravelDistance > minimumNeededDistance)
                        {
                            direction = touch.position - startPos;
                            direction.Normalize();
                        }
                        break;
                    case TouchPhase.Ended:
                        // direction is kept when the finger lifts, so the mobile path keeps moving
                        // the same way.
                        directionChosen = true;
                        break;
                }
            }

            Move();
            yield return null;
        }
    }

    void Move()
    {
        // for key input
        if (!isMobile)
        {
            h = Input.GetAxis("Horizontal");
            v = Input.GetAxis("Vertical");
            Vector3 dir = Vector3.zero;
            dir = dir + new Vector3(h, 0, v);

            // Normalising keeps diagonal keyboard speed equal to straight speed. A zero vector
            // stays zero, so no input gives no movement.
            transform.Translate(dir.normalized * movementspeed * Time.deltaTime);

            anim.SetFloat("DirX", h);
            anim.SetFloat("DirY", v);
        }
        else
        {
            // The mobile path uses the stored swipe direction, so the player keeps moving until a
            // new swipe changes it.
            anim.SetFloat("DirX", direction.x);
            anim.SetFloat("DirY", direction.y);
            Vector3 dir = Vector3.zero;
            dir = dir + new Vector3(direction.x, 0, direction.y);
            transform.Translate(dir.normalized * movementspeed * Time.deltaTime);
        }

        player.thisTransform = transform;
    }

    IEnumerator PlayFootSteps()
    {
        while (!_GM.isAlive)
        {
            yield return null;
        }

        while (_GM.isAlive)
        {
            // The wait comes before each sound, so the first step plays 0.2 seconds after play
            // starts.
            yield return new WaitForSeconds(0.2f);
            _GM.GetSoundController().PlayAudio(_GM.GetSoundController().GetFootstepSound());
        }
    }



    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Coin")
        {
            // Coins and keys are deactivated rather than destroyed.
            other.gameObject.SetActive(false);
            _GM.AddCoin();
        }

        if (other.tag == "Key")
        {
            other.gameObject.SetActive(false);
            _GM.AddKey();
        }

        if (other.tag == "Enemy")
        {
            // Every Enemy trigger contact flags that agent dead and plays its death animation.
            other.GetComponent<Agentscript>().isDead = true;
            other.GetComponent<Agentscript>().PlayDeathAnim();
            
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Roof")
        {
            RoofChecker += Time.deltaTime;
            // After 3 seconds inside a roof, the player is pushed along z away from zero with a
            // force that grows with time, for example 12 at 4 seconds.
            if (RoofChecker > 3f)
            {
                if (transform.position.z > 0)
                {
                    GetComponent<Rigidbody>().AddForce(Vector3.forward * (3f * RoofChecker));
                }
                else
                {
                    GetComponent<Rigidbody>().AddForce(Vector3.forward * (-3f * RoofChecker));
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Roof")
        {
            RoofChecker = 0;
        }
    }
}
