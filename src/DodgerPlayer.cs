/*
 * Drives the player character: it keeps the shadow and depth in step with the transform, blinks
 * the sprite while invincible, plays animator states, and turns 2D trigger contacts into calls on
 * EndlessDodge. IsFrozen, set by the cold effect, pauses the blink and blocks the hit, run and
 * idle animations. IsInvincible suppresses collision damage and laser hits but not pickups.
 */
using UnityEngine;

public class DodgerPlayer : MonoBehaviour {
	public GameObject char_shadow;
	public string Name;
	public CharacterControl.CHARACTERS Type;
	public Sprite StaticAvatar;
	public int Cost;
	public Animator CharacterAnimator;
	public Animator DefaultAnimator;
	public Transform AnimContainer; 
	public bool IsInvincible;
	public bool IsFrozen;
	public PowerupsController.POWERUPS[] AvailablePowerups;
	private bool IsInvincibleBlinkEffectIncreasing = false;

	private Vector3 CharacterStepOffsetInPlatform = new Vector3(0, 15, 0);

	void Update() {
		// Any z rotation hides the shadow; it returns only when the rotation is back to exactly
		// zero.
		if(transform.rotation.eulerAngles.z != 0) {
			char_shadow.SetActive(false);
		} else {
			char_shadow.SetActive(true);
		}

		// The alpha moves 0.1 per frame, so a full fade out and back takes about 20 frames; while
		// frozen, the alpha holds its current value.
		if(IsInvincible && !IsFrozen) {
			SpriteRenderer r = this.AnimContainer.GetComponent<SpriteRenderer>();

			if(IsInvincibleBlinkEffectIncreasing) {
				r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, r.material.color.a + 0.1f);
				if(r.material.color.a >= 1) {
					IsInvincibleBlinkEffectIncreasing = false;
				}
		
			} else {
				r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, r.material.color.a - 0.1f);
				if(r.material.color.a <= 0) {
					IsInvincibleBlinkEffectIncreasing = true;
				}

			}
		} 

		// Depth follows height: y = 300 gives z = 110 and y = 0 gives z = 10, so characters lower
		// on screen get a smaller z.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y/3+10);
	}

	public void MakeInvincible() {
		IsInvincible = true;
	}

	public void DisableInvincible() {
		IsInvincible = false;
		SpriteRenderer r = this.AnimContainer.GetComponent<SpriteRenderer>();

		r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, 1);
	}

	public void StepAtPosition (Vector3 position) {
		// Subtracts the sprite and shadow local offsets and adds the 15-unit step offset, so the
		// given point lands under the character. Example: position y 200, AnimContainer y 20 and
		// shadow y -10 give 200 - 20 + 10 + 15 = 205.
		this.transform.position = new Vector3(position.x - this.AnimContainer.localPosition.x - this.char_shadow.transform.localPosition.x + this.CharacterStepOffsetInPlatform.x, 
		                                  position.y - this.AnimContainer.localPosition.y - this.char_shadow.transform.localPosition.y + this.CharacterStepOffsetInPlatform.y,
		                                  position.z);
	}

	public void WarpBackground () {
		EndlessDodge.Instance.Warp();
	}

	void OnTriggerEnter2D(Collider2D c) {
		if(c.tag == "portal") {
			GetComponent<Animator>().SetBool("portal", true);
			EndlessDodge.Instance.Warp();
		} else {
			Fireball fb = c.gameObject.GetComponent<Fireball>();
			if(fb != null) {

				if(fb.State == Fireball.FIREBALL_STATE.COIN) {
					EndlessDodge.Instance.AwardCoin(1);
					EndlessDodge.Instance.RemoveFireball(fb, true, false);
				} else {
					// A hazard fireball is removed on contact even while invincible; only the
					// damage is skipped.
					EndlessDodge.Instance.RemoveFireball(fb, true, false);
					if(!IsInvincible) {
						EndlessDodge.Instance.DodgeCollided();
					}
				}
			} else {
				if(c.gameObject.name == "eye") {
					if(!IsInvincible) {
						EndlessDodge.Instance.AwardLaser();
					}
				} else {
					LandObject lo = c.gameObject.GetComponent<LandObject>();
					if(lo != null) {
						if(lo.Type == LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM) {
							EndlessDodge.Instance.AwardMushroom();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.SHIELD) {
							EndlessDodge.Instance.AwardShield();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.COLD) {
							EndlessDodge.Instance.AwardCold();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.POISON_SHROOM) {
							EndlessDodge.Instance.AwardSkull();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.CHEST) {
							EndlessDodge.Instance.AwardCofre();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.HEART) {
							EndlessDodge.Instance.AwardHeart();
						} else if (lo.Type == LandObject.LAND_OBJECT_TYPE.BOOST) {
							EndlessDodge.Instance.AwardBoost();
						}
					}
				}
		}
	}
	}

	public void AnimateHit() {
		if(!IsFrozen)
			this.CharacterAnimator.SetTrigger("hit");
	}

	public void AnimateDeath() {
		this.CharacterAnimator.SetBool("die", true);
	}

	public void AnimateRun() {
		if(!IsFrozen)
			this.CharacterAnimator.SetBool("run", true);
	}

	public void AnimateIdle () {
		if(!IsFrozen)
			this.CharacterAnimator.SetBool("run", false);
	}

	public void EnableColdEffect () {
		this.IsFrozen = true;
		SpriteRenderer r = this.AnimContainer.GetComponent<SpriteRenderer>();

		// Alpha is forced back to 1, so a freeze that lands mid-blink leaves the sprite fully
		// visible.
		r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, 1);
		this.CharacterAnimator.SetTrigger("cold");
	}

	public void DeactivateColdEffect () {
		// IsFrozen must be cleared first, since AnimateIdle does nothing while frozen.
		this.IsFrozen = false;
		this.AnimateIdle();
	}
}
