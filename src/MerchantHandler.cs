using UnityEngine;

public class MerchantHandler : TroopHandler
{
    /// <summary>
    /// Repeats the base Start rather than calling it, so any change to the base facing or setup
    /// must be copied here.
    /// </summary>
    protected override void Start()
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

            //Add to global left merchant count
            GlobalValues.leftMerchants++;
        } else
        {
            //Add to global right merchant count
            GlobalValues.rightMerchants++;
        }

        //Set starting health and cooldown
        health = startHealth;
        attackCooldown = startAttackCooldown;

        //Get animator component
        animator = GetComponent<Animator>();
    }

    protected override void Die()
    {
        if (!dead)
        {
            Debug.Log("Dying");
            dead = true;
            // Removing the collider lets other troops' rays pass through during the death
            // animation.
            Destroy(GetComponent<BoxCollider2D>());

            //Update global merchant count for this side
            if (facing == 1)
            {
                // Guarded by dead, so each merchant lowers the count once however many frames Die
                // runs.
                GlobalValues.leftMerchants--;
            } else
            {
                GlobalValues.rightMerchants--;
            }

            //Animate
            animator.SetTrigger("die");
        }

        if (dieTimer >= 0)
        {
            dieTimer -= Time.deltaTime;
        } else
        {
            Destroy(gameObject);
        }
    }

    //Reached end of road
    protected override void Success()
    {
        //Deal damage to opponent's life
        if (facing == 1)
        {
            LifeHandler.rightLife.ChangeLife(-1);
            // A merchant that reaches the end also stops earning, matching the drop on death.
            GlobalValues.leftMerchants--;
        }
        if (facing == -1)
        {
            LifeHandler.leftLife.ChangeLife(-1);
            GlobalValues.rightMerchants--;
        }
        Destroy(gameObject);
    }
}
