/*
 * Sword hitbox damage. OnEnable caches the owning MeleeAttack player's components and starts an
 * empty hit list, so each activation of the sword can hit every enemy once. On an Enemy trigger it
 * sends Damaged with the current pH.Damage and adds skill and ult charge. It also spawns a hit
 * effect shaped by the running move and the facing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WeaponController : MonoBehaviour
{
	MeleeAttack meleeAttack;
	GameObject playerChar;
	PlayerHealth pH;
	List<GameObject> enemies;
	public GameObject hitVFX;
	public Transform hitVFXSpawn;
	PlayerMovement pM;
	UltController uC;
    SkillChargeController skillCon;

	void OnEnable()
    {
		meleeAttack = GetComponentInParent<Transform>().GetComponentInParent<MeleeAttack>();
		playerChar = meleeAttack.gameObject;
		pH = playerChar.GetComponent<PlayerHealth>();

		uC = playerChar.GetComponent<UltController>();

        skillCon = playerChar.GetComponent<SkillChargeController>();

		pM = playerChar.GetComponent<PlayerMovement>();
		enemies = new List<GameObject>();
		enemies.Clear();
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
		if (gameObject.activeSelf)
        {
			if (collision.gameObject.tag == "Enemy")
			{
				Vector3 vfxRot = hitVFXSpawn.transform.rotation.eulerAngles;
				// First enemy of this activation. Skill charge is always Damage / 2, plus another
				// Damage / 2 when attack1 or attack2 is set and isAttacking is true. For example,
				// a strong attack at 30 gives 15 + 15 skill charge and 3 ult charge.
				if (enemies.Count == 0)
				{
					enemies.Add(collision.gameObject);
					collision.gameObject.SendMessage("Damaged", pH.Damage);
                    skillCon.ChargeSkill(pH.Damage / 2);
					if (meleeAttack.attack1 || meleeAttack.attack2)
					{
						if (meleeAttack.isAttacking)
						{
                            skillCon.ChargeSkill(pH.Damage / 2);
                            if (meleeAttack.attack2)
                            {
								vfxRot.z -= 60;
                            }
						}
					}
					uC.ChargeUlt(pH.Damage / 10);
					GameObject fxCrit = Instantiate(hitVFX, hitVFXSpawn.position, Quaternion.Euler(vfxRot));
					// Dash hits play the effect's dash animation at half height.
					if (meleeAttack.skill1)
					{
						fxCrit.GetComponent<Animator>().SetBool("dash", true);
						Vector3 flatVfxYScale = fxCrit.transform.localScale;
						flatVfxYScale.y = flatVfxYScale.y / 2;
						fxCrit.transform.localScale = flatVfxYScale;
					}
					// When facing left, the effect is mirrored in x and its z angle negated.
					if (!pM.facingRight)
					{
						Vector3 flip = fxCrit.transform.localScale;
						flip.x *= -1;
						fxCrit.transform.localScale = flip;

						vfxRot.z = -vfxRot.z;
						fxCrit.transform.rotation = Quaternion.Euler(vfxRot);
					}
					Destroy(fxCrit, 0.4f);
				}

                // Contains does not depend on foe, so the body runs at most once and break ends
                // the loop. Any enemy already listed is skipped, including the one just added
                // above. Skill charge is withheld while skill2 is set.
                foreach (var foe in enemies)
                {
                    if (!enemies.Contains(collision.gameObject))
                    {
                        collision.gameObject.SendMessage("Damaged", pH.Damage);
                        if (!meleeAttack.skill2)
                        {
                            skillCon.ChargeSkill(pH.Damage / 2);

                            if (meleeAttack.attack2)
                            {
								vfxRot.z -= 60;
                            }
						}

                        uC.ChargeUlt(pH.Damage / 10);

                        enemies.Add(collision.gameObject);
                        GameObject fxCrit = Instantiate(hitVFX, hitVFXSpawn.position, Quaternion.Euler(vfxRot));

						if (meleeAttack.skill1)
						{
							fxCrit.GetComponent<Animator>().SetBool("dash", true);
							Vector3 flatVfxYScale = fxCrit.transform.localScale;
							flatVfxYScale.y = flatVfxYScale.y / 2;
							fxCrit.transform.localScale = flatVfxYScale;
						}
						if (!pM.facingRight)
						{
							Vector3 flip = fxCrit.transform.localScale;
							flip.x *= -1;
							fxCrit.transform.localScale = flip;

							vfxRot.z = -vfxRot.z;
							fxCrit.transform.rotation = Quaternion.Euler(vfxRot);
						}

						Destroy(fxCrit, 0.4f);
						break;
                    }
                }
            }
        }
    }

}
