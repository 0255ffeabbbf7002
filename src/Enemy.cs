using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Invector.CharacterController;
public class Enemy : MonoBehaviour
{
    //Firepoint for bullet
    public Transform OwnFirePoint;

    //Bullet game object
    public GameObject Bullet;

    //Animator to play animation for enemy
    Animator EnemyAnim;

    // walk points to walk around
    public Transform[] WalkingPoint;

    // nave mesh agent to move enemy
    NavMeshAgent naveagent;

    //set current point for enemy to move
    int currentwalkpoint;

    //Transform for player
    Transform Player;

    //Check if enemy have to follow player
    bool FollowPlayer;

    //PLay Die sound
    public AudioClip EnemyDie;

    //Play Shoot sound
    public AudioClip Shoot;

    public vCharacter chr;   

    //blood overlay shown when player is hit
    public Image blood;
     
    /// <summary>
    /// WalkingPoint must have at least one entry and a "Player" tagged object must exist, or Awake
    /// throws.
    /// </summary>
    void Awake()
    {
        //take camponent of Navmesh Agent from enemy
        naveagent = GetComponent<NavMeshAgent>();

        // set desitnation where to go first
        naveagent.SetDestination(WalkingPoint[currentwalkpoint].position);
        //Take reference of the player
        Player = GameObject.FindGameObjectWithTag("Player").transform;

    }

    /// <summary>
    /// The animator is only fetched here, so AlertEnemy, EnemyHit and PlayerDied must not run
    /// before Start.
    /// </summary>
    void Start()
    {
        //take camponent of enemy animator
        EnemyAnim = GetComponent<Animator>();

    }


    /// <summary>
    /// Within 20 units the enemy stops and fires, and beyond that it chases at speed 4.
    /// </summary>
    void Update()
    {
        //If enemy have to follow player
        if (FollowPlayer)
        {
            //Check the distance between player and enemy
            if (Vector3.Distance(gameObject.transform.position, Player.transform.position) < 20)
            {
                //if animation is not playing
                if (!EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Fire"))
                {
                    //set naveemage enemy speed to 0
                    naveagent.speed = 0;
                    //play fire animation
                    EnemyAnim.SetBool("Fire", true);
                }
            }
            //If enemy is away from player
            else
            {
                //if enemy is not playing running animation then play it
                if (!EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                {
                    // Fire is cleared together with Run so the animator leaves the shooting state
                    // when the player moves out of range.
                    EnemyAnim.SetBool("Run", true);
                    EnemyAnim.SetBool("Fire", false);
                    //set enemy speed of nav mesh
                    naveagent.speed = 4;
                    //set enable true if nav mesh is not enable
                    if (!naveagent.enabled)
                    {
                        // The walk point pause disables the agent, so it is turned back on before
                        // chasing.
                        naveagent.enabled = true;
                    }
                }
                //set destnation as player posotion in order to follow him
                naveagent.destination = Player.position;
            }
        }
    }
    //if colliding with walk points on ground
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("WalkPoint"))
        {
            Debug.Log("in walk1");

            //if enemy is not firinng ot running
            if (!EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Fire") && !EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                //stop it for 3 sec
                StartCoroutine("StopAndMOveToNextPoint");
            }

        }
    }

    //wait at the walk point, then move on to the next one
    IEnumerator StopAndMOveToNextPoint()
    {
        // Once alerted, the pause is skipped and the agent stays enabled.
        if (!FollowPlayer)
        {
            // increment current walkpoint by 1
            currentwalkpoint++;
            EnemyAnim.SetBool("Idle", true);


            //if past the final point then start again from the first one
            if (currentwalkpoint == WalkingPoint.Length)
            {
                Debug.Log("InFinalPoint");
                currentwalkpoint = 0;
            }

            //disable nav mesh
            naveagent.enabled = false;
            //wait for 3 sec
            yield return new WaitForSeconds(3f);

            //stop idle animation
            EnemyAnim.SetBool("Idle", false);
            //enable navmesh
            naveagent.enabled = true;
            //set detination with wlkpoint which is increment by 1
            naveagent.SetDestination(WalkingPoint[currentwalkpoint].position);

        }

    }

   
    //function to call when enemy got hit and died
    public void EnemyHit()
    {
        //stop current walkpoint coroutine
        StopCoroutine("StopAndMOveToNextPoint");
        Debug.Log("enemyhit");
        //dont follow player
        FollowPlayer = false;
        //disable animation
        EnemyAnim.enabled = false;


        //play die sound
        GetComponent<AudioSource>().volume = 1;
        // PlayOneShot is scaled by the source volume, so it is raised to full for death and
        // lowered to half for shots.
        GetComponent<AudioSource>().PlayOneShot(EnemyDie);

        //stop navmesh
        naveagent.enabled = false;
        //hide sprite
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
    }

    //calls when player comes near enemy 
    public void AlertEnemy()
    {
        Debug.Log("Alert Enemy");

        //start running
        EnemyAnim.SetBool("Run", true);
        //enable nav mesh
        naveagent.enabled = true;

        transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        FollowPlayer = true;
    }

    //shoot from the firepoin
    public void FireBullet()
    {
        Debug.Log("Called");
        transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        // About half of all shots aim straight at the object tagged "Hit", 15% aim one unit off in
        // x and z and wound the player, and the remaining 35% aim two units off the other way.
        float f = UnityEngine.Random.value;

       // The bullet spawns with the fire point's rotation and is turned toward its target only
       // afterwards.
       GameObject go= (GameObject)Instantiate(Bullet, OwnFirePoint.transform.position, OwnFirePoint.transform.rotation);
       //check if its miss
        if (f<0.5f)
        {
            GameObject tg = GameObject.FindGameObjectWithTag("Hit");
            transform.LookAt(tg.transform.position);
            Debug.Log("Called1");
            go.transform.LookAt(tg.transform.position);
            
            
        }
        //if bullet hit skin
        else if (f < 0.65f)
        {
            Debug.Log("Called2");
            GameObject n = GameObject.FindGameObjectWithTag("Hit");
            transform.LookAt(n.transform.position);
            go.transform.LookAt(new Vector3(n.transform.position.x + 1, n.transform.position.y, n.transform.position.z+1));
            StartCoroutine("blood_effect");
            
        }
        else
        {
            Debug.Log("Called3");
            GameObject n = GameObject.FindGameObjectWithTag("Hit");
            transform.LookAt(n.transform.position);
            go.transform.LookAt(new Vector3(n.transform.position.x - 2, n.transform.position.y, n.transform.position.z-2));
        }
        GetComponent<AudioSource>().volume = 0.5f;
        GetComponent<AudioSource>().PlayOneShot(Shoot);
        
    }

    //If playe died
    public void PlayerDied()
    {
        FollowPlayer = false;

        // Idle is set only if the enemy was firing or running, so a pausing or dead enemy is left
        // as it is.
        if (EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Fire") || EnemyAnim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            EnemyAnim.SetBool("Fire", false);
            EnemyAnim.SetBool("Run", false);
            EnemyAnim.SetBool("Idle", true);
            Debug.Log("Player is dying");
        }
        
    }

    IEnumerator blood_effect()
    {
        // Each wounding shot takes 10 health and shows the overlay for half a second.
        chr.ChangeHealth(-10);
        blood.enabled = true;
        yield return new WaitForSeconds(0.5f);
        blood.enabled = false;
    }

  
}
