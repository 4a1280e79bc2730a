using UnityEngine;

public class PriestHandler : TroopHandler
{
    public int specialDamage;

    /// <summary>
    /// Reports the damage this priest returns when hit, so the attacker also pays the armoured
    /// bonus.
    /// </summary>
    public override int GetDamage(TroopHandler troopAhead)
    {
        //Deal special damage when attacking armoured troop
        if (troopAhead.armoured)
        {
            Debug.Log("Dealing special damage");
            return specialDamage;
        }
        return damage;
    }

    //Same idea as in TroopHandler, but deals special damage if attacking an armoured unit
    protected override void Attack()
    {
        animator.SetTrigger("attack");
        //Attack every given cooldown
        if (attackCooldown >= 0)
        {
            attackCooldown -= Time.deltaTime;
        }
        else
        {
            // Cooldown has already run out but the target vanished, so the attack waits until a
            // troop is ahead again.
            if (troopAhead == null)
            {
                return;
            }
            Debug.Log("Attacking (priest)");
            //Reset cooldown timer
            attackCooldown = startAttackCooldown;
            // Only the facing-1 unit of a pair deals and takes blows, so each exchange is counted
            // once rather than by both troops.
            if (facing == 1)
            {
                //Deal special damage if armoured, deal normal damage otherwise
                if (troopAhead.armoured)
                {
                    Debug.Log("Dealing special damage");
                    troopAhead.ReceiveAttack(specialDamage);
                }
                else
                {
                    troopAhead.ReceiveAttack(damage);
                }
                // The priest takes damage from the troop ahead through GetDamage, so a priest
                // enemy hits armour harder too.
                ReceiveAttack(troopAhead.GetDamage(this));
            }
        }
    }
}
