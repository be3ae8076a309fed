/*
 * Melee weapon whose attack methods are all empty, so it never raycasts, deals damage or raises
 * stamina events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fist : MeeleeWeapon
{
    public override void SingleAttack(float strength)
    {

    }

    public override void StartAttack(float strength)
    {
        
    }

    public override void StopAttack()
    {
    }

    public override IEnumerator Shooting(float strength)
    {
        yield break;
    }
}
