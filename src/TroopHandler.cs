using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base unit; facing is fixed at Start from which half of the field it spawned in.
/// </summary>
public class TroopHandler : MonoBehaviour
{
    public int startHealth;
    public int damage;
    public int speed;
    public int cost;
    public bool armoured;

    protected int facing = 1;

    protected TroopHandler troopAhead;

    protected int health;
    protected float attackCooldown;
    protected float startAttackCooldown = 1;
    protected float dieTimer = 5;
    protected bool dead;

    protected Animator animator;

    protected virtual void Start()
    {
        //Set facing left or right
        if (transform.position.x >= 0)
        {
            facing = -1;
        } else
        {
            facing = 1;
        }
        //Flip to face opposite direction
        if (facing == 1)
        {
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }

        //Set starting health and cooldown
        health = startHealth;
        attackCooldown = startAttackCooldown;

        //Get animator component
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    protected void Update()
    {
        // Checked first, so a dying troop keeps counting down its death timer even after the game
        // ends.
        if (health <= 0)
        {
            //If health runs out, die
            Die();
        } else if (transform.position.x * facing >= 10)
        {
            //If troop reaches end of road, damage opponent
            Success();
        } else if (!GlobalValues.active)
        {
            //Idle if game has ended
            Idle();
        } else
        {

            //Check for troop ahead
            Vector2 origin = transform.position;
            // Ray starts half a unit ahead so it does not hit this troop's own collider.
            origin.x += facing * 0.5f;
            // Zero-length ray only hits a collider overlapping that point, i.e. a troop directly
            // in front.
            RaycastHit2D raycastHit = Physics2D.Raycast(origin, new Vector2(facing, 0), 0f, LayerMask.GetMask("Troop"));

            //If no troop ahead, continue walking
            if (raycastHit.collider == null)
            {
                troopAhead = null;
                Walk();
            }
            //If troop ahead is enemy, attack it
            //If troop ahead is ally, idle
            else
            {
                troopAhead = raycastHit.collider.GetComponent<TroopHandler>();
                // An enemy faces the other way; a friendly troop ahead makes this one wait behind
                // it.
                if (troopAhead.facing != facing)
                {
                    Attack();
                }
                else
                {
                    Idle();
                }
            }
        }
    }

    // Play idle animation
    protected void Idle()
    {
        animator.SetTrigger("idle");
    }

    //Play walk animation, increase position
    protected void Walk()
    {
        Vector3 position = transform.position;
        position.x += speed * facing * Time.deltaTime;
        transform.position = position;
        animator.SetTrigger("walk");
    }


    //By default, return chosen damage
    public virtual int GetDamage(TroopHandler troopAhead)
    {
        return damage;
    }

    protected virtual void Attack()
    {
        animator.SetTrigger("attack");
        //Attack every given cooldown
        if (attackCooldown >= 0)
        {
            attackCooldown -= Time.deltaTime;
        }
        else
        {
            if (troopAhead == null)
            {
                return;
            }
            Debug.Log("Attacking");
            //Reset cooldown timer
            attackCooldown = startAttackCooldown;
            if (facing == 1)
            {
                //Deal damage to troop ahead
                troopAhead.ReceiveAttack(damage);
                //Receive damage from troop ahead
                ReceiveAttack(troopAhead.GetDamage(this));
            }
        }
    }

    public void ReceiveAttack(int damage)
    {
        Debug.Log("Receiving attack, at " + health.ToString() + " health");
        health -= damage;
        // Die may run here and again from Update; the dead flag keeps its setup one-time.
        if (health <= 0)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        if (!dead)
        {
            Debug.Log("Dying");
            dead = true;
            Destroy(GetComponent<BoxCollider2D>());
            animator.SetTrigger("die");
        }

        // The object stays for about five seconds so the death animation can play.
        if (dieTimer >= 0)
        {
            dieTimer -= Time.deltaTime;
        } else
        {
            Destroy(gameObject);
        }
    }

    protected virtual void Success()
    {
        //Deal damage to opponent's life
        if (facing == 1)
        {
            LifeHandler.rightLife.ChangeLife(-1);
        }
        if (facing == -1)
        {
            LifeHandler.leftLife.ChangeLife(-1);
        }
        // Reaching the end removes the troop at once, with no death animation.
        Destroy(gameObject);
    }
}
