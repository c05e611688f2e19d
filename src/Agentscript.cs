/*
 * Drives one chasing enemy. Once GameManager marks the run alive, a coroutine steers the
 * NavMeshAgent toward the player transform every frame and feeds its facing to the animator.
 * Touching the player ends the run. The static isStunned and isRageMode flags are shared by every
 * instance, so one write freezes or switches all enemies at once. While rage mode is on, the
 * collider becomes a trigger, so OnCollisionEnter no longer fires and contact cannot end the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Agentscript : MonoBehaviour
{
    public NavMeshAgent agent;

    public Animator anim;

    public GameManager _GM;

    public TransformVariable player;

    public static bool isRageMode = false;

    public static bool isStunned = false;

    public bool isDead;

    public SpriteRenderer MoleSprite;
    public GameObject stun;
    public Animator stunAnim;
    private Collider col;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        stunAnim = stun.GetComponent<Animator>();
        stunAnim.SetBool("isStunned", isStunned);
        _GM = FindObjectOfType<GameManager>();
        StartCoroutine(agentcontrol());
        StartCoroutine(RageMode());
        // Both coroutines start before col is assigned; ColliderTriggerSwitch checks for null, so
        // an early call does nothing.
        col = GetComponent<Collider>();
        MoleSprite.sortingOrder = FindObjectOfType<Spawning>().EnemiesAlive - 1;
    }

    /// <summary>
    /// A dead agent keeps its collider mode, so later rage toggles leave it unchanged.
    /// </summary>
    public void ColliderTriggerSwitch(bool value)
    {
        if(isDead == false)
        {
            if(col != null)
            {
                col.isTrigger = value;
            }
        }

    }

    IEnumerator RageMode()
    {
        while (isDead == false)
        {
            while (isRageMode == false)
            {
                yield return null;
            }
            ColliderTriggerSwitch(true);
            while(isRageMode == true)
            {
                yield return null;
            }
            ColliderTriggerSwitch(false);
            yield return null;
        }
    }
    IEnumerator agentcontrol()
    {
        while (_GM.isAlive == false)
        {
            yield return null;
        }
        while (_GM.isAlive == true && isDead == false)
        {
            if (isStunned == true)
            {
                //Start Animation of getting stunned
                stunAnim.SetBool("isStunned", isStunned);
                anim.speed = 0;
                // The pre-stun speed is kept in a local and restored afterwards, while a zero
                // animator speed freezes the animation meanwhile.
                float agentspeed = agent.speed;
                agent.speed = 0;
                while (isStunned == true)
                {
                    if (isDead == true)
                    {
                        // Leaving early lets a killed agent escape the stun wait; the outer loop
                        // then ends on isDead.
                        break;
                    }
                    yield return null;
                }
                //Start Animation of landing back on ground
                stunAnim.SetBool("isStunned", isStunned);
                anim.speed = 1;
                agent.speed = agentspeed;
            }

            agent.SetDestination(player.thisTransform.position);
            // The agent's world forward is passed as X and Z to DirX and DirY, turning a 3D
            // heading into a 2D direction.
            Vector3 forwardVector = transform.rotation * Vector3.forward;
            anim.SetFloat("DirX", forwardVector.x);
            anim.SetFloat("DirY", forwardVector.z);
            yield return null;       
        }

        // Once either side dies, motion is zeroed on both the agent and its Rigidbody and the path
        // is cleared, so it stays in place.
        agent.speed = 0;
        agent.velocity = Vector3.zero;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        agent.SetDestination(transform.position);
        agent.isStopped = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Hiding the player and clearing isAlive ends GameManager's timer loop, which then saves
        // and opens the death screen.
        if(collision.gameObject.tag == "Player")
        {
            collision.gameObject.SetActive(false);
            _GM.isAlive = false;

        }
    }

    public void PlayDeathAnim()
    {
        anim.SetTrigger("isDead");
    }
}
